/*
 * Startup helpers for a Prism and Unity based WPF desktop application.
 * BaseBootstrapper.RegisterTypes puts one event aggregator and the logging service into
 * PrismServiceManager. BaseApp.OnStartup then resolves both from there, so that registration has
 * to happen first. BaseApp then routes LoggingEvent payloads to the logging service by level.
 * AppStartUp holds static helpers for culture switching, a tiny hidden window, the language
 * selection dialog and logging unhandled exceptions. Logging reads the current log file in code
 * page 1252 to pick out first and last lines or to spot "[ERROR]" entries, and
 * SoftwareUpdateWindow shows download progress with a confirmed cancel.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Telvibex.Common.App.Dto;
using Telvibex.Common.App.UI;
using Telvibex.Common.App.UI.ViewModels;
using Telvibex.Common.App.UI.Views;
using Telvibex.Common.Wpf;
using Telvibex.EventLogging;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;

namespace Telvibex.Common.App.Startup
{
    public abstract class AppStartUp
    {
        /// <summary>
        /// Changes both the UI culture and the formatting culture, but only for the calling thread;
        /// an unknown culture name makes the CultureInfo constructor throw.
        /// </summary>
        public static void ChangeCurrentCultures(string name)
        {
            var newCulture = new CultureInfo(name);
            Thread.CurrentThread.CurrentUICulture = newCulture;
            Thread.CurrentThread.CurrentCulture = newCulture;
        }

        public static Window CreateAndShowHiddenWindow()
        {
            try
            {
                // A 1x1 borderless transparent window at the top-left corner, kept out of the
                // taskbar; callers must handle the null returned when creating or showing it
                // throws.
                Window hidden = new Window
                {
                    AllowsTransparency = true,
                    Background = Brushes.Transparent,
                    WindowStyle = WindowStyle.None,
                    Top = 0,
                    Left = 0,
                    Width = 1,
                    Height = 1,
                    ShowInTaskbar = false
                };

                hidden.Show();
                return hidden;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Logs the message, stack trace and terminating flag as three error entries, and does
        /// nothing when loggingService is null.
        /// </summary>
        public static void CurrentDomainUnhandledException(ILoggingService loggingService, UnhandledExceptionEventArgs e)
        {
            try
            {
                if (loggingService != null)
                {
                    // The cast throws if ExceptionObject is not an Exception; the empty catch
                    // swallows that and any logging failure, so the handler itself never throws.
                    var ex = (Exception)e.ExceptionObject;
                    loggingService.ErrorFormat(typeof(AppStartUp), "{0}: Message: {1}",
                        MethodBase.GetCurrentMethod()?.Name, ex.Message);
                    loggingService.ErrorFormat(typeof(AppStartUp), "{0}: StackTrace: {1}",
                        MethodBase.GetCurrentMethod()?.Name, ex.StackTrace);
                    loggingService.ErrorFormat(typeof(AppStartUp), "{0}: IsTerminating: {1}",
                        MethodBase.GetCurrentMethod()?.Name, e.IsTerminating);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A non-empty language is applied at once with no dialog. Otherwise the dialog runs as the
        /// first selection, and onSave is called only when it returns true.
        /// </summary>
        public static void SelectLanguageIfNecessary(Window owner, string language, string softwareName, bool isTranslationFinished, Action<string> onSave)
        {
            if (!(string.IsNullOrEmpty(language)))
            {
                ChangeCurrentCultures(language);
                return;
            }

            var result = ShowLanguageWindow(language, true, out var viewModel, owner, isTranslationFinished, softwareName);
            if (result is true)
            {
                onSave?.Invoke(viewModel.Language);
            }
            // Runs whatever the dialog result, so viewModel.Language must hold a valid culture
            // name even after the dialog is closed without saving.
            ChangeCurrentCultures(viewModel.Language);
        }

        /// <summary>
        /// The view model receives the window itself. ShowDialog blocks until the window closes and
        /// returns its DialogResult.
        /// </summary>
        public static bool? ShowLanguageWindow(string language, bool firstLanguageSelection, out SelectLanguageViewModel viewModel, Window ownerWindow, bool translationFinished, string softwareName)
        {
            var selectLanguageWindow = new SelectLanguageWindow();
            viewModel = new SelectLanguageViewModel(language, firstLanguageSelection, selectLanguageWindow, translationFinished, softwareName);
            selectLanguageWindow.DataContext = viewModel;
            selectLanguageWindow.Owner = ownerWindow;

            // An empty language (the first selection) gives a window without border. The window
            // centers on its owner when one is given, otherwise on the screen.
            selectLanguageWindow.WindowStyle = string.IsNullOrEmpty(language) ? WindowStyle.None : WindowStyle.SingleBorderWindow;
            selectLanguageWindow.WindowStartupLocation = ownerWindow == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            selectLanguageWindow.Owner = ownerWindow;

            return selectLanguageWindow.ShowDialog();
        }

        public static void LogTheUnhandledException(ILoggingService loggingService, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Set before logging, so the dispatcher exception counts as handled and does not
                // end the application even if the logging below fails.
                e.Handled = true;
                var ex = e.Exception;
                loggingService?.ErrorFormat(typeof(AppStartUp), "{0}: Message: {1}", MethodBase.GetCurrentMethod()?.Name, ex?.Message);
                loggingService?.ErrorFormat(typeof(AppStartUp), "{0}: StackTrace: {1}", MethodBase.GetCurrentMethod()?.Name, ex?.StackTrace);
            }
            catch (Exception)
            {
            }
        }
    }

    public abstract class BaseApp : Application
    {
        private ILoggingService _loggingService;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The application keeps running after its windows close and ends only through an
            // explicit Shutdown call.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // Makes tooltips show on disabled controls by default. OverrideMetadata throws if
            // metadata for Control is overridden twice, so this must run once per process.
            System.Windows.Controls.ToolTipService.ShowOnDisabledProperty.OverrideMetadata(typeof(System.Windows.Controls.Control), new FrameworkPropertyMetadata(true));

            // Requires ILoggingService to be registered already, as BaseBootstrapper.RegisterTypes
            // does.
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();

            // The null check covers only the event; a failed IEventAggregator resolution throws
            // out of OnStartup.
            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LoggingEvent>()?.Subscribe(OnEventLog);
        }

        /// <summary>
        /// A payload without a log type is written as info. Enum values not listed in the switch
        /// are dropped silently. Each message has the form "Context: Value".
        /// </summary>
        private void OnEventLog(PayloadLogging payload)
        {
            if (payload.TypeOfLog == null)
            {
                _loggingService?.InfoFormat(typeof(BaseApp), string.Format("{0}: {1}", payload.Context, payload.Value));
                return;
            }
            switch (payload.TypeOfLog.Value)
            {
                case ETypeOfLog.Info:
                    _loggingService?.InfoFormat(typeof(BaseApp), string.Format("{0}: {1}", payload.Context, payload.Value));
                    break;
                case ETypeOfLog.Warn:
                    _loggingService?.WarnFormat(typeof(BaseApp), string.Format("{0}: {1}", payload.Context, payload.Value));
                    break;
                case ETypeOfLog.Error:
                    _loggingService?.ErrorFormat(typeof(BaseApp), string.Format("{0}: {1}", payload.Context, payload.Value));
                    break;
            }
        }

        /// <summary>
        /// A language starting with "de" in any letter case gets no suffix; any other gets "_en".
        /// With prefix "Help", "de-DE" yields "&lt;cwd&gt;\Help.chm" and "fr-FR" yields
        /// "&lt;cwd&gt;\Help_en.chm". A null or one-letter language throws, which is logged, and
        /// null is returned.
        /// </summary>
        public static string GetlocalHelpFilePath(ILoggingService loggingService, string helpFilePrefix, string language)
        {
            try
            {
                string langFile = language.Substring(0, 2).ToLower().StartsWith("de") ? string.Empty : "_en";
                // Built from the current working directory, which may differ from the executable's
                // folder.
                return Environment.CurrentDirectory + @"\" + helpFilePrefix + langFile + ".chm";
            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(BaseApp), MethodBase.GetCurrentMethod()?.Name + @": " + ex.Message);
                return null;
            }
        }
    }

    public class BaseAppConfiguration
    {
        /// <summary>
        /// Created on the first read of Instance; the public constructor still allows separate
        /// instances.
        /// </summary>
        private static BaseAppConfiguration instance;
        private readonly AppSettingsReader _appSettingsReader;

        public BaseAppConfiguration()
        {
            _appSettingsReader = new AppSettingsReader();
        }

        public static BaseAppConfiguration Instance => instance ?? (instance = new BaseAppConfiguration());

        public AppSettingsReader AppSettingsReader => _appSettingsReader;

        /// <summary>
        /// Prefers the "TelvibexServices.https" setting when it is present and not blank, and
        /// otherwise uses "NewTelvibexServices.BaseUrl". A missing https key yields null through the
        /// catch, but a missing BaseUrl key throws to the caller.
        /// </summary>
        public string GetNewTelvibexServicesBaseUrl()
        {
            var newUrl = GetTelvibexServicesHttps();
            if (!string.IsNullOrWhiteSpace(newUrl))
                return newUrl;
            return (string)_appSettingsReader.GetValue("NewTelvibexServices.BaseUrl", typeof(string));
        }

        private string GetTelvibexServicesHttps()
        {
            try
            {
                // Any failure reading the key, such as a missing key, becomes null, so the caller
                // falls back to the BaseUrl setting.
                return (string)_appSettingsReader.GetValue("TelvibexServices.https", typeof(string));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public abstract class BaseBootstrapper : PrismBootstrapper
    {
        /// <summary>
        /// Returning null means the bootstrapper creates no shell window; derived applications show
        /// their own windows.
        /// </summary>
        protected override DependencyObject CreateShell()
        {
            return null;
        }
        
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The service locator must be bound to the Unity container before instances are
            // registered through it.
            PrismServices.UnityExtensions.InitializeServiceLocator(PrismServiceManager.Instance, Container);
            // This single aggregator is the one BaseApp resolves to subscribe to LoggingEvent.
            IEventAggregator eventAggregator = new EventAggregator();
            PrismServiceManager.Instance.RegisterInstance(eventAggregator);

            ILoggingService loggingService = LoggingService.LoggingService.Instance;
            PrismServiceManager.Instance.RegisterInstance(loggingService);
        }
    }

    public abstract class Logging
    {
        // .NET (Core) knows code page 1252, in which the log is read, only once this provider is registered.
        static Logging() => System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

        /// <summary>
        /// Returns null when no file appender path exists or when reading throws; the exception is
        /// logged. readError is not examined.
        /// </summary>
        public static System.Collections.Generic.List<string> ReadLogFileFirstAndLastLinesFromCurrentFile(ILoggingService loggingService, int countFirstLines, int countLastLines)
        {
            try
            {
                string logfilePath = LoggingService.LoggingService.GetFileAppenderFilePath();

                if (string.IsNullOrEmpty(logfilePath))
                    return null;

                string readError = null;
                string[] allItems = TextFileHelper.ReadCurrentLinesFromTextfile(logfilePath, null, System.Text.Encoding.GetEncoding(1252), ref readError);
                return GetFirstAndLastLines(countFirstLines, countLastLines, allItems);

            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(Logging), "{0}: {1}",
                    MethodBase.GetCurrentMethod()?.Name, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// With lines a..e, 2 first and 2 last, it adds a, b and then e, d, giving [a, b, e, d]:
        /// the last lines come newest first. Negative counts add nothing, and a null array throws.
        /// </summary>
        public static System.Collections.Generic.List<string> GetFirstAndLastLines(int countFirstLines,
            int countLastLines, string[] allItems)
        {
            var resultList = new System.Collections.Generic.List<string>();

            // First Items
            int lenAllItems = allItems.Length;

            for (int i = 0; i < Math.Min(countFirstLines, lenAllItems); i++)
            {
                resultList.Add(allItems[i]);
            }

            // Last Items
            int startIdx = lenAllItems - countLastLines;
            if (startIdx < 0) startIdx = 0;

            for (int i = lenAllItems - 1; i >= startIdx; i--)
            {
                resultList.Add(allItems[i]);
            }

            // GroupBy keeps each distinct text once, in order of first appearance, so overlapping
            // ranges collapse. With 3 lines, 2 first and 2 last, a, b, c, b becomes a, b, c.
            // Identical lines elsewhere are merged too.
            resultList = resultList.GroupBy(m => m)
                        .Select(x => x.Key).ToList();

            return resultList;
        }

        /// <summary>
        /// True if any line contains "[ERROR]" (case-sensitive), false if none does or nothing was
        /// read, and null when there is no log path or reading throws. allItems returns the lines
        /// read.
        /// </summary>
        public static bool? ContainsErrors(out string[] allItems)
        {
            allItems = null;

            try
            {
                var logfilePath = LoggingService.LoggingService.GetFileAppenderFilePath();

                if (string.IsNullOrEmpty(logfilePath))
                    return null;

                string readError = null;
                allItems = TextFileHelper.ReadCurrentLinesFromTextfile(logfilePath, null,
                    System.Text.Encoding.GetEncoding(1252), ref readError);

                if (allItems?.ToList().Any(m => m.Contains("[ERROR]")) is true)
                    return true;

                return false;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Interaction logic for SoftwareUpdateWindow.xaml
    /// </summary>
    public partial class SoftwareUpdateWindow : WindowBase
    {
        private double _downloadProgress;

        public SoftwareUpdateWindow(string softwareName, UpdateInfo updateInfo)
        {
            InitializeComponent();
            UiHelper.MergeWithMainWindowResourceDictionary(Resources);
            // Bindings in the window's XAML resolve against the window's own properties.
            DataContext = this;
            SoftwareName = softwareName;
            // A null updateInfo leaves Version null.
            Version = updateInfo?.ReleaseVersion;
        }

        public double DownloadProgress
        {
            get => _downloadProgress;
            set
            {
                _downloadProgress = value;
                // Raises the change notification on every set, even when the value is unchanged.
                OnPropertyChanged(@"DownloadProgress");
            }
        }

        public Action OnCanceled { get; set; }

        public string SoftwareName { get; set; }

        public string Version { get; set; }

        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Only opens a confirmation popup; the cancel happens in YesCancel_OnClick.
            Popup.IsOpen = true;
        }

        private void NoCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = false;
        }

        private void YesCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = false;
            // Hides the window instead of closing it, so the instance stays usable by whoever
            // holds it; OnCanceled runs after the hide.
            Hide();
            OnCanceled?.Invoke();
        }
    }
}
