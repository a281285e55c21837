/*
 * Provides shared static startup and shutdown plumbing for the desktop applications. Derived
 * programs assign the protected static fields, then call these helpers to enforce a single
 * instance, test the service connection and licence, and wire view and interactor events to
 * handlers. The handlers share ForceClosing, which tells the window's Closing handler to skip the
 * exit prompt, and the exit paths end in Shutdown. Shutdown releases the instance mutex, disposes
 * the interactor and stops the WPF application on its dispatcher thread. Producer-product loading
 * runs in the background and sets HandelsprodukteLoadingFinished, which the licence publication
 * waits for.
 */
using Devart.Data.SQLite;
using Telvibex.Common.App.Dto;
using Telvibex.Common.App.Interaction.Provider;
using Telvibex.Common.App.Interfaces;
using Telvibex.Common.App.Settings;
using Telvibex.Common.App.Startup;
using Telvibex.Common.App.UI.ViewModels;
using Telvibex.Common.App.UI.Views;
using Telvibex.Common.Language.Properties;
using Telvibex.Common.Wpf;
using Telvibex.Common.Wpf.Applications;
using Telvibex.Common.Wpf.Helper;
using Telvibex.Datamodel.CustomerRelation;
using Telvibex.LoggingService;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.ViewModels;
using Telvibex.ProducerProducts.Wpf.Views;
using Prism.Events;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using LicenseProvider = Telvibex.Common.App.Interaction.Provider.LicenseProvider;

namespace Telvibex.Common.App.Interaction;
public abstract class ProgramBase
{
    /// <summary>
    /// These fields are shared by all derived programs and assigned outside this class. Most
    /// handlers below use interactorAppIndepend and interactorUi without a null check, so both must
    /// be set before any of these methods or handlers run.
    /// </summary>
    protected static IEventAggregator eventAggregator;
    protected static Mutex instanceMutex;
    protected static IInteractorUi interactorUi = null;
    protected static InteractorAppIndepend interactorAppIndepend;
    protected static ILoggingService loggingService;
    private static bool handelsprodukteLoadingFinished = false;
    private readonly static object handelsprodukteLoadingFinishedLock = new object();
    /// <summary>
    /// Set before each programmatic shutdown, so the Closing handler in RegisterForCloseAndClosing
    /// closes without asking. It is also set when the user confirms the exit prompt.
    /// </summary>
    public static bool ForceClosing { get; set; } = false;
    /// <summary>
    /// Written by the producer-product load callback and polled from a thread-pool thread. The lock
    /// makes each read see the latest write across threads.
    /// </summary>
    public static bool HandelsprodukteLoadingFinished
    {
        get { lock (handelsprodukteLoadingFinishedLock) return handelsprodukteLoadingFinished; }
        set { lock (handelsprodukteLoadingFinishedLock) handelsprodukteLoadingFinished = value; }
    }

