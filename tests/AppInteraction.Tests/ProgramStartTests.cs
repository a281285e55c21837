/*
 * Drives the program's start without its windows against the fixture's web service, and checks
 * that it finds the newer release and settles on the demo licence. A demo version provider is
 * registered and the licence-checked event is subscribed to before anything starts, so no result
 * is missed. The interactor's private connection watch is read by reflection. That lets the test
 * check that the periodic check was wired up, and stop the watch in the finally block. The
 * start-up helpers are then called in the order the program's continued start uses them.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Telvibex.Common.App.Interaction;
using Telvibex.Common.App.Interaction.Provider;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.App;
using Telvibex.ProducerProducts.Wpf.Provider;
using Xunit;

namespace AppInteraction.Tests
{
    /// <summary>The non-UI steps of the program's start, through its own start code, against the stand-in.</summary>
    [Collection("Shell")]
    public class ProgramStartTests
    {
        private readonly ShellFixture _server;

        public ProgramStartTests(ShellFixture server) => _server = server;

        [Fact]
        public async Task Start_FindsTheNewerRelease_AndRunsAsDemo()
        {
            var demoVersionProvider = new ProducerProductsDemoVersionProvider();
            PrismServiceManager.Instance.RegisterInstance(demoVersionProvider);
            // RunContinuationsAsynchronously keeps the awaiting test from running inline on the
            // thread that publishes the event.
            var published = new TaskCompletionSource<LicenseCheckedPayload>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The software-name filter keeps licence events for any other software from completing
            // the task.
            _server.Events.GetEvent<LicenseCheckedEvent>().Subscribe(p => { if (p.SoftwareName == Program.SoftwareName) published.TrySetResult(p); });
            var ui = new UiDouble();
            var updatesProvider = new UpdatesProvider(Program.SoftwareName);

            // Program.Start: the interactor from the configuration (URL and password), then the update check.
            var licenseProvider = Program.StartInteraction(updatesProvider);
            // If the private field _serviceConnectionWatchProvider is renamed, GetField returns
            // null and this line throws.
            var watch = (ServiceConnectionWatchProvider)typeof(InteractorAppIndepend)
                .GetField("_serviceConnectionWatchProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ShellProgram.Interactor);
            try
            {
                Assert.NotNull(watch.OnConnectionHaveToCheck);
                Assert.Equal(InteractorAppIndepend.EReturn.UpdateAvailable, ShellProgram.Interactor.CheckSoftwareUpdateAvailability());
                Assert.Equal("2.1.0.0", updatesProvider.GetUpdateInfo().ReleaseVersion);

                // ContinueStart without its windows: licence handler, connection check and licence pre-check,
                // then the licence result once the module has loaded (HpMainView.InitAsync reports that; WPF).
                ShellProgram.Ui = ui;
                ShellProgram.RegisterLicenceCheck(ui, licenseProvider, Program.SoftwareName);
                ShellProgram.CheckConnectionAndLicenceFile(licenseProvider);
                ProgramBase.HandelsprodukteLoadingFinished = true;
                ShellProgram.PublishLicenceResultAfterModuleLoaded();

                // The 60-second limit turns a missing publish into a TimeoutException instead of a
                // hung test; FullVersion false is the demo result.
                Assert.False((await published.Task.WaitAsync(TimeSpan.FromSeconds(60))).FullVersion);
                // Exactly one connection report is expected, and it must be positive.
                Assert.Equal(new[] { true }, ui.ServiceConnection);
                Assert.Equal(1, ui.DemoShown);
                Assert.True(demoVersionProvider.ShowThePlusNoticeIsPossible());
                Assert.False(demoVersionProvider.CanUseAllTheData());
            }
            finally
            {
                // Disposing the watch stops its timer, so it does not keep calling the server
                // after the test.
                watch.Dispose();
            }
        }
    }
}
