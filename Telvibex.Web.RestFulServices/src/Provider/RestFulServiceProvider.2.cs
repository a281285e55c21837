/*
 * Wraps a REST web service in blocking calls that all share one HttpClient, which the base class
 * builds with basic authentication, a JSON Accept header and, when settings are given, a proxy.
 * Each public call builds its URL from the base address and sends a GET, or a POST whose body is a
 * JSON string, often a serialized tuple. It then waits on the task's Result and turns the reply
 * into a value. The request methods catch exceptions and report failure as null, false, an error
 * text or untouched outputs; most also log a failure status as warnings. UpdateProxySettings
 * rebuilds the client when the proxy changes, and Dispose releases it.
 */
using Telvibex.Common;
using Telvibex.Common.App.Dto;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Reflection;
using System.Threading.Tasks;

namespace Telvibex.Web.RestFulServices.Provider
{
    public class RestFulServiceProvider : BaseApiProvider, IDisposable
    {
        /// <summary>
        /// The one client used by every request; UpdateProxySettings replaces it, and Dispose sets
        /// it to null.
        /// </summary>
        private HttpClient _httpClient;
        /// <summary>
        /// The settings the current client was built with, kept so that UpdateProxySettings can
        /// tell whether new settings differ.
        /// </summary>
        private ProxySettings _proxySettings;

        public RestFulServiceProvider(string restFulWebServiceBaseAddress, string basicAuthPassword, ProxySettings proxySettings)
            : base(restFulWebServiceBaseAddress, basicAuthPassword)
        {
            _proxySettings = proxySettings;
            // The client is built at once, so its proxy and headers stay fixed until
            // UpdateProxySettings swaps it.
            _httpClient = CreateHttpClient(_proxySettings);
            // PrepareForBasicAuthentification only adds the Authorization and Accept headers when
            // none is present, so each new client needs this call once.
            PrepareForBasicAuthentification(_httpClient);
        }

        /// <summary>
        /// Posts both strings to /Connection and returns the service's boolean answer. A failure
        /// status and an exception both give false, so a false result alone does not say whether
        /// the service refused or could not be reached.
        /// </summary>
        public bool ConnectionTestPut(string decryptedAppUserSettings, string currentAndSettingsHardwareInfo)
        {
            // Every call logs its entry, with the method name taken by reflection.
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/Connection");
                // The tuple is serialized first and then sent through the JSON formatter as a
                // string. So the body is a quoted, escaped JSON string holding
                // {"Item1":...,"Item2":...}.
                var tmp = JsonConvert.SerializeObject(new Tuple<string, string>(decryptedAppUserSettings, currentAndSettingsHardwareInfo));
                ObjectContent content = new ObjectContent(typeof(string), tmp, new JsonMediaTypeFormatter());
                // Result blocks the calling thread until the reply arrives; a failed request
                // surfaces as an exception caught below.
                var result = _httpClient.PostAsync(uri, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    // The success body is read as a JSON boolean through the formatting
                    // extensions.
                    return result.Content.ReadAsAsync<bool>().Result;
                }
                _loggingService?.WarnFormat(GetType(), string.Format("{0}:   - {1}={2}", MethodBase.GetCurrentMethod()?.Name, nameof(result.IsSuccessStatusCode), result.IsSuccessStatusCode));
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ":   - " + nameof(result.ReasonPhrase) + "=" + result.ReasonPhrase);
                return false;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                // With Result, a failed task throws an AggregateException whose own message is
                // generic, so the inner exception's message is logged as well to record the cause.
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.InnerException?.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets the time-limited licences. The reply body is a JSON string that itself holds the
        /// serialized list, so it is read as a string and then deserialized a second time. Returns
        /// null on a failure status, on an exception, or when the inner JSON is null.
        /// </summary>
        public List<ZeitlichBegrenzteLizenz> GetAllPossibleAblaufendeLizenzen()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/Customer/allPossibleAblaufendeLizenzen");

