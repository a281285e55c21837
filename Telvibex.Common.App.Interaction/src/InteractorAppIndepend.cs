/*
 * Connects one application to licensing, a REST service for connectivity, updates and log upload,
 * and an updates provider for download and installation. The constructor creates the REST provider
 * with the proxy settings saved under the software name. Start must then create the license
 * provider that the license methods use, and it also starts the connection watcher. An update runs
 * as CheckSoftwareUpdateAvailability, DecisionForDownload, DownloadTheSoftwareUpdate and
 * ExtractAndInstall: the check leaves its update info in the updates provider, and the next two
 * steps go on only for UpdateAvailable. TryToTransferTheLogLines disposes the REST provider, so it
 * is meant to be the final service call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvibex.Common.App.DataExchange;
using Telvibex.Common.App.Interaction.Provider;
using Telvibex.Common.App.Settings;
using Telvibex.Common.App.Startup;
using Telvibex.Common.Language.Properties;
using Telvibex.LoggingService;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.Web.RestFulServices.Provider;
using Prism.Events;
using System.Reflection;
using System.Windows;
using Telvibex.Datamodel.CustomerRelation;
using Telvibex.Web.RestFulServices;

namespace Telvibex.Common.App.Interaction
{
    public class InteractorAppIndepend : IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private Version _assemblyVersion;
        /// <summary>
        /// Null until Start runs; the license methods dereference it without a check.
        /// </summary>
        private LicenseProvider _licenseProvider;
        private ILoggingService _loggingService;
        /// <summary>
        /// Null when the constructor failed and after TryToTransferTheLogLines.
        /// </summary>
        private RestFulServiceProvider _restFulServiceProvider;
        private ServiceConnectionWatchProvider _serviceConnectionWatchProvider;
        /// <summary>
        /// Key for the saved proxy settings and the name sent in update and log requests.
        /// </summary>
        private string _softwareName;
        private SoftwareVersionProviderBase _softwareVersionProvider;
        /// <summary>
        /// Carries the update info from CheckSoftwareUpdateAvailability to DecisionForDownload and
        /// performs download, extraction and setup start.
        /// </summary>
        private UpdatesProvider _updatesProvider;

        /// <summary>
        /// Exceptions are logged and swallowed, so the instance may be left with a null REST
        /// provider; the logging service is resolved first so later failures can still be logged.
        /// </summary>
        public InteractorAppIndepend(string softwareName, Version version, 
            string servicePassword,
            string restFulBaseUrl,
            ServiceConnectionWatchProvider serviceConnectionWatchProvider,
            SoftwareVersionProviderBase demoVersionProvider,
            UpdatesProvider updatesProvider
            )
        {
            try
            {
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
                _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();

                _softwareName = softwareName;
                _assemblyVersion = version;
                _serviceConnectionWatchProvider = serviceConnectionWatchProvider;
                _softwareVersionProvider = demoVersionProvider;
                _updatesProvider = updatesProvider;

                // Reads the saved proxy so the REST provider below starts with it.
                WebProxyManager.Instance.ReadManualSettingsAndCreateProxyServerUri(softwareName, out ProxySettings savedProxySettings);

                _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + restFulBaseUrl);
                // && binds tighter than ||, so the box appears when the URL is blank, or when its
                // lowercase form contains neither "localhost" nor "telvibex.eu". The provider is
                // created anyway once the box is closed.
                if (string.IsNullOrWhiteSpace(restFulBaseUrl) ||
                    !restFulBaseUrl.ToLower().Contains("localhost") &&
                    !restFulBaseUrl.ToLower().Contains("telvibex.eu"))
                {
                    System.Windows.MessageBox.Show("Check the RESTFul service URL", GetType().ToString(),
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

                _restFulServiceProvider = new RestFulServiceProvider(restFulBaseUrl, servicePassword, savedProxySettings);
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// Codes returned by the start, update and install methods; ErrorUndef (-1) stands for a
        /// caught exception, a missing REST provider or a failed extraction.
        /// </summary>
        public enum EReturn
        {
            Download = 10,
            UpdateAvailable = 35,
            WebServiceNotAvailable = 20,
            NoUpdateAvailable = 30,
            Install = 40,
            NoInstall = 50,
            NoZipFile = 60,
            Ok = 100,
            ErrorUndef = -1
        }

        public ILoggingService LoggingService => _loggingService;

        public IEventAggregator EventAggregator => _eventAggregator;

        /// <returns>true, if no error was been found</returns>
        public bool ActivateLicense(LicenseActivation activationData, string sourceLicenseFile, out string failedInfo, Action<string> onActivationOk)
        {
            failedInfo = null;

            try
            {
                bool isOk = ActivateLicense(activationData, sourceLicenseFile, out failedInfo, out string encryptedDataLicFile);
                if (isOk)
                {
                    string hardwareInfoInLicenseFile = _licenseProvider.CreateHardwareInfoString();
                    UserSettingsProvider.SetValue<string>("HardwareInfo", hardwareInfoInLicenseFile);
                    UserSettingsProvider.Save();

                    onActivationOk?.Invoke(encryptedDataLicFile);
                    return true;
                }
                return false;

            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Sends a log excerpt tagged with software name and customer number, then disposes the
        /// REST provider and sets it to null. Later update checks then return ErrorUndef, downloads
        /// return false and ServiceConnectionAccept throws.
        /// </summary>
        public void TryToTransferTheLogLines()
        {
            try
            {
                if (_restFulServiceProvider == null)
                {
                    return;
                }

                AppUserSettings appSettings = UserSettingsProvider.GetAppUserSettings();

                List<string> list;

                var availableLines = Logging.ContainsErrors(out var source);
                if (availableLines == false)
                {
                    list = Logging.GetFirstAndLastLines(50, 50, source);
                }
                else
                {
                    list = source.ToList();
                    var limit = 5000; // Limit of 5000 lines for maximum
                    if (list.Count > limit)
                    {
                        list = list.Take(limit).ToList();
                    }
                }

                var assemblyName = Assembly.GetEntryAssembly()?.GetName();
                // Inserted at index 0 after the cut, so an error upload can reach 5001 lines.
                list?.Insert(0, $"[{DateTime.Now}] {assemblyName?.Name}: Version={assemblyName?.Version}");

                // Ends in a bare ";" when the settings carry no customer number.
                string customerInfo = $"{_softwareName};{appSettings?.SoftwareNutzung?.Registrierung?.Kunde?.KundenNummer}";

                _restFulServiceProvider?.TransferLogLines(list, customerInfo);

                _restFulServiceProvider?.Dispose();
                _restFulServiceProvider = null;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// Forwards the encrypted file string to the license provider and returns its three-state
        /// result unchanged; exceptions are not caught.
        /// </summary>
        public virtual bool? CheckAgainstPropertiesSettings(string encryptStringOfFile, out string failedInfo)
        {
            failedInfo = null;
            bool? validate = _licenseProvider.CheckAgainstTheStreamData(encryptStringOfFile, out failedInfo);

            return validate;
        }

        /// <summary>
        /// available starts false and stays false on any exception. The proxy is applied first. The
        /// request then carries the token decrypted from the stored AppUserSettings and the current
        /// and stored hardware strings joined by ";", e.g. "A;B".
        /// </summary>
        public void CheckServiceConnection(ProxySettings proxySettings, out bool available)
        {
            available = false;
            try
            {

                string encAppSettings = UserSettingsProvider.GetValue("AppUserSettings");
                string hardwareInfoString = _licenseProvider.CreateHardwareInfoString();
                string hardwareInfoFromSettings = UserSettingsProvider.GetValue("HardwareInfo");

                _restFulServiceProvider.UpdateProxySettings(proxySettings);

                string serviceToken = _licenseProvider.DecryptAppSettings(encAppSettings, out string self);
                available = _restFulServiceProvider.ServiceIsAvailable(serviceToken,
                    $"{hardwareInfoString};{hardwareInfoFromSettings}");
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// <para>Only if this method returns EReturn.UpdateAvailable you may proceed with the method "DecisionForDownload".</para>
        /// </summary>
        public EReturn CheckSoftwareUpdateAvailability()
        {
            try
            {
                // Re-read on each call, so settings changed through ServiceConnectionAccept are
                // picked up.
                WebProxyManager.Instance.ReadManualSettingsAndCreateProxyServerUri(_softwareName, out ProxySettings proxySettings);
                if (_restFulServiceProvider == null)
                {
                    _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": _restFulServiceProvider is null");
                    return EReturn.ErrorUndef;
                }

                // sets the WebProxy from the restful service
                _restFulServiceProvider.UpdateProxySettings(proxySettings);

                if (!_restFulServiceProvider.ServiceIsAvailable(null, null)) // "anybody" can check the service
                {
                    return EReturn.WebServiceNotAvailable;
                }

                // The updates provider receives the found info, or null when there is none, so
                // DecisionForDownload never sees an earlier result.
                if (!_restFulServiceProvider.UpdateAvailable(_softwareName, _assemblyVersion.ToString(), out UpdateInfo updateInfo))
                {
                    _updatesProvider.SetUpdateInfo(null);
                    return EReturn.NoUpdateAvailable;
                }

                _updatesProvider.SetUpdateInfo(updateInfo);
                return EReturn.UpdateAvailable;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return EReturn.ErrorUndef;
            }
        }

        /// <summary>
        /// Returns No without a dialog unless the check gave UpdateAvailable. Otherwise it asks
        /// Yes/No, with Yes preselected, showing the stored release version and the release date
        /// formatted by the FreigabeDatum resource. Missing info renders as empty text instead of
        /// throwing.
        /// </summary>
        public MessageBoxResult DecisionForDownload(string softwareName, EReturn softwareUpdateAvailability)
        {
            if (softwareUpdateAvailability != EReturn.UpdateAvailable)
            {
                return MessageBoxResult.No;
            }

            UpdateInfo info = _updatesProvider.GetUpdateInfo();

            return MessageBox.Show($"{Resources.Es_ist_ein_Software_Update_verfügbar}" + "\n\n" +
                                  $"{Resources.VersionVerfuegbar} {info?.ReleaseVersion}" + " " +
                                  $"{string.Format(Resources.FreigabeDatum, info?.ReleaseDate)}",
                Resources.Software_Update, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
        }

        public void DeleteTheLicenseFile()
        {
            _licenseProvider.DeleteTheLicenseFile();
        }

        /// <summary>
        /// Disposes the connection watcher and updates provider, and sets
        /// "Hinweis.Handelsprodukte.WurdeGezeigt" to false and saves it when the version provider
        /// reports a demo version. The REST provider is left to TryToTransferTheLogLines.
        /// </summary>
        public void Dispose()
        {
            _serviceConnectionWatchProvider?.Dispose();

            if (_softwareVersionProvider != null && _softwareVersionProvider.IsDemoVersion)
            {
                UserSettingsProvider.SetValue<bool>("Hinweis.Handelsprodukte.WurdeGezeigt", false);
                UserSettingsProvider.Save();
            }
            _updatesProvider?.Dispose();
        }

        public void DownloadProgress(double prozent)
        {
            _updatesProvider.UpdateDownloadProgress(prozent);
        }

        /// <summary>
        /// Returns false unless availability is UpdateAvailable, the service answers and the update
        /// URL is not blank. The saved proxy is applied to the REST provider before these requests.
        /// true means the download window is open and the zip download was handed to the updates
        /// provider; exceptions are logged and give false.
        /// </summary>
        public bool DownloadTheSoftwareUpdate(EReturn softwareUpdateAvailability, bool byApplicationStart)
        {
            try
            {
                if (softwareUpdateAvailability != EReturn.UpdateAvailable)
                {
                    return false;
                }

                WebProxyManager.Instance.ReadManualSettingsAndCreateProxyServerUri(_softwareName, out var proxySettings);

                _restFulServiceProvider.UpdateProxySettings(proxySettings);

                if (!_restFulServiceProvider.ServiceIsAvailable(null, null))
                {
                    _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": ServiceIsAvailable returned FALSE");
                    return false;
                }

                string updateUrl = _restFulServiceProvider.GetUpdateUrl(_softwareName);
                if (string.IsNullOrWhiteSpace(updateUrl))
                {
                    _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": updateUrl is NULL");
                    return false;
                }

                _updatesProvider.ShowDownloadWindow();
                _updatesProvider.DownloadTheSetupZipFile(updateUrl, _softwareName, byApplicationStart);

                return true;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// A blank path gives NoZipFile; a null callback or any answer but Yes gives NoInstall; a
        /// blank setup path from extraction gives ErrorUndef; otherwise the setup is started and
        /// Install is returned. No exception handling here.
        /// </summary>
        public EReturn ExtractAndInstall(string zipFilePath, Func<MessageBoxResult> onInstallUpdate)
        {
            if (!string.IsNullOrWhiteSpace(zipFilePath))
            {
                if (onInstallUpdate?.Invoke() == MessageBoxResult.Yes)
                {
                    string installSetupFile = _updatesProvider.ExtractTheZipFile(zipFilePath);

                    if (string.IsNullOrWhiteSpace(installSetupFile))
                    { return EReturn.ErrorUndef; }

                    _updatesProvider.StartProcessUpdateSetupAsync(installSetupFile);

                    return EReturn.Install;
                }
                return EReturn.NoInstall;
            }
            return EReturn.NoZipFile;
        }

        /// <summary>
        /// Returns the saved proxy settings for this software name without applying them.
        /// </summary>
        public ProxySettings GetSavedProxySettingsIfExists()
        {
            WebProxyManager.Instance.ReadManualSettingsAndCreateProxyServerUri(_softwareName, out var proxySettings);

            return proxySettings;
        }

        /// <summary>
        /// Empty here; a derived class can override it to work with the window.
        /// </summary>
        public virtual void Init(Window ui)
        {

        }

        public bool? IsLicenseFileExists()
        {
            return _licenseProvider.IsLicenseFileExists();
        }

        /// <summary>
        /// FullVersion is the inverse of IsDemoVersion and PlusUsable is taken from the version
        /// provider; both are published with the software name in one LicenseCheckedEvent.
        /// </summary>
        public void PublishLicenseCheckedResult()
        { 
            // Send info about license status
            bool? fullVersion = !_softwareVersionProvider.IsDemoVersion;

            bool? plusUsable = _softwareVersionProvider.PlusUsable;
            _eventAggregator.GetEvent<LicenseCheckedEvent>().Publish(new LicenseCheckedPayload
            {
                FullVersion = fullVersion,
                PlusUsable = plusUsable,
                SoftwareName = _softwareName
            });
        }

        /// <summary>
        /// null deletes the saved proxy entry and clears both providers' proxies; anything else is
        /// saved and applied to both, so later calls that re-read the saved settings agree with the
        /// live providers.
        /// </summary>
        public void ServiceConnectionAccept(ProxySettings proxySettings)
        {
            if (proxySettings == null)
            {
                WebProxyManager.Instance.DeleteProxySettings(_softwareName);
                _restFulServiceProvider.UpdateProxySettings(null);
                _updatesProvider.UpdateProxySettings(null);
            }
            else
            {
                WebProxyManager.Instance.SaveProxySettings(_softwareName, proxySettings);
                _restFulServiceProvider.UpdateProxySettings(proxySettings);
                _updatesProvider.UpdateProxySettings(proxySettings);
            }
        }

        public void SetAsDemoversion()
        {
            _softwareVersionProvider.IsDemoVersion = true;
        }

        /// <summary>
        /// Passes the settings to the version provider, which fills in the license holder, usage
        /// period and the two flags.
        /// </summary>
        public void SetAsFullVersion(AppUserSettings appUserSettings,
            out string lizenzNehmer,
            out string nutzungsZeitraum,
            out bool unlimited,
            out bool plusUseable)
        {
            _softwareVersionProvider.SetUsingDetails(appUserSettings,
                out lizenzNehmer,
                out nutzungsZeitraum,
                out unlimited,
                out plusUseable);
        }

        /// <summary>
        /// Creates the license provider from the stored "HardwareInfo" value, hands it out and then
        /// starts the connection watcher. If creation throws, licenseProvider stays null and
        /// ErrorUndef is returned.
        /// </summary>
        public EReturn Start(out LicenseProvider licenseProvider)
        {
            licenseProvider = null;

            try
            {
                string hardwareInfo4Config = UserSettingsProvider.GetValue("HardwareInfo");
                _licenseProvider = new LicenseProvider(_softwareName, hardwareInfo4Config);
                licenseProvider = _licenseProvider;

                _serviceConnectionWatchProvider.Start();

                return EReturn.Ok;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return EReturn.ErrorUndef;
            }
        }

        /// <summary>
        /// Copies the source license file only when the activation data match it; a mismatch sets a
        /// localized message in failedInfo and returns false without copying.
        /// </summary>
        private bool ActivateLicense(LicenseActivation activationData, string sourceLicenseFile, out string failedInfo, out string encryptedDataLicFile)
        {
            failedInfo = null;
            if (!_licenseProvider.CheckAgainstTheSourceFileData(activationData, sourceLicenseFile, out encryptedDataLicFile))
            {
                failedInfo = Resources.LizAktivierungFehlerUserDaten;
                return false;
            }

            _licenseProvider.CopyIt(sourceLicenseFile);

            return true;
        }
    }
}
