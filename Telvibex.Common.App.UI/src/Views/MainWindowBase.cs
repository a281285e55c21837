/*
 * Base main window that implements IInteractorUi. It resolves logging and event services, handles
 * configured help keys, and sets the WPF Language from the current UI culture. It also connects
 * view model requests for language change and license activation, reset and query to message
 * boxes, modal dialogs and callbacks that the application assigns. Derived windows set
 * _appIndependentViewModel and call RegisterForBaseViewModelActions with it. The Update methods
 * then push license and connection state into that view model.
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
using Telvibex.LoggingService;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Prism.Events;

namespace Telvibex.Common.App.UI.Views;

public class MainWindowBase : Window, IInteractorUi
{
    private readonly IEventAggregator _eventAggregator;
    private readonly ILoggingService _loggingService;
    protected readonly string _softwareName;
    /// <summary>
    /// Set by derived windows. UpdateServiceConnection and the version info methods do nothing
    /// while it is null.
    /// </summary>
    protected AppIndependentViewModel _appIndependentViewModel;

    public MainWindowBase(string softwareName, Key[] helpKeys)
    {
        // Resolved outside the try so the catch below can log failures in the rest of
        // construction.
        _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        try
        {
            _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            _softwareName = softwareName;

            // A null or empty key array installs no handler. Because PreviewKeyDown tunnels, a
            // listed key such as F1 reaches OnHelpKeyPressed before the focused control, and
            // setting Handled stops it from going further.
            if (helpKeys?.Any() == true)
            {
                PreviewKeyDown += (sender, e) =>
                {
                    if (helpKeys.Contains(e.Key))
                    {
                        OnHelpKeyPressed?.Invoke(e.Key);
                        e.Handled = true;
                    }
                };
            }

            // ReSharper disable StringLiteralTypo
            Language = XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            // ReSharper restore StringLiteralTypo
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
    }

    public IEventAggregator EventAggregator => _eventAggregator;

    public ILoggingService LoggingService => _loggingService;

    public Action<LicenseActivation, string> OnActivateLicense { get; set; }

    public Action<Key> OnHelpKeyPressed { get; set; }

    public Func<bool?> OnIsLicenseActivated { get; set; }

    public Action<string> OnLanguageChanged { get; set; }

    /// <summary>
    /// für den Dialog, wenn der Start wegen fehlender Internetverbindung abgebrochen wurde
    /// </summary>
    public Action OnNextWithoutInternetConnection { get; set; }

    public Action OnResetLicense { get; set; }

    public Action<ProxySettings> OnServiceConnectionAccept { get; set; }

    public Func<ProxySettings, string> OnServiceConnectionTest { get; set; }

    /// <summary>
    /// Uses German text unless language is exactly "en". It returns false only when the user picks
    /// No.
    /// </summary>
    public static bool DecisionAboutToChangeTheLanguage(string language)
    {
        var strMessage = "Nach Änderung der Spracheinstellung wird das Programm beendet und muss neu gestartet werden" + "\n\nWollen Sie trotzdem fortfahren?";
        var strMsgCaption = "Einstellungen";

        if (language == "en")
        {
            strMessage = "After changing the language setting, the program will be terminated and must be restarted" + "\n\nWould you continue anyway?";
            strMsgCaption = "Settings";
        }

        // MessageBox zeigt Meldung an
        return MessageBox.Show(strMessage, strMsgCaption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) != MessageBoxResult.No;
    }

    /// <summary>
    /// Uses the same "en" rule as the prompt above. It only informs the user and does not end the
    /// program itself.
    /// </summary>
    public static void NoteAboutChangedTheLanguage(string language)
    {
        var strMessage = "Die Sprache des Programmes wurde geändert und das Programm muss neu gestartet werden.\n\nDas Programm wird nun beendet.";
        var strMsgCaption = "Sprache geändert";

        if (language == "en")
        {
            strMessage = "The language of the program has been changed and the program must be restarted.\n\nThe program will now be terminated.";
            strMsgCaption = "Language changed";
        }

        MessageBox.Show(strMessage, strMsgCaption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
    }

    /// <summary>
    /// LicenseActivationWindow wird angezeigt
    /// </summary>
    public static void ShowLicenseInputWindow(string softwareName, IInteractorUi interactorUi)
    {
        // ShowDialog blocks until the view model's close action closes the window. Setting Owner
        // to the main window keeps the dialog above it.
        var licenseActivationWindow = new LicenseActivationWindow();
        var viewModel = new LicenseActivationViewModel(interactorUi);

        viewModel.OnCloseAction += () => licenseActivationWindow.Close();

        licenseActivationWindow.DataContext = viewModel;

        // auf das Hauptfenster bezogen
        licenseActivationWindow.Owner = Application.Current.MainWindow;

        licenseActivationWindow.ShowDialog();
    }

    /// <summary>
    /// Handlers are added with +=, so call this once per view model. A second call would, for
    /// example, prompt twice on each language change.
    /// </summary>
    public void RegisterForBaseViewModelActions(AppIndependentViewModel mainViewModel)
    {
        // Asks the user first. It returns false without calling OnLanguageChanged when they
        // decline, and true after the callback runs.
        mainViewModel.OnLanguageChanged += language =>
        {
            if (!DecisionAboutToChangeTheLanguage(language))
            {
                return false;
            }

            OnLanguageChanged?.Invoke(language);

            return true;
        };

        mainViewModel.OnActivateLicense += () => { ShowLicenseInputWindow(mainViewModel.SoftwareName, this); };

        // Yields null when no OnIsLicenseActivated callback is set.
        mainViewModel.OnIsLicenseActivated += () => { return OnIsLicenseActivated?.Invoke(); };

        mainViewModel.OnResetLicense += () => { OnResetLicense?.Invoke(); };
    }

    /// <summary>
    /// Modal like the license dialog. It returns true only when the view model closed with
    /// ConnectionTestOk, and any other way of closing gives false.
    /// </summary>
    public bool ShowConnectionWindow(ProxySettings proxySettings)
    {
        var connectionSettingsWindow = new ConnectionSettingsWindow();

        var viewModel = new ConnectionSettingsViewModel(this, proxySettings);

        viewModel.OnCloseAction += () => connectionSettingsWindow.Close();

        connectionSettingsWindow.DataContext = viewModel;

        // auf das Hauptfenster bezogen
        connectionSettingsWindow.Owner = Application.Current.MainWindow;

        // das nun zeigen
        connectionSettingsWindow.ShowDialog();

        return viewModel.TypeOfCloseAction == ConnectionSettingsViewModel.ETypeOfCloseAction.ConnectionTestOk;
    }

    public void UpdateServiceConnection(bool available)
    {
        _appIndependentViewModel?.UpdateServiceConnectionState(available);
    }

    public void UpdateSoftwareVersionInfoForDemoversion()
    {
        // The demo version passes no licensee and no usage period.
        _appIndependentViewModel?.UpdateSoftwareVersionInfo(true, true, null, null);
    }

    public void UpdateSoftwareVersionInfoForFullVersion(string lizenzNehmer, string nutzungsZeitraum, bool allCustomerProductsUseable)
    {
        // Arguments go in reverse order relative to this method's parameters: the usable flag
        // first, then period, then licensee.
        _appIndependentViewModel?.UpdateSoftwareVersionInfo(false, allCustomerProductsUseable, nutzungsZeitraum, lizenzNehmer);
    }

    #region allgemeine Behandlungsmethoden

    /// <summary>
    /// Expects RoutedPropertyChangedEventArgs&lt;double&gt;, such as a slider's ValueChanged. Other
    /// args throw on the cast and are logged, leaving Scale unchanged. A new value of 125 sets
    /// Scale to 125 and publishes ZoomInPercent 125 with ResetTo100Percent false.
    /// </summary>
    protected void SetAndPublish_ScaleFactorChanged(CommonAppMainViewModel viewModel, RoutedEventArgs e)
    {
        try
        {
            var value = ((RoutedPropertyChangedEventArgs<double>)e).NewValue;
            viewModel.Scale = value;

            _eventAggregator?.GetEvent<ZoomChangedEvent>()?.Publish(new PayloadZoomChanged { ZoomInPercent = value, ResetTo100Percent = false });
        }
        catch (Exception ex)
        {
            LoggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
        }
    }

    #endregion
}
