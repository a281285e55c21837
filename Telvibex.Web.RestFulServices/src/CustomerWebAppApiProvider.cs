/*
 * Fetches the service's recent log traces from /Logging/AllTraces as a list of lines, over an
 * unproxied client with basic authentication. A non-success status or an exception is logged and
 * returns null.
 */
using System;
using System.Linq;
using System.Net.Http;
using Telvibex.Web.RestFulServices.Provider;

namespace Telvibex.Web.RestFulServices
{
    public class CustomerWebAppApiProvider : BaseApiProvider
    {
        public CustomerWebAppApiProvider(string baseAddress, string basicAuthPassword)
            : base(baseAddress, basicAuthPassword)
        {
        }

        public override System.Collections.Generic.List<string> GetLastLogTraces()
        {
            _loggingService?.InfoFormat(GetType(), System.Reflection.MethodBase.GetCurrentMethod()?.Name + ": entry");
            System.Net.Http.HttpClient httpClient = CreateHttpClient(null);
            try
            {
                httpClient.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/Logging/AllTraces");
                PrepareForBasicAuthentification(ref httpClient);
                // Blocks on the async call. A transport failure arrives as an AggregateException
                // caught below, so the logged message is the wrapper's.
                System.Net.Http.HttpResponseMessage result = httpClient.GetAsync(httpClient.BaseAddress).Result;
                if (result.IsSuccessStatusCode)
                {
                    string result2 = result.Content.ReadAsAsync<string>().Result;
                    // The body is read as a JSON string and split on line feeds, so "a", newline,
                    // "b" yields two entries. A null body returns null.
                    return result2?.Split('\n').ToList();
                }

                _loggingService?.WarnFormat(GetType(), $"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}:   - {"IsSuccessStatusCode"}={result.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), System.Reflection.MethodBase.GetCurrentMethod()?.Name + ":   - ReasonPhrase=" + result.ReasonPhrase);
                return null;
            }
            catch (Exception ex)
            {
                _loggingService?.ErrorFormat(GetType(), System.Reflection.MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return null;
            }
            finally
            {
                // Runs on every return path, so the client is disposed whether the call succeeds,
                // fails or throws.
                httpClient?.Dispose();
            }
        }
    }
}
