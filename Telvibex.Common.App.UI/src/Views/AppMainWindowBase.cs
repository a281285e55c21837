/*
 * Serves as the base WPF window for an application and implements IInteractorUi for its logic
 * layer. The constructor resolves logging and event services, hooks the help keys and sets the
 * window language from the current UI culture. Hosts fill the callback properties; the window
 * opens modal connection and license dialogs owned by the application's main window. Version and
 * connection updates pass to the assigned AppMainWindowBaseViewModel and do nothing until one is
 * set. RegisterForBaseViewModelActions wires that view model's delegates to a confirmation prompt
 * and to these callbacks.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

using Telvibex.Common.App.Dto;
using Telvibex.Common.App.Interfaces;
using Telvibex.Common.App.UI.ViewModels;
using Telvibex.Common.App.UI.Views;
using Telvibex.LoggingService;
using Telvibex.Common.Wpf;

using Prism.Events;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;

namespace Telvibex.Common.App.UI.Views
{
    /// <summary>
    /// Stellt das Hauptfenster/-gerüst einer Anwendung zur Verfügung.
    /// </summary>
    public class AppMainWindowBase : Window, IInteractorUi
    {

        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggingService _loggingService;
        //--------------------------------------------
        private AppMainWindowBaseViewModel _appMainWindowBaseViewModel;


        /// <summary>
        /// Übergeben Sie <b>helpKeys</b> sind alle Tastenkombinationen bei deren Nutzung das Hilfefenster angezeigt werden soll.
        /// </summary>
        /// <param name="helpKeys"></param>
        public AppMainWindowBase(Key[] helpKeys)
        {
            // This is resolved outside the try, so the catch below can use the logger for later
            // failures.
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();

            try
            {
                _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();

                // A null or empty key array installs no handler at all.
                if (helpKeys?.Any() == true)
                {
                    // PreviewKeyDown tunnels before focused child controls see the key, so a
                    // listed key always reaches OnHelpKeyPressed, and marking it handled stops
                    // further processing.
                    this.PreviewKeyDown += delegate (object sender, KeyEventArgs e) {
                        if (helpKeys.Contains(e.Key))
                        {
                            OnHelpKeyPressed?.Invoke(e.Key);
                            e.Handled = true;
                        }
                    };
                }

                // Gives bindings in this window the culture of the current UI thread, for example
                // "de-DE", for formatting.
                this.Language = XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the window is still built and
                // _eventAggregator may stay null; later uses are null-conditional for this reason.
                _loggingService?.ErrorFormat(this.GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }

        public AppMainWindowBaseViewModel AppMainWindowBaseViewModel { get => _appMainWindowBaseViewModel; set => _appMainWindowBaseViewModel = value; }
        public IEventAggregator EventAggregator { get => _eventAggregator; }
        public ILoggingService LoggingService { get => _loggingService; }

        public Action<Key> OnHelpKeyPressed { get; set; }
        public Action<LicenseActivation, string> OnActivateLicense { get; set; }
        public Func<bool?> OnIsLicenseActivated { get; set; }
        public Action<string> OnLanguageChanged { get; set; }
        public Action OnNextWithoutInternetConnection { get; set; }
        public Action OnResetLicense { get; set; }
        public Action<ProxySettings> OnServiceConnectionAccept { get; set; }
        public Func<ProxySettings, string> OnServiceConnectionTest { get; set; }


        void IInteractorUi.Close()
        {
            Close();
        }

        /// <summary>
        /// Blocks until the dialog closes and returns true only if the view model ended with
        /// ConnectionTestOk; any other way of closing yields false.
        /// </summary>
        public bool ShowConnectionWindow(ProxySettings proxySettings)
        { 
            var win = new ConnectionSettingsWindow();
            var viewModel = new ConnectionSettingsViewModel(this, proxySettings);
            // Lets the view model close its window without holding a reference to it.
            viewModel.OnCloseAction += () => win.Close();
            win.DataContext = viewModel;
            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();

            return viewModel.TypeOfCloseAction == ConnectionSettingsViewModel.ETypeOfCloseAction.ConnectionTestOk;
        }

        public void UpdateServiceConnection(bool available)
        {
            _appMainWindowBaseViewModel?.UpdateServiceConnectionState(available);
        }

        public void UpdateSoftwareVersionInfoForDemoversion()
        {
           // Because the demo flag is true, the view model ignores the other arguments and sets
           // AllCustomerProductsUseable to false.
           _appMainWindowBaseViewModel?.UpdateSoftwareVersionInfo(true, true, null, null);
        }

        public void UpdateSoftwareVersionInfoForFullVersion(string lizenzNehmer, string nutzungsZeitraum, bool allCustomerProductsUseable)
        {
            _appMainWindowBaseViewModel?.UpdateSoftwareVersionInfo(false, allCustomerProductsUseable, nutzungsZeitraum, lizenzNehmer);
        }

        public static bool DecisionAboutToChangeTheLanguage()
        {
            string messageBoxTextAboutToChangeTheLanguage = Telvibex.Common.Language.Properties.Resources.Nach_Änderung_der_Spracheinstellung_wird_das_Programm_beendet_und_muss_neu_gestartet_werden__Wollen_Sie_trotzdem_fortfahren_;
            string caption = Telvibex.Common.Language.Properties.Resources.Einstellungen;

            // Yes is the default button; only an explicit No returns false.
            if (MessageBox.Show(messageBoxTextAboutToChangeTheLanguage, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.No)
            { return false; }

            return true;
        }

        /// <summary>
        /// Only informs the user; it does not end the program itself.
        /// </summary>
        public static void NoteAboutChangedTheLanguage()
        {
            string messageBoxText = Telvibex.Common.Language.Properties.Resources.Die_Sprache_des_Programmes_wurde_geändert_und_das_Programm_muss_neu_gestartet_werden__Das_Programm_wird_nun_beendet_;
            string caption = Telvibex.Common.Language.Properties.Resources.Einstellungen;

            MessageBox.Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Static and taking any IInteractorUi, so the dialog's view model reports back through the
        /// passed interactor rather than a specific window.
        /// </summary>
        public static void ShowLicenseInputWindow(IInteractorUi interactorUi)
        {
            var win = new LicenseActivationWindow();
            var viewModel = new LicenseActivationViewModel(interactorUi);
            viewModel.OnCloseAction += () => win.Close();
            win.DataContext = viewModel;
            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();
        }

        public void RegisterForBaseViewModelActions(AppMainWindowBaseViewModel mainViewModel)
        {
            // Returning true only after the user confirms tells the view model to switch its flag;
            // declining leaves both the flag and the host callback untouched.
            mainViewModel.OnLanguageChanged += delegate (string language)
            {
                if (!DecisionAboutToChangeTheLanguage()) { return false; }
                OnLanguageChanged?.Invoke(language);
                return true;
            };

            mainViewModel.OnActivateLicense += () => { ShowLicenseInputWindow(this); };

            mainViewModel.OnResetLicense += () => { OnResetLicense?.Invoke(); };
        }
        /// <summary>
        /// e must be a RoutedPropertyChangedEventArgs&lt;double&gt;; other argument types fail the
        /// cast and are logged. For a new value of 125, Scale becomes 125 and ZoomChangedEvent
        /// carries ZoomInPercent 125 with ResetTo100Percent false.
        /// </summary>
        protected void SetAndPublish_ScaleFactorChanged(CommonAppMainViewModel viewModel, RoutedEventArgs e)
        {
            if (viewModel == null || e == null)
                return;

            try
            {
                double newValue = ((RoutedPropertyChangedEventArgs<double>)e).NewValue;
                viewModel.Scale = newValue;

                _eventAggregator?.GetEvent<ZoomChangedEvent>()?.Publish(new PayloadZoomChanged { ZoomInPercent = newValue, ResetTo100Percent = false });
            }
            catch (Exception ex)
            {
                LoggingService?.ErrorFormat(this.GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }
    }
}
