/*
 * Drives the program's start. Main runs the App, whose OnStartup calls Start once the services are
 * registered. Start stops if another instance is running, lets the user pick a language on a
 * hidden window and starts the interactor through StartInteraction. It then hands ContinueStart
 * both to the updates provider's action and to the update-download step. ContinueStart builds the
 * main window, wires the shell's handlers to it, closes the hidden window, and checks the
 * connection and the licence. The language and the encrypted licence are kept in user settings.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Prism.Events;
using Telvibex.Common.App.Interaction;
using Telvibex.Common.App.Interaction.Provider;
using Telvibex.Common.App.Settings;
using Telvibex.Common.App.Startup;
using Telvibex.Constants;
using Telvibex.LoggingService;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.Provider;

namespace Telvibex.ProducerProducts.App
{
    /// <summary>
    /// The program's start: runs the shell's start-up helpers of ProgramBase in the order they need.
    /// </summary>
    public class Program : ProgramBase
    {
        /// <summary>
        /// Name passed to the instance check, the interactor, the version and update providers, and
        /// the main window.
        /// </summary>
        public const string SoftwareName = Apps.SoftwareNamePolPlastics;
        private const string MutexName = "Telvibex.ProducerProducts.App.SingleInstance";
        /// <summary>
        /// User-settings key that SaveLanguage writes and Start reads back.
        /// </summary>
        private const string LanguageSettingKey = "Language";

        /// <summary>
        /// WPF windows need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var app = new App();
            app.Run();
        }

        /// <summary>
        /// Runs when the application has started and the bootstrapper has registered the services.
        /// </summary>
        internal static void Start()
        {
            loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();

            // Returns before any window is created when another instance is running.
            if (IfAnotherInstanceIsRunning(MutexName, SoftwareName))
                return;

            var hiddenWindow = AppStartUp.CreateAndShowHiddenWindow();
            AppStartUp.SelectLanguageIfNecessary(hiddenWindow, UserSettingsProvider.GetValue(LanguageSettingKey), SoftwareName, true, SaveLanguage);
            string language = Thread.CurrentThread.CurrentUICulture.Name;

            var splashScreen = new SplashScreen("src/Resources/splash.png");

            var updatesProvider = new UpdatesProvider(SoftwareName);
            // The interactor is started first because the update check below calls
            // interactorAppIndepend.
            var licenseProvider = StartInteraction(updatesProvider);

            RegisterForUpdatesProviderActions(updatesProvider, byApplicationStart =>
            {
                // Only an action raised at application start continues the start-up; it is run on
                // the dispatcher because the main window must be created on the UI thread.
                if (byApplicationStart)
                    Application.Current.Dispatcher.Invoke(() => ContinueStart(language, licenseProvider, hiddenWindow));
            });
            var softwareUpdateAvailability = interactorAppIndepend.CheckSoftwareUpdateAvailability();
            StartDownloadIfNecessary(SoftwareName, softwareUpdateAvailability, splashScreen,
                () => ContinueStart(language, licenseProvider, hiddenWindow));
        }

        /// <summary>
        /// Creates the interactor with the web service's URL and password from the configuration and
        /// starts it (licence provider, connection watch).
        /// </summary>
        public static LicenseProvider StartInteraction(UpdatesProvider updatesProvider)
        {
            // Fills the shared fields only while they are still null, so this method works whether
            // or not Start ran first.
            loggingService ??= PrismServiceManager.Instance.Resolve<ILoggingService>();
            eventAggregator ??= PrismServiceManager.Instance.Resolve<IEventAggregator>();

            var serviceConnectionWatchProvider = new ServiceConnectionWatchProvider();
            var configuration = BaseAppConfiguration.Instance;
            string restFulServiceBaseUrl = configuration.GetNewTelvibexServicesBaseUrl();
            string servicePassword = (string)configuration.AppSettingsReader.GetValue("NewTelvibexServices.Password", typeof(string));

            interactorAppIndepend = new InteractorAppIndepend(SoftwareName, Assembly.GetExecutingAssembly().GetName().Version,
                servicePassword, restFulServiceBaseUrl, serviceConnectionWatchProvider, new AppSoftwareVersionProvider(SoftwareName), updatesProvider);
            interactorAppIndepend.Start(out LicenseProvider licenseProvider);

            serviceConnectionWatchProvider.OnConnectionHaveToCheck = () =>
            {
                interactorAppIndepend.CheckServiceConnection(interactorAppIndepend.GetSavedProxySettingsIfExists(), out bool available);
                // interactorUi stays null until ContinueStart creates the main window, so a check
                // before that updates nothing.
                Application.Current?.Dispatcher.Invoke(() => interactorUi?.UpdateServiceConnection(available));
            };

            // The module's demo rules follow the licence result.
            var demoVersionProvider = PrismServiceManager.Instance.Resolve<ProducerProductsDemoVersionProvider>();
            // The subscription is made before ContinueStart publishes the licence result, so the
            // single instance registered in AppBootstrapper receives it.
            eventAggregator.GetEvent<LicenseCheckedEvent>().Subscribe(demoVersionProvider.Init);
            return licenseProvider;
        }

        private static void ContinueStart(string language, LicenseProvider licenseProvider, Window hiddenWindow)
        {
            InitializationOfProducerProductHandling(language);

            var mainWindow = new MainWindow(SoftwareName, language);
            // Kept in the shared field so that from now on the connection-watch callback can reach
            // the window.
            interactorUi = mainWindow;

            RegisterForLicenseProviderActions(interactorUi, licenseProvider, SoftwareName);
            RegisterForBaseMainWindowUiActions(interactorUi, SaveLanguage, SaveEncryptedLicense);
            RegisterForAppIndependMainViewActions(mainWindow.MainViewControl, mainWindow, SoftwareName, language, SaveLanguage);
            RegisterForCloseAndClosing(mainWindow);
            // InitMenus treats an unwired OnIsLicenseActivated as not activated, so the
            // registrations above must run first.
            mainWindow.InitMenus(SoftwareName);

            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();
            // The hidden window from the language step is closed only after the main window is
            // shown.
            hiddenWindow?.Close();

            CheckServiceConnectionAndLicenseFile(licenseProvider, proxySettings => interactorUi.ShowConnectionWindow(proxySettings));

            // Published last, once the window and all handlers are in place.
            PublishLicenseChecked_AfterHandelsprodukteLoaded();
        }

        private static void SaveLanguage(string language)
        {
            UserSettingsProvider.SetValue<string>(LanguageSettingKey, language);
            // Each change is saved at once.
            UserSettingsProvider.Save();
        }

        private static void SaveEncryptedLicense(string encryptedLicense)
        {
            // The encrypted licence is stored under its own user-settings key, apart from the
            // language.
            UserSettingsProvider.SetValue<string>("AppUserSettings", encryptedLicense);
            UserSettingsProvider.Save();
        }
    }
}
