using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Prism.Events;
using Telvibex.Common;
using Telvibex.Common.App.Dto;
using Telvibex.Common.App.Interaction;
using Telvibex.Common.App.Interaction.Provider;
using Telvibex.Common.App.Interfaces;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.App;
using WebServices.Tests;
using Xunit;

namespace AppInteraction.Tests
{
    /// <summary>
    /// The web service stand-in (its releases of PolSelec and of the program are 2.1.0.0, newer than
    /// the 2.0.0.0 the interactors start with), and the program's configuration pointed at its port. The tests share the
    /// shell's static state (ProgramBase), so they run one after another in one collection.
    /// </summary>
    public sealed class ShellFixture : StandInFixture
    {
        private readonly List<ServiceConnectionWatchProvider> _watchProviders = new List<ServiceConnectionWatchProvider>();

        public ShellFixture()
        {
            // What the program's bootstrapper registers besides the logger.
            PrismServiceManager.Instance.RegisterInstance<IEventAggregator>(Events);

            // The program's start reads the service URL from the configuration: this run's port.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings["NewTelvibexServices.BaseUrl"].Value = BaseUrl;
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");

            // The update download goes to the Desktop folder, which a server's user may lack.
            if (Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) == "")
                Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop"));
        }

        public IEventAggregator Events { get; } = new EventAggregator();

        /// <summary>
        /// The interactor as the program's start creates it (program's version provider, demo at
        /// first), started, and set as the shell's interactor.
        /// </summary>
        public InteractorAppIndepend StartInteractor(string softwareName, out LicenseProvider licenseProvider, out AppSoftwareVersionProvider versionProvider,
            string password = Password)
        {
            var watchProvider = new ServiceConnectionWatchProvider();
            _watchProviders.Add(watchProvider);
            versionProvider = new AppSoftwareVersionProvider(softwareName);
            var interactor = new InteractorAppIndepend(softwareName, new Version(2, 0, 0, 0), password, BaseUrl, watchProvider,
                versionProvider, new UpdatesProvider(softwareName));
            interactor.Start(out licenseProvider);
            ShellProgram.Interactor = interactor;
            return interactor;
        }

        public override void Dispose()
        {
            // The interactor's own Dispose closes the download window (WPF): only its timers are stopped here.
            _watchProviders.ForEach(w => w.Dispose());
            base.Dispose();
        }
    }
    [CollectionDefinition("Shell")]
    public class ShellCollection : ICollectionFixture<ShellFixture>
    {
    }

    /// <summary>The program, to reach the shell's protected start-up helpers and state.</summary>
    public class ShellProgram : Program
    {
        public static InteractorAppIndepend Interactor { get => interactorAppIndepend; set => interactorAppIndepend = value; }

        public static IInteractorUi Ui { set => interactorUi = value; }

        public static void RegisterLicenceCheck(IInteractorUi ui, LicenseProvider licenseProvider, string softwareName)
            => RegisterForLicenseProviderActions(ui, licenseProvider, softwareName);

        public static void RegisterUiActions(IInteractorUi ui) => RegisterForBaseMainWindowUiActions(ui, null, null);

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
