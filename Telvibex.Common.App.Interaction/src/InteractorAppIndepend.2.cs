/*
 * Coordinates licensing, service connectivity, software updates and log upload for one application
 * by routing each step to a license provider, a REST service provider and an updates provider. The
 * constructor builds the REST provider from the base URL, the password and the proxy settings
 * saved under the software name. Start then creates the license provider, which the license
 * methods need, and starts the connection watcher. Updates go through
 * CheckSoftwareUpdateAvailability, DecisionForDownload, DownloadTheSoftwareUpdate and
 * ExtractAndInstall, and the middle two act only on UpdateAvailable. Saved proxy settings are
 * re-read before service calls, and ServiceConnectionAccept saves or deletes them.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows;
using Telvibex.Common.App.Dto;
using Telvibex.Common.App.Interaction.Provider;
using Telvibex.Common.App.Interfaces;
using Telvibex.Common.App.Settings;
using Telvibex.Common.App.Startup;
using Telvibex.Common.Language.Properties;
using Telvibex.Datamodel.CustomerRelation;
using Telvibex.LoggingService;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.Web.RestFulServices.Provider;
using Prism.Events;
using Prism.Ioc;

namespace Telvibex.Common.App.Interaction
{
    public class InteractorAppIndepend: IDisposable
    {
        /// <summary>
        /// Result codes of the start, update and install methods; ErrorUndef (-1) is returned for
        /// caught exceptions, a missing REST provider or a failed extraction.
        /// </summary>
        public enum EReturn
        {
            Ok = 100,
            ErrorUndef = -1,
            Download = 10,
            WebServiceNotAvailable = 20,
            NoUpdateAvailable = 30,
            Install = 40,
            NoInstall = 50,
            NoZipFile = 60,
            UpdateAvailable = 35
        }

        private readonly IEventAggregator _eventAggregator;

        private Version _assemblyVersion;

        /// <summary>
        /// Null until Start runs, and the license methods use it without a null check, so Start has
        /// to come first.
        /// </summary>
        private LicenseProvider _licenseProvider;

        private ILoggingService _loggingService;

        /// <summary>
        /// Set by the constructor, left null when construction failed, and disposed and set to null
        /// by TryToTransferTheLogLines and by Dispose.
        /// </summary>
        private RestFulServiceProvider _restFulServiceProvider;

        private ServiceConnectionWatchProvider _serviceConnectionWatchProvider;

        /// <summary>
        /// Key for the saved proxy settings and the name sent with update, update-URL and
        /// log-upload requests.
        /// </summary>
        private string _softwareName;

        private ISoftwareVersionProviderBase _softwareVersionProvider;

        /// <summary>
        /// Holds the update info between CheckSoftwareUpdateAvailability and DecisionForDownload,
        /// and runs the download window, zip extraction and setup start.
        /// </summary>
        private UpdatesProvider _updatesProvider;

        /// <summary>
        /// Any exception is logged and swallowed, so an instance can exist with
        /// _restFulServiceProvider still null; the logging service is resolved first so that later
        /// failures here can still be logged.
        /// </summary>
        public InteractorAppIndepend(string softwareName, Version version, string servicePassword, string restFulApiServiceBaseUrl, ServiceConnectionWatchProvider serviceConnectionWatchProvider, ISoftwareVersionProviderBase demoVersionProvider, UpdatesProvider updatesProvider)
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
                // Reads the proxy settings saved for this software name, so the REST provider
                // built below starts with the saved proxy.
                WebProxyManager.Instance.ReadManualSettingsAndCreateProxyServerUri(softwareName, out ProxySettings manualProxySettings);
                _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + restFulApiServiceBaseUrl);
                // Warns when the URL is blank or its lowercase form contains neither "localhost"
                // nor "telvibex.eu"; a URL containing "LocalHost" passes because of ToLower. The
                // REST provider is still created after the warning is closed.
                if (string.IsNullOrWhiteSpace(restFulApiServiceBaseUrl) || (!restFulApiServiceBaseUrl.ToLower().Contains("localhost") && !restFulApiServiceBaseUrl.ToLower().Contains("telvibex.eu")))
                {
                    ShowUrlWarning();
                }
                // The warning box is a method of its own: a body naming a WPF type cannot be compiled
                // where WPF is absent (the tests), and the constructor has to run there.
                void ShowUrlWarning() => MessageBox.Show("Check the RESTFul service URL", GetType().ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                _restFulServiceProvider = new RestFulServiceProvider(restFulApiServiceBaseUrl, servicePassword, manualProxySettings);
            }
            catch (Exception exc)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + exc.Message);
            }
        }

        public IEventAggregator EventAggregator => _eventAggregator;

        public ILoggingService LoggingService => _loggingService;

        /// <summary>
        /// Validates and copies the license file through the private overload. On success it stores
        /// the current hardware string as "HardwareInfo", saves the user settings, passes the
        /// encrypted license data to onActivationOk and publishes LicenseActivationEvent.
        /// Exceptions are logged and give false with the exception message in failedInfo.
        /// </summary>
        public bool ActivateLicense(LicenseActivation activationData, string sourceLicenseFile, out string failedInfo, Action<string> onActivationOk)
        {
            failedInfo = null;
            try
            {
                var ret = ActivateLicense(activationData, sourceLicenseFile, out failedInfo, out var encryptedDataLicFile);
                if (ret)
                {
                    string hardwareInfo = _licenseProvider.CreateHardwareInfoString();
                    UserSettingsProvider.SetValue<string>("HardwareInfo", hardwareInfo);
                    UserSettingsProvider.Save();
                    onActivationOk?.Invoke(encryptedDataLicFile);
                    // The payload reads the source license file again and carries its
                    // SoftwareNutzung; a null read result gives a null value rather than a throw.
                    _eventAggregator?.GetEvent<LicenseActivationEvent>().Publish(new PayloadLicensActivation
                        { SwNutzung = _licenseProvider.ReadAndDecryptSettings(sourceLicenseFile, out _, out _)?.SoftwareNutzung });
                }
                return ret;
            }
            catch (Exception exc)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + exc.Message);
                failedInfo = exc.Message;
                return false;
            }
        }

        /// <summary>
        /// Passes the encrypted file string to the license provider and returns its three-state
        /// result unchanged; nothing is caught here.
        /// </summary>
        public virtual bool? CheckAgainstPropertiesSettings(string encryptStringOfFile, out string failedInfo)
        {
            failedInfo = null;
            var result = _licenseProvider.CheckAgainstTheStreamData(encryptStringOfFile, out failedInfo);
            return result;
        }

        /// <summary>
        /// available starts false and stays false on any exception. The proxy is applied before the
        /// request is sent. The request carries the key decrypted from the stored AppUserSettings
        /// and the current hardware string joined with the stored one by ";", e.g. "A;B".
        /// </summary>
        public void CheckServiceConnection(ProxySettings proxySettings, out bool available)
        {
            available = false;
            try
            {
                string encryptedKeyAppUserSettings = UserSettingsProvider.GetValue("AppUserSettings");
                string hardwareInfo = _licenseProvider.CreateHardwareInfoString();
                string hardwareInfoSetings = UserSettingsProvider.GetValue("HardwareInfo");
                _restFulServiceProvider.UpdateProxySettings(proxySettings);
                var keyAppUserSettings = _licenseProvider.DecryptAppSettings(encryptedKeyAppUserSettings, out _);
                available = _restFulServiceProvider.ServiceIsAvailable(keyAppUserSettings, hardwareInfo + ";" + hardwareInfoSetings);
            }
            catch (Exception exc)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + exc.Message);
            }
        }

        /// <summary>
        /// Re-reads the saved proxy on each call, so a change made through ServiceConnectionAccept
        /// takes effect. It then asks for service availability without credentials and asks whether
        /// a release newer than _assemblyVersion exists. The updates provider gets the found info,
        /// or null when there is none, so no earlier entry is left for DecisionForDownload.
        /// </summary>
        public EReturn CheckSoftwareUpdateAvailability()
        {
            try
            {
                WebProxyManager.Instance.ReadManualSettingsAndCreateProxyServerUri(_softwareName, out ProxySettings manualProxySettings);
                if (_restFulServiceProvider == null)
                {
                    _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": _restFulServiceProvider is null");
                    return EReturn.ErrorUndef;
                }
                _restFulServiceProvider.UpdateProxySettings(manualProxySettings);
                if (!_restFulServiceProvider.ServiceIsAvailable(null, null))
                {
                    return EReturn.WebServiceNotAvailable;
                }
                if (!_restFulServiceProvider.UpdateAvailable(_softwareName, _assemblyVersion.ToString(), out var updateInfo))
                {
                    _updatesProvider.SetUpdateInfo(null);
                    return EReturn.NoUpdateAvailable;
                }
                _updatesProvider.SetUpdateInfo(updateInfo);
                return EReturn.UpdateAvailable;
            }
            catch (Exception exc)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + exc.Message);
                return EReturn.ErrorUndef;
            }
        }

        /// <summary>
        /// Returns No without asking unless the check gave UpdateAvailable. Otherwise it shows a
        /// Yes/No box with Yes preselected, listing the stored release version and the release date
        /// formatted through the FreigabeDatum resource. Missing update info shows empty values
        /// instead of throwing.
        /// </summary>
        public MessageBoxResult DecisionForDownload(string softwareName, EReturn softwareUpdateAvailability)
        {
            if (softwareUpdateAvailability != EReturn.UpdateAvailable)
            {
                return MessageBoxResult.No;
            }
            var updateInfo = _updatesProvider.GetUpdateInfo();
            return MessageBox.Show(Resources.Es_ist_ein_Software_Update_verfügbar + "\n\n" + Resources.VersionVerfuegbar + " " + updateInfo?.ReleaseVersion + " " + string.Format(Resources.FreigabeDatum, updateInfo?.ReleaseDate),
                Resources.Software_Update,
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
        }

        public void DeleteTheLicenseFile()
        {
            _licenseProvider.DeleteTheLicenseFile();
        }

        /// <summary>
        /// Disposes the connection watcher, sets "Hinweis.Handelsprodukte.WurdeGezeigt" to false
        /// and saves it when the version provider reports a demo version, then disposes the updates
        /// and REST providers.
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
            _restFulServiceProvider?.Dispose();
            _restFulServiceProvider = null;
        }

        public void DownloadProgress(double prozent)
        {
            _updatesProvider.UpdateDownloadProgress(prozent);
        }

        /// <summary>
        /// Returns false unless availability is UpdateAvailable, the service answers and it yields
        /// a non-blank update URL. The saved proxy is applied to both providers first, so the URL
        /// request and the file download go through the same proxy. true means the download window
        /// was shown and the zip download was handed to the updates provider; any exception is
        /// logged and gives false.
        /// </summary>
        public bool DownloadTheSoftwareUpdate(EReturn softwareUpdateAvailability, bool byApplicationStart)
        {
            try
            {
                if (softwareUpdateAvailability != EReturn.UpdateAvailable)
                {
                    return false;
                }
                WebProxyManager.Instance.ReadManualSettingsAndCreateProxyServerUri(_softwareName, out ProxySettings manualProxySettings);

                _restFulServiceProvider.UpdateProxySettings(manualProxySettings);
                _updatesProvider.UpdateProxySettings(manualProxySettings);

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
            catch (Exception exc)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + exc.Message);
                return false;
            }
        }

        /// <summary>
        /// A blank path gives NoZipFile; a null callback or any answer other than Yes gives
        /// NoInstall; a blank setup path from extraction gives ErrorUndef; otherwise the setup is
        /// started and Install is returned. Exceptions are not caught here.
        /// </summary>
        public EReturn ExtractAndInstall(string zipFilePath, Func<MessageBoxResult> onInstallUpdate)
        {
            if (!string.IsNullOrWhiteSpace(zipFilePath))
            {
                if (onInstallUpdate?.Invoke() == MessageBoxResult.Yes)
                {
                    string setupFilePath = _updatesProvider.ExtractTheZipFile(zipFilePath);

                    if (string.IsNullOrWhiteSpace(setupFilePath))
                    {
                        return EReturn.ErrorUndef;
                    }

                    _updatesProvider.StartProcessUpdateSetupAsync(setupFilePath);

                    return EReturn.Install;
                }
                return EReturn.NoInstall;
            }
            return EReturn.NoZipFile;
        }

        /// <summary>
        /// Reads the proxy settings saved for this software name without applying them to either
        /// provider.
        /// </summary>
        public ProxySettings GetSavedProxySettingsIfExists()
        {
            WebProxyManager.Instance.ReadManualSettingsAndCreateProxyServerUri(_softwareName, out var proxySettings);
            return proxySettings;
        }

        public bool? IsLicenseFileExists()
        {
            return _licenseProvider.IsLicenseFileExists();
        }

        /// <summary>
        /// vollVersion is the inverse of IsDemoVersion. The demo-change callback, when set, runs
        /// before LicenseCheckedEvent is published with the full-version flag,
        /// AllCustomerProductsUseable and the software name.
        /// </summary>
        public void PublishLicenseCheckedResult(out bool vollVersion)
        {
            vollVersion = !_softwareVersionProvider.IsDemoVersion;
            _softwareVersionProvider.OnIsDemoVersionChanged?.Invoke(_softwareVersionProvider.IsDemoVersion);
            _eventAggregator.GetEvent<LicenseCheckedEvent>().Publish(new LicenseCheckedPayload()
                {
                    FullVersion = vollVersion,
                    PlusUsable = _softwareVersionProvider.AllCustomerProductsUseable,
                    SoftwareName = _softwareName
                });
        }

        /// <summary>
        /// Keeps the saved settings and both providers in step: null deletes the saved entry and
        /// clears both proxies, and anything else is saved and applied to both. This throws once
        /// TryToTransferTheLogLines has set the REST provider to null.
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

        public void SetAsFullVersion(AppUserSettings appUserSettings, out string lizenzNehmer, out string nutzungsZeitraum, out bool allCustomerproductsUseable)
        {
            _softwareVersionProvider.SetUsingDetails(appUserSettings, out lizenzNehmer, out nutzungsZeitraum, out allCustomerproductsUseable);
        }

        /// <summary>
        /// Builds the license provider from the stored "HardwareInfo" value and hands it out before
        /// starting the connection watcher. If creating it fails, licenseProvider stays null and
        /// ErrorUndef is returned.
        /// </summary>
        public EReturn Start(out LicenseProvider licenseProvider)
        {
            licenseProvider = null;
            try
            {
                string hardwareInfo = UserSettingsProvider.GetValue("HardwareInfo");
                _licenseProvider = new LicenseProvider(_softwareName, hardwareInfo);
                licenseProvider = _licenseProvider;
                _serviceConnectionWatchProvider.Start();
                return EReturn.Ok;
            }
            catch (Exception exc)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + exc.Message);
                return EReturn.ErrorUndef;
            }
        }

        /// <summary>
        /// Uploads a log excerpt with the software name and customer number, then disposes the REST
        /// provider and sets it to null. After this, update checks return ErrorUndef, downloads
        /// return false and ServiceConnectionAccept throws, so this call belongs at the end.
        /// </summary>
        public void TryToTransferTheLogLines()
        {
            try
            {
                if (_restFulServiceProvider == null)
                {
                    return;
                }

                AppUserSettings appUserSettings = UserSettingsProvider.GetAppUserSettings();

                List<string> logLines;
                if (Logging.ContainsErrors(out var lines) == false)
                {
                    logLines = Logging.GetFirstAndLastLines(50, 50, lines);
                }
                else
                {
                    logLines = lines.ToList();
                    if (logLines.Count > 5000)
                    {
                        logLines =  logLines.Take(5000).ToList();
                    }
                }

                var entryAssemblyName = Assembly.GetEntryAssembly()?.GetName();
                // Prepends a header with the current time and the entry assembly's name and
                // version, so the upload can hold one line more than the 5000 cap.
                logLines?.Insert(0,string.Format("[{0}] {1}: Version={2}", DateTime.Now, entryAssemblyName?.Name, entryAssemblyName?.Version));

                // The part after ";" is empty when the settings hold no customer number.
                string daten = _softwareName + ";" + appUserSettings?.SoftwareNutzung?.Registrierung?.Kunde?.KundenNummer;
                _restFulServiceProvider?.TransferLogLines(logLines, daten);

                _restFulServiceProvider?.Dispose();
                _restFulServiceProvider = null;
            }
            catch (Exception exc)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + exc.Message);
            }
        }

        /// <summary>
        /// Checks the activation data against the source license file and copies the file only when
        /// they match; a mismatch sets failedInfo to a localized message and copies nothing.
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
