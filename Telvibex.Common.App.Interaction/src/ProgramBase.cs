/*
 * Provides static start-up helpers that a derived program class calls to enforce a single
 * instance, test the server connection and licence file, and wire UI, licence, update and
 * producer-product events to the shared interactorAppIndepend and interactorUi fields. The derived
 * class must assign those fields before calling the helpers, because several helpers use them
 * without null checks. Many handlers end the process through Shutdown, which releases the instance
 * mutex, moves to the dispatcher thread and disposes the interactor. ForceClosing links these
 * handlers to the window's Closing handler, so an exit started by code skips the confirmation
 * prompt. HandelsprodukteLoadingFinished passes the end of producer-product loading across threads
 * to the publication of the licence result.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Telvibex.Common.App.DataExchange;
using Telvibex.Common.App.UI.Views;
using Telvibex.Common.App.Interaction.Provider;
using Telvibex.Common.App.Interfaces;
using Telvibex.Common.App.Settings;
using Telvibex.Common.App.Startup;
using Telvibex.Common.App.UI.ViewModels;
using Telvibex.Common.Wpf;
using Telvibex.Common.Wpf.Applications;
using Telvibex.Common.Wpf.Helper;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.ViewModels;
using Telvibex.ProducerProducts.Wpf.Views;
using Prism.Events;
using Telvibex.Datamodel.CustomerRelation;
using Properties = Telvibex.Common.Language.Properties;

namespace Telvibex.Common.App.Interaction
{
    public abstract class ProgramBase
    {
        #region Member

        protected static IEventAggregator eventAggregator;
        /// <summary>
        /// Holds the named mutex while this process owns the single-instance lock; Shutdown
        /// disposes it and sets it back to null, so a second Shutdown call skips it.
        /// </summary>
        protected static Mutex            instanceMutex;
        /// <summary>
        /// Starts as null; CheckServiceConnectionAndLicenseFile and the main-view handlers use it
        /// without a null check, so it must be assigned before they run.
        /// </summary>
        protected static IInteractorUi    interactorUi = null;
        protected static InteractorAppIndepend interactorAppIndepend;
        protected static ILoggingService  loggingService;
        /// <summary>
        /// When true, the Closing handler closes owned windows without asking; handlers set it just
        /// before Close or Shutdown, and a Yes to the closing prompt also sets it.
        /// </summary>
        public static    bool             ForceClosing { get; set; }

        /// <summary>
        /// The flag is stored as a boxed bool in an object and guarded by a separate lock
        /// object; readers must cast it back with (bool).
        /// </summary>
        private static readonly object handelsprodukteLoadingFinishedLock = new object();
        private static object handelsprodukteLoadingFinished = false;
        public static object HandelsprodukteLoadingFinished
        {
            get { lock (handelsprodukteLoadingFinishedLock) return handelsprodukteLoadingFinished; }
            set { lock (handelsprodukteLoadingFinishedLock) handelsprodukteLoadingFinished = value; }
        }

        #endregion Member


        #region Internal

        /// <summary>
        /// Reads any saved proxy settings, tests the service with them and reports the result to
        /// the UI. On failure the callback receives the same settings, so a connection dialog can
        /// start from them. The licence pre-check runs whether or not the connection succeeded, and
        /// only after the callback has returned.
        /// </summary>
        protected static void CheckServiceConnectionAndLicenseFile(Telvibex.Common.App.Interaction.Provider.LicenseProvider licenseProvider, Action<ProxySettings> onConnectionNotAvailable)
        {
            var savedProxySettings = interactorAppIndepend.GetSavedProxySettingsIfExists();
            interactorAppIndepend.CheckServiceConnection(savedProxySettings, out bool isServiceConnectionOk);
            interactorUi.UpdateServiceConnection(isServiceConnectionOk);

            // Show connection-window ...
            if (!isServiceConnectionOk)
            {
                onConnectionNotAvailable?.Invoke(savedProxySettings);
            }

            licenseProvider.LicenseFilePreCheck();
        }

        /// <summary>
        /// Creates the named mutex with initial ownership; isNew is true only when no other process
        /// already holds that name. In that case the mutex is returned and must be kept alive.
        /// Otherwise the callback runs and null is returned. Any exception from the constructor is
        /// handled the same way as a running instance.
        /// </summary>
        protected static Mutex CheckIfAnotherInstanceIsRunning(string appGuid, Action onActionAlreadyRunning)
        {
            try
            {
                Mutex mtx = new Mutex(true, appGuid, out bool isNew);
                if (isNew)
                {
                    return mtx;
                }

                onActionAlreadyRunning?.Invoke();

                return null;
            }
            catch
            {
                onActionAlreadyRunning?.Invoke();

                return null;
            }
        }

        /// <summary>
        /// Returns true when start-up must stop. The warning box is shown, then Shutdown runs. On
        /// false, the returned mutex stays in instanceMutex, where Shutdown later disposes it.
        /// </summary>
        protected static bool IfAnotherInstanceIsRunning(string uniqueMutexName, string softwareName)
        {
            instanceMutex = CheckIfAnotherInstanceIsRunning(uniqueMutexName, () => MessageBox.Show(Properties.Resources.ProgrammWurdeBereitsGestartet, softwareName, MessageBoxButton.OK, MessageBoxImage.Warning));
            if (instanceMutex == null)
            {
                Shutdown();

                return true;
            }

            return false;
        }

        protected static void InitializationOfProducerProductHandling(string language)
        {
            // The view model is registered with PrismServiceManager before InitAsync starts, so it
            // is in the container while loading runs.
            var viewModel = new HpMainViewModel(language);

            PrismServiceManager.Instance.RegisterInstance<HpMainViewModel>(viewModel);

            // The completion callback sets the flag that
            // PublishLicenseChecked_AfterHandelsprodukteLoaded waits for; until it runs, the
            // licence result is not published.
            HpMainView.InitAsync(loggingService, language, () =>
                 {
                     HandelsprodukteLoadingFinished = true;
                 });

            RegisterForHandelsProdukteUiActions(viewModel);
        }

        /// <summary>
        /// Any answer other than No starts the download with byApplicationStart true.
        /// onDownloadNotStarted runs on No, or when DownloadTheSoftwareUpdate returns false. For
        /// example, a Yes whose download cannot start still calls onDownloadNotStarted.
        /// </summary>
        protected static void StartDownloadIfNecessary(string softwareName, InteractorAppIndepend.EReturn softwareUpdateAvailability, SplashScreen splashScreen, Action onDownloadNotStarted)
        {
            //  Direkt runter laden ...
            var decision = interactorAppIndepend.DecisionForDownload(softwareName, softwareUpdateAvailability);
            // Shows the splash screen again with autoClose true while the decision is processed.
            splashScreen.Show(true);
            if (decision == MessageBoxResult.No)
            {
                onDownloadNotStarted();
            }
            else
            {
                if (!interactorAppIndepend.DownloadTheSoftwareUpdate(softwareUpdateAvailability, byApplicationStart: true))
                {
                    onDownloadNotStarted();
                } 
            }
        }

        /// <summary>
        /// The method is async void, so its caller cannot await it or catch its errors; every
        /// exception is therefore caught and logged here.
        /// </summary>
        protected static async void PublishLicenseChecked_AfterHandelsprodukteLoaded()
        {
            try
            {
                // Polls the flag every 500 ms on a thread-pool thread, so the caller's thread is
                // not blocked while loading runs. If the flag is never set, the loop never ends
                // and the result is never published.
                await Task.Run(() =>
                    {
                        while (!(bool)HandelsprodukteLoadingFinished)
                        {
                            Task.Delay(500).Wait();
                        }
                    });


                // Runs after the await, on the captured context, once loading has finished.
                interactorAppIndepend.PublishLicenseCheckedResult();
            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }

        #endregion Internal


        #region ...Registrations

        /// <summary>
        /// Connects the main view's menu events to dialogs, browser pages, update checks, licence
        /// reset and connection settings. softwareName and language are captured when the handlers
        /// are registered.
        /// </summary>
        protected static void RegisterForAppIndependMainViewActions(Telvibex.Common.App.UI.Views.MainViewBase mainView, Window appMainWindow, string softwareName, string language, Action<string> onLanguageChanged)
        {
            mainView.OnPlanToChangeTheLanguage += () =>
                {
                    // Only a true dialog result applies the language. The caller and
                    // MainWindowBase are notified first. The interactorUi handler runs last
                    // because, when registered through RegisterForBaseMainWindowUiActions, it
                    // changes the cultures, closes the window and shuts down.
                    if (AppStartUp.ShowLanguageWindow(language, false, out SelectLanguageViewModel selectLanguageViewModel, appMainWindow, true, softwareName) == true)
                        {
                            onLanguageChanged?.Invoke(selectLanguageViewModel.Language);

                            MainWindowBase.NoteAboutChangedTheLanguage(selectLanguageViewModel.Language);

                            interactorUi.OnLanguageChanged?.Invoke(selectLanguageViewModel.Language);
                        }
                };

            mainView.OnPlanToActivateLicense += () => MainWindowBase.ShowLicenseInputWindow(softwareName, interactorUi);

            mainView.OnStartTheBrowserDocuHomePage += () => 
                { 
                    // The trailing slash is trimmed because a root ending in a slash would
                    // otherwise produce a double slash before the path. A null or blank root opens
                    // nothing.
                    var rootUrl  = WebServiceLocator.GetHomepageRootUrl()?.TrimEnd('/');

                    if (!string.IsNullOrWhiteSpace(rootUrl))
                    {
                        Internet.OpenBrowser($"{rootUrl}/Home/LeistungenDoku", out _);
                    }
                };

            mainView.OnStartTheBrowserRegistrationHomePage += () =>
            {
                var rootUrl = WebServiceLocator.GetHomepageRootUrl()?.TrimEnd('/');

                if (!string.IsNullOrWhiteSpace(rootUrl))
                {
                    Internet.OpenBrowser($"{rootUrl}/Customer/Registration", out _);
                }
            };

            mainView.OnStartTheBrowserRootHomePage += () =>
            {
                var rootUrl = WebServiceLocator.GetHomepageRootUrl()?.TrimEnd('/');

                if (!string.IsNullOrWhiteSpace(rootUrl))
                {
                    Internet.OpenBrowser(rootUrl ?? "", out _);
                }

            };

            mainView.OnCheckForUpdate += () =>
            {
                // WebServiceNotAvailable shows a message and stops. NoUpdateAvailable shows its
                // message and then still goes on to DecisionForDownload with that value.
                var updateAvailability = interactorAppIndepend.CheckSoftwareUpdateAvailability();
                if (updateAvailability == InteractorAppIndepend.EReturn.WebServiceNotAvailable)
                {
                    MessageBox.Show(Properties.Resources.KeineVerbindungZumServer, Properties.Resources.Software_Update, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (updateAvailability == InteractorAppIndepend.EReturn.NoUpdateAvailable)
                {
                    MessageBox.Show(Properties.Resources.AktuelleSoftwareVersion, Properties.Resources.Software_Update, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                
                var decision = interactorAppIndepend.DecisionForDownload(softwareName, updateAvailability);
                // Only Yes starts a download. byApplicationStart false tells the
                // OnDownloadFinished handler that a user started it, not start-up.
                if (decision == MessageBoxResult.Yes)
                {
                    interactorAppIndepend.DownloadTheSoftwareUpdate(updateAvailability, byApplicationStart: false);
                }
            };

            // The cleanup runs only after the user confirms and the licence file is deleted. It
            // clears the producer-product note flag and the stored AppUserSettings, then saves.
            mainView.OnPlanToResetLicense += () => AskAndResetTheLicense(() =>
                    {
                        UserSettingsProvider.SetValue<bool>("Hinweis.Handelsprodukte.WurdeGezeigt", false);
                        UserSettingsProvider.SetValue<string>("AppUserSettings", null);

                        UserSettingsProvider.Save();
                    });

            mainView.OnPlanToChangeTheServerConnection += () =>
                {
                    var savedProxySettings = interactorAppIndepend.GetSavedProxySettingsIfExists();
                    interactorUi.ShowConnectionWindow(savedProxySettings);
                };
        }

        /// <summary>
        /// All subscriptions sit in one try block, so an exception while subscribing is logged and
        /// the remaining handlers are left unsubscribed.
        /// </summary>
        protected static void RegisterForBaseMainWindowUiActions(IInteractorUi ui, Action<string> onLanguageChanged, Action<string> onActivationOk)
        {
            try
            {
                ui.OnNextWithoutInternetConnection += () =>
                {
                    return;
                };

                // Cultures change before the caller is told. ForceClosing is set before Close so
                // the Closing handler does not ask for confirmation, and Shutdown then ends the
                // process.
                ui.OnLanguageChanged += (language) =>
                {
                    AppStartUp.ChangeCurrentCultures(language);

                    onLanguageChanged?.Invoke(language);

                    ForceClosing = true;
                    ui.Close();
                    Shutdown();
                };

                // The return value is null when the connection works, or a message text when it
                // fails; null means success.
                ui.OnServiceConnectionTest += (proxySettings) =>
                {
                    interactorAppIndepend.CheckServiceConnection(proxySettings, out bool isOk);

                    return isOk ? null : Properties.Resources.VerbindungKonnteNichtHergestelltWerden;
                };

                ui.OnServiceConnectionAccept += (proxySettings) => 
                {
                    interactorAppIndepend.ServiceConnectionAccept(proxySettings);
                };

                ui.OnActivateLicense += (activation, sourceLicenseFile) =>
                {
                    // Whether errorMessage is blank decides which box is shown; the error text
                    // itself is not shown. onActivationOk is passed on to the interactor.
                    interactorAppIndepend.ActivateLicense(activation, sourceLicenseFile, out string errorMessage, onActivationOk);

                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        MessageBox.Show(Properties.Resources.Die_Lizenz_konnte_nicht_aktiviert_werden, Properties.Resources.LizenzAktivieren, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.Die_Lizenz_wurde_erfolgreich_aktiviert, Properties.Resources.LizenzAktivieren, MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    // The process ends after both a successful and a failed activation.
                    ForceClosing = true;
                    Shutdown();
                };

                ui.OnIsLicenseActivated += () =>
                {
                    return interactorAppIndepend.IsLicenseFileExists();
                };

                // Performs the same cleanup as the main view's reset: it clears the note flag and
                // the stored AppUserSettings and saves them.
                ui.OnResetLicense += () => AskAndResetTheLicense(() =>
                {
                    UserSettingsProvider.SetValue<bool>("Hinweis.Handelsprodukte.WurdeGezeigt", false);
                    UserSettingsProvider.SetValue<string>("AppUserSettings", null);

                    UserSettingsProvider.Save();
                });
            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }

        /// <summary>
        /// The prompt's default button is No. Only Yes deletes the licence file, runs the cleanup
        /// callback and force-closes the process; No changes nothing.
        /// </summary>
        private static void AskAndResetTheLicense(Action onLicenseFileDeleted)
        {
            var decision = MessageBox.Show(Properties.Resources.FrageLizenzZuruecksetzen, Properties.Resources.LizenzZuruecksetzen, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (decision == MessageBoxResult.Yes)
            {
                interactorAppIndepend.DeleteTheLicenseFile();
                onLicenseFileDeleted?.Invoke();

                MessageBox.Show(Properties.Resources.LizenzZurueckgesetzt, Properties.Resources.LizenzZuruecksetzen, MessageBoxButton.OK, MessageBoxImage.Information);

                ForceClosing = true;
                Shutdown();
            }
        }

        protected static void RegisterForCloseAndClosing(Window ui)
        {
            try
            {
                // Without ForceClosing the user is asked. No cancels the close, and Yes sets
                // ForceClosing so that a later Closing event does not ask again. With ForceClosing
                // set, owned windows are closed along with this one.
                ui.Closing += (sender, args) =>
                {
                    BusyIndicator.CloseEarly();

                    if (!ForceClosing)
                    {
                        var result = MessageBox.Show(Properties.Resources.ProgrammWirdBeendet, Properties.Resources.ProgrammBeenden, MessageBoxButton.YesNo,
                            MessageBoxImage.Question, MessageBoxResult.No);

                        args.Cancel = result == MessageBoxResult.No;

                        ForceClosing = result == MessageBoxResult.Yes;
                    }
                    else
                    {
                        WindowsHelper.CloseOwnedWindows(ui);
                    }
                };

                // After the window is closed, the interactor is disposed and the application is
                // shut down.
                ui.Closed += (sender, eventArgs) =>
                {
                    interactorAppIndepend?.Dispose();

                    Shutdown();
                };
            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }

        protected static void RegisterForLicenseProviderActions(IInteractorUi ui, LicenseProvider licenseProvider, string softwareName)
        {
            try
            {
                // Every licence check that the provider raises is sent to CheckTheLicenseFile with
                // the ui passed in here, which may be null.
                licenseProvider.OnCheckTheLicense += (appUserSettingsOfFile, typeOfLicenseCheckContext, infoOrEncryptString) =>
                {
                    CheckTheLicenseFile(ui, appUserSettingsOfFile, typeOfLicenseCheckContext, infoOrEncryptString);
                };

            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }

        protected static void RegisterForUpdatesProviderActions(UpdatesProvider updatesProvider, Action<bool> onContinueAfterDownloadFinished)
        {
            try
            {
                updatesProvider.OnStartDownload += () =>
                {
                };

                // Download progress is passed on unchanged to the interactor for display.
                updatesProvider.OnDownloadProgress += (prozent) =>
                {
                    interactorAppIndepend.DownloadProgress(prozent);
                };

                // A download the user aborts continues in the same way as a failed one;
                // byApplicationStart lets the caller tell start-up from a manual check.
                updatesProvider.OnDownloadAbortedByUser += (byApplicationStart) =>
                {
                    onContinueAfterDownloadFinished?.Invoke(byApplicationStart);
                };

                updatesProvider.OnDownloadFinished += (targetFilePath, byApplicationStart,downloadWasOk) =>
                {
                    // A failed download shows an error and then continues without installing
                    // anything.
                    if (!downloadWasOk)
                    {
                        MessageBox.Show(Properties.Resources.FehlerDownload, Properties.Resources.Software_Update, MessageBoxButton.OK, MessageBoxImage.Error);

                        onContinueAfterDownloadFinished?.Invoke(byApplicationStart);
                        return;
                    }

                    // ExtractAndInstall receives a confirmation callback. That callback asks with
                    // Yes as the default, and on No it tells the user where the ZIP file is. The
                    // callback's answer is returned to the interactor.
                    var installRes = interactorAppIndepend.ExtractAndInstall(targetFilePath, () =>
                            {
                            var dialogResultOfInstall = MessageBox.Show(string.Format(Properties.Resources.Download_erfolgreich__Wollen_Sie_das_Software_Update_nun_installieren_, Path.GetFileName(targetFilePath)), Properties.Resources.Software_Update, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                            if (dialogResultOfInstall == MessageBoxResult.No)
                                {
                                    MessageBox.Show(string.Format(Properties.Resources.Sie_finden_die_ZIP_Datei, Path.GetFileName(targetFilePath)), Properties.Resources.Software_Update, MessageBoxButton.OK, MessageBoxImage.Information);
                                }

                                return dialogResultOfInstall;
                            });

                    // Any result other than NoInstall force-closes the process; only NoInstall
                    // continues through onContinueAfterDownloadFinished.
                    if (installRes != InteractorAppIndepend.EReturn.NoInstall)
                    {
                        ForceClosing = true;
                        Shutdown();
                        return;
                    }

                    onContinueAfterDownloadFinished?.Invoke(byApplicationStart);
                };
            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }

        protected static void RegisterForHandelsProdukteUiActions(IHerstellerProdukteViewModel viewModel)
        {
            try
            {
                viewModel.OnTheNoteWasShown += () =>
                {
                    // Reads the same user-settings key that the licence reset clears, so after a
                    // reset the note counts as not shown again.
                    return (bool)UserSettingsProvider.GetValue<bool>("Hinweis.Handelsprodukte.WurdeGezeigt");
                };

                viewModel.OnSetTheNoteWasShown += (wasShown) =>
                {
                    UserSettingsProvider.SetValue<bool>("Hinweis.Handelsprodukte.WurdeGezeigt", wasShown);
                    UserSettingsProvider.Save();
                };
            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }

        /// <summary>
        /// The interactorUi parameter hides the static field. It is null-checked, so the check also
        /// works when no UI is available. Missing settings or UndefError switch to the demo edition
        /// and log the context. Otherwise infoOrEncryptString is verified against the settings. Any
        /// result other than true, including null, switches to demo, deletes the licence file and
        /// returns. Only a passed check calls SetAsFullVersion and shows the licensee and usage
        /// details.
        /// </summary>
        private static void CheckTheLicenseFile(IInteractorUi interactorUi, AppUserSettings appUserSettingsOfFile, LicenseProvider.ETypeOfLicenseCheckContext typeOfLicenseCheckContext, string infoOrEncryptString)
        {
            try
            {
                if (appUserSettingsOfFile == null || typeOfLicenseCheckContext == LicenseProvider.ETypeOfLicenseCheckContext.UndefError)
                {
                    interactorAppIndepend.SetAsDemoversion();

                    // ReSharper disable once InvertIf
                    if (interactorUi != null)
                    {
                        interactorUi.UpdateSoftwareVersionInfoForDemoversion();
                    }

                    loggingService?.InfoFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: Lizenz-Überprüfung={typeOfLicenseCheckContext}");
                }
                else
                {
                    var check = interactorAppIndepend.CheckAgainstPropertiesSettings(infoOrEncryptString, out _);
                    if (check != true)
                    {
                        interactorAppIndepend.SetAsDemoversion();
                        interactorAppIndepend.DeleteTheLicenseFile();

                        // ReSharper disable once InvertIf
                        if (interactorUi != null)
                        {
                            interactorUi.UpdateSoftwareVersionInfoForDemoversion();
                        }

                        return;
                    }

                    interactorAppIndepend.SetAsFullVersion(appUserSettingsOfFile, out string lizenzNehmer, out string nutzungsZeitraum, out bool unbegrenzteNutzung, out bool plusNutzung);
                    if (interactorUi != null)
                    {
                        interactorUi.UpdateSoftwareVersionInfoForFullVersion(lizenzNehmer, nutzungsZeitraum, unbegrenzteNutzung, plusNutzung);
                    }
                }
            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }
        private static bool Development_AskForUseTheFullVersion(IInteractorUi ui)
        {
            return false;
        }

        #endregion ...Registrations

        #region Shutdown, Termeinate, ...

        /// <summary>
        /// Disposes the mutex on the calling thread first. If the call did not come from the
        /// dispatcher thread, the method runs itself again on that thread; the second pass finds
        /// instanceMutex null and goes straight to disposal and Application.Shutdown. When there is
        /// no Application.Current, only the disposals happen. Errors are logged and not rethrown.
        /// </summary>
        protected static void Shutdown()
        {
            try
            {
                if (instanceMutex != null)
                {
                    instanceMutex?.Dispose();
                    instanceMutex = null;
                }

                var dispatcher = Application.Current?.Dispatcher;
                if (dispatcher != null && !dispatcher.CheckAccess())
                {
                    // The dispatcher thread is different from your current thread. 
                    // Therefore you need to invoke this method in the context of the dispatcher thread.

                    dispatcher.Invoke(DispatcherPriority.Normal, new Action(Shutdown));
                    return;
                }

                interactorAppIndepend?.Dispose();

                Application.Current?.Shutdown();
            }
            catch (Exception ex)
            {
                loggingService?.ErrorFormat(typeof(ProgramBase), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
            }
        }
        #endregion Shutdown, Termeinate, ...
    }
}
