using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Prism.Events;
using Telvibex.Common;
using Telvibex.Common.App.Dto;
using Telvibex.Common.App.Interaction;
using Telvibex.Common.App.Interaction.Provider;
using Telvibex.Common.App.Interfaces;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.App;
using WebServiceStandIn;
using Xunit;

namespace AppInteraction.Tests
{
    /// <summary>
    /// The web service stand-in, started in this process on a free loopback port with a release
    /// file of its own, and the program's configuration pointed at that port. The tests share the
    /// shell's static state (ProgramBase), so they run one after another in one collection.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        /// <summary>The service password, as App.config gives it to the program's start.</summary>
        public const string Password = "test-password";

        private readonly WebApplication _app;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "AppInteraction.Tests." + Guid.NewGuid().ToString("N"));
        private readonly List<ServiceConnectionWatchProvider> _watchProviders = new List<ServiceConnectionWatchProvider>();

        public StandInFixture()
        {
            // What the program's bootstrapper registers.
            PrismServiceManager.Instance.RegisterInstance<ILoggingService>(LoggingService.Instance);
            PrismServiceManager.Instance.RegisterInstance<IEventAggregator>(Events);

            // Releases newer than the program (2.0.0.0) and than PolSelec 2.0.0.0; the setup zip holds setup.exe.
            string data = Path.Combine(_folder, "data");
            Directory.CreateDirectory(Path.Combine(data, "setups", "Setup"));
            File.WriteAllText(Path.Combine(data, "setups", "Setup", "setup.exe"), "setup");
            File.WriteAllText(Path.Combine(data, "releases.json"),
                "[{\"Software\":\"PolSelec\",\"Version\":\"2.1.0.0\",\"Date\":\"2024-05-01T00:00:00\",\"SetupZip\":\"Setup.zip\"}," +
                "{\"Software\":\"" + Program.SoftwareName + "\",\"Version\":\"2.1.0.0\",\"Date\":\"2024-05-01T00:00:00\",\"SetupZip\":\"Setup.zip\"}]");
            WorkFolder = Path.Combine(_folder, "work");
            _app = StandInServer.Create(new[] { "--port", "0", "--password", Password, "--data", data, "--work", WorkFolder });
            _app.StartAsync().GetAwaiter().GetResult();
            BaseUrl = "http://localhost:" + new Uri(_app.Urls.First()).Port;

            // The program's start reads the service URL from the configuration: this run's port.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings["NewTelvibexServices.BaseUrl"].Value = BaseUrl;
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");

            // The update download goes to the Desktop folder, which a server's user may lack.
            if (Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) == "")
                Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop"));
        }

        public string BaseUrl { get; }

        public string WorkFolder { get; }

        public IEventAggregator Events { get; } = new EventAggregator();

        /// <summary>
        /// The interactor as the program's start creates it (program's version provider, demo at
        /// first), started, and set as the shell's interactor.
        /// </summary>
        public InteractorAppIndepend StartInteractor(string softwareName, out LicenseProvider licenseProvider, out AppSoftwareVersionProvider versionProvider,
            string password = Password, UpdatesProvider updatesProvider = null)
        {
            var watchProvider = new ServiceConnectionWatchProvider();
            _watchProviders.Add(watchProvider);
            versionProvider = new AppSoftwareVersionProvider(softwareName);
            var interactor = new InteractorAppIndepend(softwareName, new Version(2, 0, 0, 0), password, BaseUrl, watchProvider,
                versionProvider, updatesProvider ?? new UpdatesProvider(softwareName));
            interactor.Start(out licenseProvider);
            ShellProgram.Interactor = interactor;
            return interactor;
        }

        public void Dispose()
        {
            // The interactor's own Dispose closes the download window (WPF): only its timers are stopped here.
            _watchProviders.ForEach(w => w.Dispose());
            _app.StopAsync().GetAwaiter().GetResult();
            Directory.Delete(_folder, true);
        }
    }

    [CollectionDefinition("Shell")]
    public class ShellCollection : ICollectionFixture<StandInFixture>
    {
    }

    /// <summary>The program, to reach the shell's protected start-up helpers and state.</summary>
    public class ShellProgram : Program
    {
        public static InteractorAppIndepend Interactor { get => interactorAppIndepend; set => interactorAppIndepend = value; }

        public static IInteractorUi Ui { set => interactorUi = value; }

        public static void RegisterLicenceCheck(IInteractorUi ui, LicenseProvider licenseProvider, string softwareName)
            => RegisterForLicenseProviderActions(ui, licenseProvider, softwareName);

        public static void CheckConnection(Action<ProxySettings> onConnectionNotAvailable) => CheckServiceConnection(onConnectionNotAvailable);

        public static void CheckConnectionAndLicenceFile(LicenseProvider licenseProvider) => CheckServiceConnectionAndLicenseFile(licenseProvider, null);

        public static void PublishLicenceResultAfterModuleLoaded() => PublishLicenseChecked_AfterHandelsprodukteLoaded();
    }

    /// <summary>The main window as the shell sees it: records what the shell reports.</summary>
    public class UiDouble : IInteractorUi
    {
        public List<bool> ServiceConnection { get; } = new List<bool>();
        public int DemoShown { get; private set; }
        public int FullShown { get; private set; }

        public Action<LicenseActivation, string> OnActivateLicense { get; set; }
        public Func<bool?> OnIsLicenseActivated { get; set; }
        public Action<string> OnLanguageChanged { get; set; }
        public Action OnNextWithoutInternetConnection { get; set; }
        public Action OnResetLicense { get; set; }
        public Action<ProxySettings> OnServiceConnectionAccept { get; set; }
        public Func<ProxySettings, string> OnServiceConnectionTest { get; set; }

        public void Close() { }
        public bool ShowConnectionWindow(ProxySettings proxySettings) => false;
        public void UpdateServiceConnection(bool available) => ServiceConnection.Add(available);
        public void UpdateSoftwareVersionInfoForDemoversion() => DemoShown++;
        public void UpdateSoftwareVersionInfoForFullVersion(string lizenzNehmer, string nutzungsZeitraum, bool allCustomerProductsUseable) => FullShown++;
    }
}
