/*
 * Process-wide singleton that picks the web service address. It optionally builds an HTTP proxy
 * from the stored proxy settings, then probes the fixed URL list in order, returns the first URL
 * that answers and hands the proxy back to the caller. Proxy settings and their type must be set
 * before the search, because it reads them while it runs.
 */
using Telvibex.LoggingService;
using Telvibex.Common;
using static Telvibex.Constants.Enums;
using Telvibex.PrismServices;
using System;
using System.Net;
using System.Reflection;

namespace Telvibex.Common.Wpf.Applications
{
    /// <summary>
    ///     Services und die darin definierten URLs ordnen diese entsprechend ihrer Zuverlässigkeit und
    ///     verwenden immer den ersten Service, der verfügbar ist.
    /// </summary>
    public class WebServiceLocator
    {
        #region Constructors

        // Singleton der WebServices-URL
        private WebServiceLocator()
        {
            // Runs on the first read of Instance, so the logging service is resolved once at that
            // point and kept for the life of the process.
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        }

        #endregion Constructors

        #region Private constants

        #endregion Private constants

        #region Private fields

        private readonly ILoggingService _loggingService;

        /// <summary>
        /// Null means no proxy, and the probe then runs with a null proxy.
        /// </summary>
        private ProxySettings _proxySettings;

        #endregion Private fields

        #region Public fields

        public string SoftwareManagementUrl { get; set; }

        public ETypeOfProxyServerSettings TypeOfProxyServerSettings
        {
            get => _typeOfProxyServerSettings;
            set => _typeOfProxyServerSettings = value;
        }

        private ETypeOfProxyServerSettings _typeOfProxyServerSettings;

        #endregion Public fields

        #region Public properties

        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public static WebServiceLocator Instance => _instance ?? (_instance = new WebServiceLocator());

        public ProxySettings ProxySettings
        {
            get => _proxySettings;
            set => _proxySettings = value;
        }

        #endregion Public properties

        #region Private methods

        public static string GetHomepageRootUrl()
        {
            // Returns a fixed address and touches no instance state.
            return "http://www.Telvibex.example/";
        }

        /// <summary>
        ///     Sucht, welche Service-URL verfügbar ist. Sucht nach der ersten verfügbaren URL.
        /// </summary>
        /// <returns>URL der Webdienste.</returns>
        public string InitWebProxyAndGetAvailableWebserviceUrl(out WebProxy webProxy)
        {
            string returnValue = null;
            webProxy = null;
            try {
                if (_proxySettings != null)
                {
                    _loggingService?.InfoFormat(GetType(),
               $"{MethodBase.GetCurrentMethod()?.Name}: this._proxySettings != null");

                    _loggingService?.InfoFormat(GetType(),
               $@"{MethodBase.GetCurrentMethod()?.Name}: {_proxySettings.IpAdresse}:{_proxySettings.Port}");

                    _loggingService?.InfoFormat(GetType(),
               $@"{MethodBase.GetCurrentMethod()?.Name}: type of: {_typeOfProxyServerSettings}");

                    // valid proxy settings?
                    webProxy = new WebProxy($"http://{_proxySettings.IpAdresse}:{_proxySettings.Port}",
                        _proxySettings.BypassProxyOnLocal);

                    // try credentials for proxy server
                    if (_typeOfProxyServerSettings == ETypeOfProxyServerSettings.UserLogIn &&
                        _proxySettings.UserName != null &&
                        _proxySettings.Password != null)
                        webProxy.Credentials = new NetworkCredential(_proxySettings.UserName.Trim(),
                            _proxySettings.Password.Trim());
                }

                // URLs are tried in list order and the first one that ServiceExists accepts wins;
                // whatever the probe writes into returnValue is replaced by the URL itself, and if
                // the loop falls through the result is null.
                foreach (var webServiceUrl in WebServiceUrls)
                    if (WebService.ServiceExists(webServiceUrl, webProxy, out returnValue))
                    {
                        _loggingService?.InfoFormat(GetType(),
               $"{MethodBase.GetCurrentMethod()?.Name}: using WebService-URL: {webServiceUrl}");
                        returnValue = webServiceUrl;
                        return returnValue;
                    }
                // keine der URLs erreichbar
                returnValue = null;
            }
            catch (Exception ex)
            {
                // Any exception, such as a malformed proxy address, yields null, while webProxy
                // keeps whatever was already assigned to it.
                _loggingService?.ErrorFormat(GetType(),
               $@"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
                returnValue = null;

            }
            return returnValue;
        }

        #endregion Private methods

        #region Private fields

        private static WebServiceLocator _instance;

        // Liste der URLs, über die die Services der Web-Services erreichbar sind
        private static readonly string[] WebServiceUrls = {
                 "http://SoftwareServices.Telvibex.example/SharedService.svc"
            };

        #endregion Private fields
    }
}