    protected static void CommonDevartInitialisation(ILoggingService logService)
    {
        // Hands the key returned by FnWrapper.Get89ZZ67t54 to the Devart SQLite provider's static
        // licence registration.
        SQLiteConnection.LoadLicenseKey(FnWrapper.Get89ZZ67t54());
    }
    protected static void ShowBuildTimestampMessageBox() { }
    /// <summary>
    /// Returns the owned mutex for the first instance, or null after running the callback when the
    /// name is already taken. An exception from the Mutex constructor is treated the same as
    /// another instance running, so startup stops instead of going on without the guard.
    /// </summary>
    protected static Mutex CheckIfAnotherInstanceIsRunning(string appGuid, Action onActionAlreadyRunning)
    {
        try
        {
            // The third argument is true only when this call created the mutex: this is the first
            // instance and it now owns the mutex.
            var instanceMutex = new Mutex(true, appGuid, out var createdNew);

            if (createdNew)
            {
                return instanceMutex;
            }
            else
            {
                if (onActionAlreadyRunning != null)
                { onActionAlreadyRunning(); }
                return null;
            }
        }
        catch
        {
            if (onActionAlreadyRunning != null)
            { onActionAlreadyRunning(); }
            return null;
        }
    }
    protected static void CheckServiceConnection(Action<ProxySettings> onConnectionNotAvailable)
    {
        // The same settings object is used for the test and handed to the failure callback.
        ProxySettings proxySettings = interactorAppIndepend.GetSavedProxySettingsIfExists();
        interactorAppIndepend.CheckServiceConnection(proxySettings, out bool isAvailable);
        // The result reaches the UI before the failure callback runs, whether or not the
        // connection works.
        interactorUi.UpdateServiceConnection(isAvailable);
        if (!isAvailable && onConnectionNotAvailable != null)
        { onConnectionNotAvailable(proxySettings); }
    }
    /// <summary>
    /// Tests the connection with the saved proxy settings and shows the result in the UI. On
    /// failure the callback receives the same settings, so a connection dialog can start from
    /// them. The licence pre-check runs whether or not the connection succeeded, and only after
    /// the callback has returned.
    /// </summary>
    protected static void CheckServiceConnectionAndLicenseFile(LicenseProvider licenseProvider, Action<ProxySettings> onConnectionNotAvailable)
    {
        CheckServiceConnection(onConnectionNotAvailable);

        licenseProvider.LicenseFilePreCheck();
    }
    /// <summary>
    /// Failures such as an invalid path or missing rights are only logged, not thrown, so callers
    /// go on without the folder.
    /// </summary>
    protected static void CreateFolderIfNotExists(string folder)
    {
        try
        {
            if (Directory.Exists(folder)) { return; }
            Directory.CreateDirectory(folder);
        }
        catch (Exception e)
        {
            loggingService?.ErrorFormat(typeof(ProgramBase), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
        }
    }
    /// <summary>
    /// Returns true when another instance holds the mutex; the warning has then been shown and
    /// Shutdown called, so the caller should end its startup. On false the mutex stays in the
    /// static field, keeping the name reserved for this process until Shutdown disposes it.
    /// </summary>
    protected static bool IfAnotherInstanceIsRunning(string uniqueMutexName, string softwareName)
    {
        instanceMutex = CheckIfAnotherInstanceIsRunning(
            uniqueMutexName,
            () =>
            {
                MessageBox.Show(Resources.ProgrammWurdeBereitsGestartet, softwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
            });

        if (instanceMutex == null)
        {
            Shutdown();
            return true;
        }
        return false;
    }
    protected static void InitializationOfProducerProductHandling(string language, bool usingAsAdditionalModul = true)
    {
        // The view model is registered with the Prism services before the view starts loading. The
        // load's completion callback sets the flag that
        // PublishLicenseChecked_AfterHandelsprodukteLoaded waits for.
        var hpMainViewModel = new HpMainViewModel(language, usingAsAdditionalModul);
        PrismServiceManager.Instance.RegisterInstance<HpMainViewModel>(hpMainViewModel);
        HpMainView.InitAsync(loggingService, language,
            () => { HandelsprodukteLoadingFinished = true; });

        RegisterForHandelsProdukteUiActions(hpMainViewModel);
    }
    /// <summary>
    /// Declared async void so startup can start it and continue. Exceptions are caught here because
    /// none could reach a caller.
    /// </summary>
    protected static async void PublishLicenseChecked_AfterHandelsprodukteLoaded()
    {
        try
        {
            // The 500 ms polling runs on a thread-pool thread, so the calling thread is not
            // blocked. If the flag is never set, the loop never ends and nothing is published.
            await Task.Run(() =>
            {
                while (!HandelsprodukteLoadingFinished)
                {
                    Task.Delay(500).Wait();
                }
            });
            interactorAppIndepend.PublishLicenseCheckedResult(out bool isFullVersion);
        }
        catch (Exception e)
        {
            loggingService?.ErrorFormat(typeof(ProgramBase), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
    }
    /// <summary>
    /// Each call adds another set of handlers, so registering twice on the same view runs every
    /// action twice.
    /// </summary>
    protected static void RegisterForAppIndependMainViewActions(MainViewBase mainView, Window appMainWindow, string softwareName, string language, Action<string> onLanguageChanged)
    {
        mainView.OnPlanToChangeTheLanguage += () =>
        {
            var ok = AppStartUp.ShowLanguageWindow(language, false, out SelectLanguageViewModel viewModel, appMainWindow, true, softwareName);
            // Only a confirmed selection changes the language. The interactor's OnLanguageChanged
            // handler, as registered in RegisterForBaseMainWindowUiActions, closes the UI and
            // shuts down, so the callback and the note run before it.
            if (ok == true)
            {
                onLanguageChanged?.Invoke(viewModel.Language);
                AppMainWindowBase.NoteAboutChangedTheLanguage();
                interactorUi.OnLanguageChanged?.Invoke(viewModel.Language);
            }
        };
        mainView.OnPlanToActivateLicense += () =>
        {
            AppMainWindowBase.ShowLicenseInputWindow(interactorUi);
        };
        mainView.OnStartTheBrowserDocuHomePage += () =>
        {
            // Trailing slashes are trimmed so the appended path joins with a single separator: a
            // root ending in "/" plus "/Home/LeistungenDoku" gives one slash. A null or blank root
            // opens nothing.
            string homepageRootUrl = WebServiceLocator.GetHomepageRootUrl()?.TrimEnd('/');
            if (!string.IsNullOrWhiteSpace(homepageRootUrl))
            {
                Internet.OpenBrowser(homepageRootUrl + "/Home/LeistungenDoku", out _);
            }
        };
        mainView.OnStartTheBrowserRegistrationHomePage += () =>
        {
            string homepageRootUrl = WebServiceLocator.GetHomepageRootUrl()?.TrimEnd('/');
            if (!string.IsNullOrWhiteSpace(homepageRootUrl))
            {
                Internet.OpenBrowser(homepageRootUrl + "/Customer/Registration", out _);
            }
        };
        mainView.OnStartTheBrowserRootHomePage += () =>
        {
            string homepageRootUrl = WebServiceLocator.GetHomepageRootUrl()?.TrimEnd('/');
            if (!string.IsNullOrWhiteSpace(homepageRootUrl))
            {
                Internet.OpenBrowser(homepageRootUrl, out _);
            }
        };
        mainView.OnCheckForUpdate += () =>
        {
            var softwareUpdateAvailability = interactorAppIndepend.CheckSoftwareUpdateAvailability();
            // Only an unreachable service stops here. Every other result, NoUpdateAvailable
            // included after its message, is passed to DecisionForDownload. A Yes starts the
            // download with false as the second argument, where StartDownloadIfNecessary passes
            // true.
            if (softwareUpdateAvailability == InteractorAppIndepend.EReturn.WebServiceNotAvailable)
            {
                MessageBox.Show(Resources.KeineVerbindungZumServer, Resources.Software_Update, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else if (softwareUpdateAvailability == InteractorAppIndepend.EReturn.NoUpdateAvailable)
            {
                MessageBox.Show(Resources.AktuelleSoftwareVersion, Resources.Software_Update, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            var result = interactorAppIndepend.DecisionForDownload(softwareName, softwareUpdateAvailability);
            if (result == MessageBoxResult.Yes)
            {
                interactorAppIndepend.DownloadTheSoftwareUpdate(softwareUpdateAvailability, false);
            }
        };
        mainView.OnPlanToResetLicense += () =>
        {
            // Clears the same keys as the reset in RegisterForBaseMainWindowUiActions: the
            // producer-product note flag goes back to false and the AppUserSettings entry to null.
            // Save persists both before AskAndResetTheLicense shuts down.
            AskAndResetTheLicense(() =>
            {
                UserSettingsProvider.SetValue<bool>("Hinweis.Handelsprodukte.WurdeGezeigt", false);
                UserSettingsProvider.SetValue<string>("AppUserSettings", null);
                UserSettingsProvider.Save();
            });
        };
        mainView.OnPlanToChangeTheServerConnection += () =>
        {
            ProxySettings proxySettings = interactorAppIndepend.GetSavedProxySettingsIfExists();
            // Passes the currently saved proxy settings, read at click time, to the connection
            // window.
            interactorUi.ShowConnectionWindow(proxySettings);
        };
    }
    protected static void RegisterForBaseMainWindowUiActions(IInteractorUi ui, Action<string> onLanguageChanged, Action<string> onActivationOk)
    {
        // The try only covers subscribing the handlers; exceptions thrown later inside a handler
        // are not caught here.
        try
        {
            ui.OnNextWithoutInternetConnection += () =>
            {
                // nur ein leere Aktion
            };
            // Switching language ends the process. Cultures are changed and the callback runs
            // first, then ForceClosing suppresses the exit prompt before the UI closes.
            ui.OnLanguageChanged += (language) =>
            {
                AppStartUp.ChangeCurrentCultures(language);
                onLanguageChanged?.Invoke(language);
                ForceClosing = true;
                ui.Close();
                Shutdown();
            };
            ui.OnServiceConnectionTest += (proxySettings) =>
            {
                // Returns null when the connection works and a localised error text otherwise, so
                // callers detect success by a null result.
                interactorAppIndepend.CheckServiceConnection(proxySettings, out bool isAvailable);
                if (!isAvailable)
                {
                    return Resources.VerbindungKonnteNichtHergestelltWerden;
                }
                return null;
            };
            ui.OnServiceConnectionAccept += (proxySettings) =>
            {
                interactorAppIndepend.ServiceConnectionAccept(proxySettings);
            };
            ui.OnActivateLicense += (activation, sourceLicenseFile) =>
            {
                // The application shuts down after either outcome, with ForceClosing set so no
                // exit prompt appears. onActivationOk is handed to the interactor, which decides
                // whether to call it.
                if (!interactorAppIndepend.ActivateLicense(activation, sourceLicenseFile, out string errorMsg, onActivationOk))
                {
                    MessageBox.Show(Resources.Die_Lizenz_konnte_nicht_aktiviert_werden + "\n\n" + errorMsg, Resources.LizenzAktivieren, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show(Resources.Die_Lizenz_wurde_erfolgreich_aktiviert, Resources.LizenzAktivieren, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                ForceClosing = true;
                Shutdown();
            };
            ui.OnIsLicenseActivated += () =>
            {
                return interactorAppIndepend.IsLicenseFileExists();
            };
            ui.OnResetLicense += () =>
            {
                AskAndResetTheLicense(() =>
                {
                    UserSettingsProvider.SetValue<bool>("Hinweis.Handelsprodukte.WurdeGezeigt", false);
                    UserSettingsProvider.SetValue<string>("AppUserSettings", null);
                    UserSettingsProvider.Save();
                });
            };
        }
        catch (Exception e)
        {
            loggingService?.ErrorFormat(typeof(ProgramBase), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
    }
    protected static void RegisterForCloseAndClosing(Window ui)
    {
        try
        {
            // BusyIndicator is closed first in every case, before any prompt.
            ui.Closing += (sender, args) =>
            {
                BusyIndicator.CloseEarly();
                if (!ForceClosing)
                {
                    // No is the default button, so only an explicit Yes lets the window close.
                    // That Yes also sets ForceClosing, so later closing requests do not ask again.
                    var result = MessageBox.Show(Resources.ProgrammWirdBeendet, Resources.ProgrammBeenden, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    args.Cancel = result == MessageBoxResult.No;
                    ForceClosing = result == MessageBoxResult.Yes;
                }
                else
                {
                    // On a forced close, the windows owned by this one are closed as well.
                    WindowsHelper.CloseOwnedWindows(ui);
                }
            };
            ui.Closed += (sender, eventArgs) =>
            {
                // The session's log lines go to the service as its last call, before the interactor
                // is disposed. Dispose can run twice, here and in Shutdown; the null-conditional only
                // guards against the field never having been set.
                interactorAppIndepend?.TryToTransferTheLogLines();
                interactorAppIndepend?.Dispose();
                Shutdown();
            };
        }
        catch (Exception e)
        {
            loggingService?.ErrorFormat(typeof(ProgramBase), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
    }
    protected static void RegisterForHandelsProdukteUiActions(IHerstellerProdukteViewModel viewModel)
    {
        try
        {
            // Both handlers use the key that the licence reset sets to false, so after a reset the
            // note counts as not shown.
            viewModel.OnTheNoteWasShown += () =>
            {
                return UserSettingsProvider.GetValue<bool>("Hinweis.Handelsprodukte.WurdeGezeigt");
            };
            viewModel.OnSetTheNoteWasShown += (wasShown) =>
            {
                UserSettingsProvider.SetValue<bool>("Hinweis.Handelsprodukte.WurdeGezeigt", wasShown);
                UserSettingsProvider.Save();
            };
        }
        catch (Exception e)
        {
            loggingService?.ErrorFormat(typeof(ProgramBase), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
    }
    protected static void RegisterForLicenseProviderActions(IInteractorUi ui, LicenseProvider licenseProvider, string softwareName)
    {
        try
        {
            // Forwards each licence check to CheckTheLicenseFile with the ui passed here, not the
            // static interactorUi.
            licenseProvider.OnCheckTheLicense += (appUserSettingsOfLicenseFile, typeOfLicenseCheckContext, infoOrEncryptString) =>
            {
                CheckTheLicenseFile(ui, appUserSettingsOfLicenseFile, typeOfLicenseCheckContext, infoOrEncryptString);
            };
        }
        catch (Exception e)
        {
            loggingService?.ErrorFormat(typeof(ProgramBase), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
    }
    protected static void RegisterForUpdatesProviderActions(UpdatesProvider updatesProvider, Action<bool> onContinueAfterDownloadFinished)
    {
        try
        {
            updatesProvider.OnStartDownload += () =>
            {
            };
            updatesProvider.OnDownloadProgress += (prozent) =>
            {
                interactorAppIndepend.DownloadProgress(prozent);
            };
            // A user abort, a failed download or a NoInstall result from ExtractAndInstall each
            // hand byApplicationStart to the continuation so the caller can resume.
            updatesProvider.OnDownloadAbortedByUser += (byApplicationStart) =>
            {
                onContinueAfterDownloadFinished?.Invoke(byApplicationStart);
            };
            updatesProvider.OnDownloadFinished += (targetFilePath, byApplicationStart, downloadWasOk) =>
            {
                if (!downloadWasOk)
                {
                    MessageBox.Show(Resources.FehlerDownload, Resources.Software_Update, MessageBoxButton.OK, MessageBoxImage.Error);
                    onContinueAfterDownloadFinished?.Invoke(byApplicationStart);
                }
                else if (interactorAppIndepend.ExtractAndInstall(targetFilePath, () =>
                    {
                        var result = MessageBox.Show(string.Format(Resources.Download_erfolgreich__Wollen_Sie_das_Software_Update_nun_installieren_, Path.GetFileName(targetFilePath)), Resources.Software_Update, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                        if (result == MessageBoxResult.No)
                        {
                            MessageBox.Show(string.Format(Resources.Sie_finden_die_ZIP_Datei, Path.GetFileName(targetFilePath)), Resources.Software_Update, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        return result;
                    }) != InteractorAppIndepend.EReturn.NoInstall)
                {
                    ForceClosing = true;
                    Shutdown();
                }
                else
                {
                    onContinueAfterDownloadFinished?.Invoke(byApplicationStart);
                }
            };
        }
        catch (Exception e)
        {
            loggingService?.ErrorFormat(typeof(ProgramBase), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
    }
    protected static void Shutdown()
    {
        try
        {
            // The mutex is disposed on the calling thread before any marshalling. On the second
            // pass, on the dispatcher, the field is already null.
            if (instanceMutex != null)
            {
                instanceMutex.Dispose();
                instanceMutex = null;
            }

            Dispatcher uiDispatcher = Application.Current?.Dispatcher;
            // Off the UI thread, the whole method runs again synchronously on the dispatcher,
            // because a WPF Application must be shut down from its own thread. Invoke blocks until
            // that pass finishes.
            if (uiDispatcher != null && !(uiDispatcher.CheckAccess()))
            {
                uiDispatcher.Invoke(DispatcherPriority.Normal, new Action(Shutdown));
                return;
            }

            // The interactor may already have been disposed by the Closed handler; this call runs
            // regardless.
            interactorAppIndepend?.Dispose();
            Application.Current?.Shutdown();
        }
        catch (Exception e)
        {
            loggingService?.ErrorFormat(typeof(ProgramBase), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
    }
    protected static void StartDownloadIfNecessary(string softwareName, InteractorAppIndepend.EReturn softwareUpdateAvailability, SplashScreen splashScreen, Action onDownloadNotStarted)
    {
        // onDownloadNotStarted is called without a null check, so it must be supplied. It runs
        // when the user declines or when the download could not be started.
        var result = interactorAppIndepend.DecisionForDownload(softwareName, softwareUpdateAvailability);
        splashScreen.Show(true);  // inTaskbar=True, um zu verhinden, das die Splashwindow vom MainWindow überdeckt wird 
        if (result == MessageBoxResult.No)
        {
            onDownloadNotStarted();
            return;
        }

        if (!interactorAppIndepend.DownloadTheSoftwareUpdate(softwareUpdateAvailability, true))
        {
            onDownloadNotStarted();
        }
    }
    private static void AskAndResetTheLicense(Action onLicenseFileDeleted)
    {
        // Nothing happens unless the user answers Yes, and No is the default. On Yes the licence
        // file is deleted, the caller's cleanup runs, a confirmation is shown and the application
        // shuts down without the exit prompt.
        var result = MessageBox.Show(Resources.FrageLizenzZuruecksetzen, Resources.LizenzZuruecksetzen, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
        if (result == MessageBoxResult.Yes)
        {
            interactorAppIndepend.DeleteTheLicenseFile();
            onLicenseFileDeleted?.Invoke();
            MessageBox.Show(Resources.LizenzZurueckgesetzt, Resources.LizenzZuruecksetzen, MessageBoxButton.OK, MessageBoxImage.Information);
            ForceClosing = true;
            Shutdown();
        }
    }
    private static void CheckTheLicenseFile(IInteractorUi interactorUi, AppUserSettings appUserSettingsOfFile, LicenseProvider.ETypeOfLicenseCheckContext typeOfLicenseCheckContext, string infoOrEncryptString)
    {
        // The checked settings' software usage, null for the demo, is published when the check ends.
        SoftwareNutzung checkedSoftwareNutzung = null;
        try
        {
            // A missing settings object or an UndefError context gives the demo version but keeps
            // the licence file, and the context is logged.
            if (appUserSettingsOfFile == null ||
                 typeOfLicenseCheckContext == LicenseProvider.ETypeOfLicenseCheckContext.UndefError)
            {
                interactorAppIndepend.SetAsDemoversion();
                interactorUi?.UpdateSoftwareVersionInfoForDemoversion();
                loggingService?.InfoFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: Lizenz-Überprüfung={typeOfLicenseCheckContext}");
                return;
            }

            // Any result other than true leads to the demo version and deletes the licence file;
            // only a passing comparison reaches SetAsFullVersion.
            var isOk = interactorAppIndepend.CheckAgainstPropertiesSettings(infoOrEncryptString, out _);
            if (isOk != true)
            {
                interactorAppIndepend.SetAsDemoversion();
                interactorAppIndepend.DeleteTheLicenseFile();
                interactorUi?.UpdateSoftwareVersionInfoForDemoversion();
                return;
            }

            interactorAppIndepend.SetAsFullVersion(appUserSettingsOfFile, out string info_a, out string info_b, out bool allCustomerProductsUseable);
            interactorUi?.UpdateSoftwareVersionInfoForFullVersion(info_a, info_b, allCustomerProductsUseable);
            checkedSoftwareNutzung = appUserSettingsOfFile.SoftwareNutzung;
        }
        catch (Exception e)
        {
            loggingService?.ErrorFormat(typeof(ProgramBase), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
        finally
        {
            // Runs on every path, including the early returns and exceptions. Subscribers receive
            // the checked usage after a full-version check and null otherwise.
            interactorAppIndepend.EventAggregator?.GetEvent<SoftwareUsingEvent>().Publish(new PayloadSoftwareUsing { SwNutzung = checkedSoftwareNutzung });
        }
    }
    private static bool Development_AskForUseTheFullVersion(IInteractorUi ui)
    {
        return false;
    }
}