                var result = _httpClient.GetAsync(uri).Result;
                if (result.IsSuccessStatusCode)
                {
                    var tmp = result.Content.ReadAsAsync<string>().Result;
                    return JsonConvert.DeserializeObject<List<ZeitlichBegrenzteLizenz>>(tmp);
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

        /// <summary>
        /// Fills serverVersion and releaseDate from a Tuple&lt;string, DateTime&gt; that arrives as
        /// a JSON string. On any failure neither ref value is touched, so whatever the caller
        /// preset becomes the result.
        /// </summary>
        public void GetCurrentSoftwareVersionInformations(string softwareName, ref string serverVersion, ref DateTime releaseDate)
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/ReleaseVersion/" + softwareName);
                // softwareName is sent twice, as the last path segment and as a JSON string body.
                ObjectContent content = new ObjectContent(typeof(string), softwareName, new JsonMediaTypeFormatter());
                var result = _httpClient.PostAsync(uri, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    var tmp = result.Content.ReadAsAsync<string>().Result;
                    var t2 = JsonConvert.DeserializeObject<Tuple<string, DateTime>>(tmp);
                    serverVersion = t2.Item1;
                    releaseDate = t2.Item2;
                }
                else
                {
                    _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + softwareName);
                    _loggingService?.WarnFormat(GetType(), string.Format("{0}:   - {1}={2}", MethodBase.GetCurrentMethod()?.Name, nameof(result.IsSuccessStatusCode), result.IsSuccessStatusCode));
                    _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ":   - " + nameof(result.ReasonPhrase) + "=" + result.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + softwareName + "/" + e.Message);
            }
        }

        /// <summary>
        /// Uses the same endpoint as GetDataOfAllUserForNewsEMails, narrowed by the
        /// PossibleCustomers query.
        /// </summary>
        public List<UserForEMail> GetDataOfAllMöglicheKundenForNewsEMails()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            return Handler_GetDataForNewsEMails("?TypeOfData=PossibleCustomers");
        }

        public List<UserForEMail> GetDataOfAllUserForNewsEMails()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            // An empty query calls the endpoint without any TypeOfData filter.
            return Handler_GetDataForNewsEMails(string.Empty);
        }

        /// <summary>
        /// Returns the reply body read as a JSON string. A failure status returns null with no
        /// warning; only exceptions are logged.
        /// </summary>
        public string GetDbConnectionString()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/System/DataBaseConnectionString");

                var result = _httpClient.GetAsync(uri).Result;
                if (result.IsSuccessStatusCode)
                {
                    return result.Content.ReadAsAsync<string>().Result;
                }
                return null;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Replaces the base version, which returns null. The text is split on '\n' only, so
        /// "a\r\nb" gives ["a\r", "b"]. A null body gives null.
        /// </summary>
        public override List<string> GetLastLogTraces()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/Logging/LogTraces");
                var result = _httpClient.GetAsync(uri).Result;
                if (result.IsSuccessStatusCode)
                {
                    var tmp = result.Content.ReadAsAsync<string>().Result;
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

        /// <summary>
        /// Works like GetDbConnectionString: the body is read as a JSON string, and a failure
        /// status gives a silent null.
        /// </summary>
        public string GetServiceConfigurations()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/System/ServiceConfigurations");
                var result = _httpClient.GetAsync(uri).Result;
                if (result.IsSuccessStatusCode)
                {
                    return result.Content.ReadAsAsync<string>().Result;
                }

                return null;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Passes softwareName as the value of the software query parameter and returns the body
        /// read as a JSON string, or null on any failure.
        /// </summary>
        public string GetUpdateUrl(string softwareName)
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/UpdateUrl?software=" + softwareName);
                var result = _httpClient.GetAsync(uri).Result;
                if (result.IsSuccessStatusCode)
                {
                    return result.Content.ReadAsAsync<string>().Result;
                }
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + softwareName);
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

        /// <summary>
        /// Posts the context and the lines as a serialized Tuple&lt;string, List&lt;string&gt;&gt;.
        /// The outcome is only logged and never reported to the caller.
        /// </summary>
        public void PostForErrorsEmail(string contextInfo, List<string> errorLines)
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/System/SendLogErrorsEmail");
                var paramTuple = new Tuple<string, List<string>>(contextInfo, errorLines);
                var paramStr = JsonConvert.SerializeObject(paramTuple);
                ObjectContent content = new ObjectContent(typeof(string), paramStr, new JsonMediaTypeFormatter());
                var result = _httpClient.PostAsync(uri, content).Result;
                if (!result.IsSuccessStatusCode)
                {
                    _loggingService?.WarnFormat(GetType(), string.Format("{0}:   - {1}={2}", MethodBase.GetCurrentMethod()?.Name, nameof(result.IsSuccessStatusCode), result.IsSuccessStatusCode));
                    _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ":   - " + nameof(result.ReasonPhrase) + "=" + result.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// Only forwards to ConnectionTestPut.
        /// </summary>
        public bool ServiceIsAvailable(string decryptedAppUserSettings, string currentAndSettingsHardwareInfo)
        {
            return ConnectionTestPut(decryptedAppUserSettings, currentAndSettingsHardwareInfo);
        }

        /// <summary>
        /// Has three results: true on a success status, false on a failure status, and null when
        /// the request threw, for example with no connection. A caller can therefore tell a
        /// rejection from an unreachable service.
        /// </summary>
        public bool? TransferLogLines(List<string> logLines, string contextInfo)
        {
            // receiving HttpStatus = InternalServerError, uri.StatusCode = TooManyRequests			is a client site error - because of php has not built in tokenization mechanism (da fehlt die Session) 
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            try
            {
                // this may lead to a lot of async web requests from that client, so we have to avoid that out calls may run by hackers as a kind of DOS attack
                var uri = new Uri(_restFulWebServiceBaseAddress + "/Logging/" + contextInfo);

                // The first tuple item is always 0; with one line "x" the JSON string body holds
                // {"Item1":0,"Item2":["x"]}.
                var paramTuple = new Tuple<long?, List<string>>(0, logLines);
                var paramStr = JsonConvert.SerializeObject(paramTuple);
                ObjectContent content = new ObjectContent(typeof(string), paramStr, new JsonMediaTypeFormatter());
                var result = _httpClient.PostAsync(uri, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    return true;
                }
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + contextInfo);
                _loggingService?.WarnFormat(GetType(), string.Format("{0}:   - {1}={2}", MethodBase.GetCurrentMethod()?.Name, nameof(result.IsSuccessStatusCode), result.IsSuccessStatusCode));
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ":   - " + nameof(result.ReasonPhrase) + "=" + result.ReasonPhrase);
                return false;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Because the method is async void, the caller cannot await it or see its errors, so every
        /// exception is caught and logged here. The POST itself is waited on through Result, so
        /// only the body read runs after an await.
        /// </summary>
        public async void TryToSendAblaufErinnerungen()
        {
            // kann bis jetzt noch gar nichts zurückmelden
            try
            {
                _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
                try
                {
                    var uri = new Uri(_restFulWebServiceBaseAddress + "/Customer/TryToSendAblaufErinnerungen");

                    // The body is an empty JSON string, written as two quote characters.
                    ObjectContent content = new ObjectContent(typeof(string), string.Empty, new JsonMediaTypeFormatter());

                    var result = _httpClient.PostAsync(uri, content).Result;
                    if (!result.IsSuccessStatusCode)
                    {
                        _loggingService?.WarnFormat(GetType(), string.Format("{0}:   - {1}={2}", MethodBase.GetCurrentMethod()?.Name, nameof(result.IsSuccessStatusCode), result.IsSuccessStatusCode));
                        _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ":   - " + nameof(result.ReasonPhrase) + "=" + result.ReasonPhrase);
                        return;
                    }
                    // On success the reply is read as raw text and only written to the log.
                    var response = await result.Content.ReadAsStringAsync();
                    _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": post=allPossibleAblaufendeLizenzen; response=" + response);
                }
                catch (Exception e)
                {
                    _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                }
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// Always returns a string: the reply text on success, the status code name on a failure
        /// status (for example "BadRequest"), or an exception's message. The caller must tell these
        /// apart by their content.
        /// </summary>
        public async Task<string> TryToSendNewsEMail(UserForEMail userEMailData, string subject, string htmlBody, string bccEMail)
        {
            try
            {
                _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
                try
                {
                    var uri = new Uri(_restFulWebServiceBaseAddress + "/Customer/TryToSendNewsEMail");

                    // Only SwUserEMail is taken from userEMailData. A null userEMailData throws
                    // here, and that exception's message becomes the return value.
                    var data = new NewsEMail { Body = htmlBody, SwUserEMail = userEMailData.SwUserEMail, BccEMail = bccEMail, Subject = subject };
                    var paramStr = JsonConvert.SerializeObject(data);
                    ObjectContent content = new ObjectContent(typeof(string), paramStr, new JsonMediaTypeFormatter());

                    // As in the other calls, the POST is waited on through Result; only the body
                    // read is awaited.
                    var result = _httpClient.PostAsync(uri, content).Result;
                    string info;
                    if (!result.IsSuccessStatusCode)
                    {
                        info = result.StatusCode.ToString();
                        _loggingService?.WarnFormat(GetType(), string.Format("{0}:   - {1}={2}", MethodBase.GetCurrentMethod()?.Name, nameof(result.IsSuccessStatusCode), result.IsSuccessStatusCode));
                        _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ":   - " + nameof(result.ReasonPhrase) + "=" + result.ReasonPhrase);
                    }
                    else
                    {
                        info = await result.Content.ReadAsStringAsync();
                        _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": post=allPossibleAblaufendeLizenzen; response=" + info);
                    }

                    return info;
                }
                catch (Exception e)
                {
                    _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                    return e.Message;
                }
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return e.Message;
            }
        }

        /// <summary>
        /// updateInfo is set to null first, so every exit leaves the out value defined. It receives
        /// the info only after a success status and a true ValidForUpdate.
        /// </summary>
        public bool UpdateAvailable(string softwareName, string assemblyVersion, out UpdateInfo updateInfo)
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": entry");
            updateInfo = null;
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/Updates/" + softwareName);

                var paramData = new Tuple<string, string>(softwareName, assemblyVersion);
                var paramStr = JsonConvert.SerializeObject(paramData);
                ObjectContent content = new ObjectContent(typeof(string), paramStr, new JsonMediaTypeFormatter());

                var result = _httpClient.PostAsync(uri, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    var tmp = result.Content.ReadAsAsync<string>().Result;
                    // A reply of null and an info that fails ValidForUpdate both give false, and
                    // unlike a failure status they log no warning.
                    var info = JsonConvert.DeserializeObject<UpdateInfo>(tmp);
                    if (info?.ValidForUpdate() != true) // avoid exception w/o trace
                        return false;
                    else
                    {
                        updateInfo = info;
                        return true;
                    }
                }
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + softwareName);
                _loggingService?.WarnFormat(GetType(), string.Format("{0}:   - {1}={2}", MethodBase.GetCurrentMethod()?.Name, nameof(result.IsSuccessStatusCode), result.IsSuccessStatusCode));
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ":   - " + nameof(result.ReasonPhrase) + "=" + result.ReasonPhrase);
                return false;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
                return false;
            }
        }

        public void UpdateProxySettings(ProxySettings proxySettings)
        {
            // The client carries its proxy from its creation: changed settings give the following
            // calls a new one (the periodic check hands on the same settings each time).
            if (JsonConvert.SerializeObject(proxySettings) == JsonConvert.SerializeObject(_proxySettings))
            {
                // Settings are compared by their JSON form, so distinct objects with equal values
                // count as unchanged, and null matches null.
                return;
            }
            _proxySettings = proxySettings;
            // The old client is disposed before its replacement is made.
            _httpClient?.Dispose();
            _httpClient = CreateHttpClient(_proxySettings);
            // The headers live on the client's default headers, so the new client needs them set
            // again.
            PrepareForBasicAuthentification(_httpClient);
        }

        /// <summary>
        /// Serves both news-mail lists. query is appended straight after the path, so it must start
        /// with '?' or be empty. As with the licence list, the reply is a JSON string that wraps
        /// the serialized list. Warnings and errors are logged under this helper's name, not under
        /// the public caller's.
        /// </summary>
        private List<UserForEMail> Handler_GetDataForNewsEMails(string query)
        {
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/Customer/allDataForNewsEmail" + query);
                var result = _httpClient.GetAsync(uri).Result;
                if (result.IsSuccessStatusCode)
                {
                    var tmp = result.Content.ReadAsAsync<string>().Result;
                    return JsonConvert.DeserializeObject<List<UserForEMail>>(tmp);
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

        /// <summary>
        /// The field is set to null after disposal, so a second Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_httpClient != null)
            {
                _httpClient.Dispose();
                _httpClient = null;
            }
        }
    }
}
