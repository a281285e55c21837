using Telvibex.Common;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Telvibex.Web.RestFulServices.Provider
{
    public abstract class BaseApiProvider
    {
        protected readonly string _restFulWebServiceBaseAddress;
        protected readonly string _basicAuthPassword;
        protected readonly ILoggingService _loggingService;

        public BaseApiProvider(string restFulWebServiceBaseAddress, string basicAuthPassword)
        {
            _restFulWebServiceBaseAddress = restFulWebServiceBaseAddress;
            _basicAuthPassword = basicAuthPassword;
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        }

        public virtual List<string> GetLastLogTraces()
        {
            return null;
        }

        protected HttpClient CreateHttpClient(ProxySettings proxySettings)
        {
            // https certificates are validated against the trusted root certification authorities
            var httpClientHandler = proxySettings == null ? null : CreateProxyClientHandler(proxySettings);
            if (httpClientHandler == null)
            {
                httpClientHandler = new HttpClientHandler
                {
                    ServerCertificateCustomValidationCallback = (a, b, c, d) =>
                    {
                        return d == System.Net.Security.SslPolicyErrors.None;
                    }
                };
            }
            return new HttpClient(httpClientHandler);
        }

        protected void PrepareForBasicAuthentification(HttpClient client)
        {
            // Specify the context in which we additionally ask for basic authentification.
            // Notice that basic authentification alone doesnt provide encryption, so we additionally log the client calls with https.
            // This is some sort of a kind and an extension of not checking against a remote CA as verification for the api caller.
            // We check against the specific ... user identification called password, which is hardcoded in the client app and is encrypted
            // invisible for the user during https transfer.
            byte[] authByteArray = Encoding.ASCII.GetBytes("ApiUser:" + _basicAuthPassword);
            if (client.DefaultRequestHeaders.Authorization == null)
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Basic", Convert.ToBase64String(authByteArray));
                // We want JSON Data.
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            }
        }

        private HttpClientHandler CreateProxyClientHandler(ProxySettings proxySettings)
        {
            if (proxySettings == null)
            {
                return null;
            }

            var httpClientHandler = new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (a, b, c, d) =>
                {
                    return d == System.Net.Security.SslPolicyErrors.None;
                }
            };

            var proxy = new System.Net.WebProxy(string.Format("http://{0}:{1}", proxySettings.IpAdresse, proxySettings.Port), proxySettings.BypassProxyOnLocal);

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
