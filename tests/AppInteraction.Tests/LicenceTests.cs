/*
 * These tests run the shell's licence jobs against a fresh software name each time, so every test
 * gets its own licence folder under CommonApplicationData. Dispose deletes that folder when the
 * test ends. Each test first gets an interactor from the shared ShellFixture. The pre-check theory
 * also wires up the UI double and subscribes to the fixture's events before it runs the check, and
 * then publishes the result. It checks the outcome in four places: the UI double's counters, the
 * version provider, the published payload and the software-usage event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Telvibex.Common;
using Telvibex.Common.App.Dto;
using Telvibex.Common.Language.Properties;
using Telvibex.PrismEvents;
using Xunit;

namespace AppInteraction.Tests
{
    /// <summary>
    /// The licence jobs of the shell: the pre-check at start with the program's wiring, activation and
    /// reset. The encryption stand-in decrypts nothing, so no licence file is ever valid here.
    /// </summary>
    [Collection("Shell")]
    public class LicenceTests : IDisposable
    {
        private readonly ShellFixture _server;
        /// <summary>
        /// xUnit makes a new instance for each test case, so the GUID suffix keeps the folders,
        /// saved proxy settings and event payloads of different tests in the "Shell" collection
        /// apart.
        /// </summary>
        private readonly string _softwareName = "AppInteractionTests" + Guid.NewGuid().ToString("N");

        public LicenceTests(ShellFixture server) => _server = server;

        /// <summary>
        /// The assertions rely on this path and on LicenceFile: CommonApplicationData, then
        /// Telvibex, then the software name, holding a file named after the software with the .lic
        /// extension.
        /// </summary>
        private string LicenceFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Telvibex", _softwareName);

        private string LicenceFile => Path.Combine(LicenceFolder, _softwareName + ".lic");

        /// <summary>
        /// A recursive delete removes the file along with the folder. Nothing happens if the test
        /// never created the folder.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(LicenceFolder)) Directory.Delete(LicenceFolder, true);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PreCheck_RunsAsDemo_AndKeepsTheFile(bool fileThatCannotBeDecrypted)
        {
            var interactor = _server.StartInteractor(_softwareName, out var licenseProvider, out var versionProvider);
            var ui = new UiDouble();
            ShellProgram.RegisterLicenceCheck(ui, licenseProvider, _softwareName);
            LicenseCheckedPayload published = null;
            // The event aggregator comes from the collection fixture, which other tests share, so
            // only payloads for this test's software name are kept.
            _server.Events.GetEvent<LicenseCheckedEvent>().Subscribe(p => { if (p.SoftwareName == _softwareName) published = p; });
            var softwareUsing = new List<PayloadSoftwareUsing>();
            _server.Events.GetEvent<SoftwareUsingEvent>().Subscribe(softwareUsing.Add);

            Directory.CreateDirectory(LicenceFolder);
            if (fileThatCannotBeDecrypted)
                File.WriteAllText(LicenceFile, "not an encrypted licence");
            licenseProvider.LicenseFilePreCheck();
            interactor.PublishLicenseCheckedResult(out bool fullVersion);

            // The tuple compares both counters at once: the demo UI was shown exactly once and the
            // full-version UI never.
            Assert.Equal((1, 0), (ui.DemoShown, ui.FullShown));
            Assert.True(versionProvider.IsDemoVersion);
            Assert.False(fullVersion);
            Assert.False(published.FullVersion);
            // The Info window's usage lines learn the check's result: no software usage in the demo.
            Assert.Null(Assert.Single(softwareUsing).SwNutzung);
            // A file that cannot be decrypted is an undefined error: demo, and the file stays.
            Assert.Equal(fileThatCannotBeDecrypted, File.Exists(LicenceFile));
        }

        [Fact]
        public void Start_WithASavedProxyAddressMistyped_StillGivesTheDemo()
        {
            // The saved address contains a space, so it cannot be a host name. The test asks only
            // that the check still ends without the full version.
            WebProxyManager.Instance.SaveProxySettings(_softwareName, new ProxySettings { IpAdresse = "proxy firma", Port = 8080 });
            var interactor = _server.StartInteractor(_softwareName, out _, out _);

            interactor.PublishLicenseCheckedResult(out bool fullVersion);

            Assert.False(fullVersion);
        }

        [Fact]
        public void Activation_OfAFileThatCannotBeDecrypted_IsRefusedWithTheReason()
        {
            var interactor = _server.StartInteractor(_softwareName, out _, out _);
            // The source file is in the temp folder, outside LicenceFolder, so Dispose would not
            // remove it. The finally block deletes it instead.
            string source = Path.Combine(Path.GetTempPath(), _softwareName + ".lic");
            File.WriteAllText(source, "not an encrypted licence");
            var activation = new LicenseActivation { UserName = "user", Password = "pw", EMail = "user@firm.example", KundenNummer = "10001", Lizenznehmer = "Firm" };
            string activated = null;
            try
            {
                // The callback receives the encrypted text only if activation succeeds. If
                // activated stays null, the callback was never called.
                Assert.False(interactor.ActivateLicense(activation, source, out string reason, encrypted => activated = encrypted));

                Assert.Equal(Resources.LizAktivierungFehlerUserDaten, reason);
                Assert.Null(activated);
                // This shows that a refused activation leaves no licence file in the licence
                // folder.
                Assert.False(interactor.IsLicenseFileExists());
            }
            finally
            {
                File.Delete(source);
            }
        }

        [Fact]
        public void Reset_DeletesTheLicenceFile_WithoutAPreCheck()
        {
            var interactor = _server.StartInteractor(_softwareName, out _, out _);
            // The file is written directly and no pre-check runs, so the delete is tested without
            // depending on a check having run first.
            Directory.CreateDirectory(LicenceFolder);
            File.WriteAllText(LicenceFile, "a licence file");

            interactor.DeleteTheLicenseFile();

            Assert.False(File.Exists(LicenceFile));
            Assert.False(interactor.IsLicenseFileExists());
        }
    }
}
