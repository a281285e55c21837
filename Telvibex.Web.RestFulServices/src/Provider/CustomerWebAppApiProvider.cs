/*
 * Fetches recent log traces from a remote REST service through one HTTP client, which is set up
 * with basic authentication at construction and kept until disposal. GetLastLogTraces blocks on a
 * GET, reads the body as one string and splits it into lines; a failure status or exception is
 * logged and yields null.
 */
using Telvibex.Common.App.Dto;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Reflection;

namespace Telvibex.Web.RestFulServices.Provider
{
    public class CustomerWebAppApiProvider : BaseApiProvider, IDisposable
    {
        private HttpClient _httpClient;

        public CustomerWebAppApiProvider(string baseAddress, string basicAuthPassword)
            : base(baseAddress, basicAuthPassword)
        {
            _httpClient = CreateHttpClient(null);
            // The client must exist before authentication can be prepared on it.
            PrepareForBasicAuthentification(_httpClient);
        }

        public void Dispose()
        {
            if (_httpClient != null)
            {
                _httpClient.Dispose();
                // Nulling makes a repeated Dispose a no-op; a later GetLastLogTraces throws inside
                // its try and returns null.
                _httpClient = null;
            }
        }

        public override List<string> GetLastLogTraces()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/Logging/AllTraces");
                // Result blocks the calling thread until the response arrives.
                var result = _httpClient.GetAsync(uri).Result;
                if (result.IsSuccessStatusCode)
                {
                    var tmp = result.Content.ReadAsAsync<string>().Result;
                    // Splits on '\n' only, so "a\r\nb" yields "a\r" and "b"; a null body returns
                    // null.
                    return tmp?.Split('\n').ToList();
                }
                _loggingService?.WarnFormat(GetType(), string.Format("{0}:   - {1}={2}", MethodBase.GetCurrentMethod()?.Name, nameof(result.IsSuccessStatusCode), result.IsSuccessStatusCode));
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ":   - " + nameof(result.ReasonPhrase) + "=" + result.ReasonPhrase);
                return null;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return null;
            }
        }
    }
}
