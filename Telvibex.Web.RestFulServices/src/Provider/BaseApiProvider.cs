/*
 * Holds the base address, password and logging service that derived providers use to call a REST
 * service, and builds HttpClient instances for them. A derived class calls CreateHttpClient, with
 * or without proxy settings. It then calls PrepareForBasicAuthentification on that client before
 * sending requests. GetLastLogTraces is the overridable entry point and returns null here.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Telvibex.Common;
using Telvibex.LoggingService;
using Telvibex.PrismServices;

namespace Telvibex.Web.RestFulServices.Provider
{
    public abstract class BaseApiProvider
    {
        protected readonly string _basicAuthPassword;

        protected readonly ILoggingService _loggingService;

        protected readonly string _restFulWebServiceBaseAddress;

        public BaseApiProvider(string restFulWebServiceBaseAddress, string basicAuthPassword)
        {
            _restFulWebServiceBaseAddress = restFulWebServiceBaseAddress;
            _basicAuthPassword = basicAuthPassword;
            // The logging service is resolved once per instance; derived code calls it through ?.,
            // so a null resolution only silences logging.
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        }

        public virtual List<string> GetLastLogTraces()
        {
            return null;
        }

        protected HttpClient CreateHttpClient(ProxySettings proxySettings)
        {
            HttpClientHandler httpClientHandler = ((proxySettings == null) ? null : CreateProxyClientHandler(proxySettings));
            if (httpClientHandler != null)
            {
                return new HttpClient(httpClientHandler);
            }
            return new HttpClient();
        }

        /// <summary>
        /// Sets the Basic header to the Base64 of a fixed user name, a colon and the password.
        /// Accept.Add appends, so calling this twice on one client lists application/json twice.
        /// </summary>
        protected void PrepareForBasicAuthentification(ref HttpClient client)
        {
            byte[] array = Encoding.ASCII.GetBytes("SuppenKasper:" + _basicAuthPassword);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(array));
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        private HttpClientHandler CreateProxyClientHandler(ProxySettings proxySettings)
        {
            if (proxySettings == null)
            {
                return null;
            }

            HttpClientHandler httpClientHandler = new HttpClientHandler();
            System.Net.WebProxy proxy = new System.Net.WebProxy(string.Format("http://{0}:{1}", proxySettings.IpAdresse, proxySettings.Port), proxySettings.BypassProxyOnLocal);
            if (!string.IsNullOrWhiteSpace(proxySettings.UserName) && !string.IsNullOrWhiteSpace(proxySettings.Password))
            {
                proxy.Credentials = new System.Net.NetworkCredential(proxySettings.UserName, proxySettings.Password);
            }

            httpClientHandler.Proxy = proxy;
            httpClientHandler.UseProxy = true;
            return httpClientHandler;
        }
    }
}
