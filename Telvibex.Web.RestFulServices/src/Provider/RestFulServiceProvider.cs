/*
 * Wraps each endpoint of a remote HTTP service in one method that builds a fresh client from the
 * current proxy settings, prepares basic authentication, sends a single request and blocks until
 * the answer arrives. On a success status the body is read, often as a JSON string whose text is
 * then deserialized a second time. On any other status the status flag and reason phrase are
 * logged as warnings. Every exception is caught and logged, so callers see failure only as false,
 * null, an unchanged ref value or, for news mails, a text. The proxy settings are the only mutable
 * state, and each client is disposed in a finally block, so nothing is reused between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Telvibex.Common;
using Telvibex.Common.App.DataExchange;
using Telvibex.Core.DataExchange.DataModels;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Newtonsoft.Json;

namespace Telvibex.Web.RestFulServices.Provider
{
    /// <summary>
    /// The base class supplies the address, the password and the logging service. Each public
    /// method stands alone and may be called in any order; UpdateProxySettings affects only
    /// requests started after it.
    /// </summary>
    public class RestFulServiceProvider : BaseApiProvider
    {
        /// <summary>
        /// Read at the start of every request to build that request's client, and replaced only by
        /// UpdateProxySettings.
        /// </summary>
        private ProxySettings _proxySettings;

        /// <summary>
        /// The address and the basic-auth password go to the base class. The proxy settings are
        /// kept here because every request reads them when its client is created.
        /// </summary>
        public RestFulServiceProvider(string restFulWebServiceBaseAddress, string basicAuthPassword, ProxySettings proxySettings) : base(restFulWebServiceBaseAddress, basicAuthPassword)
        {
            _proxySettings = proxySettings;
        }

        /// <summary>
        /// Sends a GET to the Connection path and returns the boolean in the body. Paths are joined
        /// by string concatenation, so a base address ending in a slash produces a double slash.
        /// </summary>
        public bool ConnectionTestGet(string appUserSettings, string hardwareInfo)
        {
            // Each method logs an entry line first; with the null-conditional operator, nothing is
            // logged when no logging service is set.
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            // The try/finally pair disposes the client whether the request succeeds, fails with a
            // status or throws.
            try
            {
                // Runs before the request is sent, so whatever it sets on the client is in place
                // when the request is built.
                PrepareForBasicAuthentification(ref client);
                var taskHttpResponseMessage = client.GetAsync(_restFulWebServiceBaseAddress + "/Connection/");
                // Reading .Result blocks the calling thread until the response arrives. A network
                // or timeout failure surfaces here as an exception and is handled by the catch
                // below.
                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    // ReadAsAsync<bool> expects a JSON literal true or false. Any other body
                    // throws while it is read, which ends in the catch and returns false.
                    var task = httpResponseMessage.Content.ReadAsAsync<bool>();
                    return task.Result;
                }

                _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);

            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
            // Reached after a non-success status or a caught exception, so false covers a negative
            // answer, a bad status and an error alike.
            return false;
        }

        public bool ConnectionTestPut(string decryptedAppUserSettings, string currentAndSettingsHardwareInfo)
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            try
            {
                // The base address holds the full endpoint, and PostAsync with an empty relative
                // URI sends to exactly this address, trailing slash included.
                client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/Connection/");
                PrepareForBasicAuthentification(ref client);
                // Newtonsoft writes a Tuple as an object with Item1 and Item2 properties, and the
                // receiving side has to bind that shape.
                var singleJsonSeriazed = JsonConvert.SerializeObject(new Tuple<string, string>(decryptedAppUserSettings, currentAndSettingsHardwareInfo));
                // Declaring the content as string with the JSON formatter quotes the text that is
                // already serialized: values "a" and "b" become {"Item1":"a","Item2":"b"}, sent as
                // the string literal "{\"Item1\":\"a\",\"Item2\":\"b\"}". The service must
                // therefore read a string and parse it again.
                var taskHttpResponseMessage = client.PostAsync(string.Empty, new System.Net.Http.ObjectContent(typeof(string), singleJsonSeriazed, new System.Net.Http.Formatting.JsonMediaTypeFormatter()));
                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var task = httpResponseMessage.Content.ReadAsAsync<bool>();
                    return task.Result;
                }

                _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);

            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
            return false;
        }

        /// <summary>
        /// wird aufgerufen um zu überprüfen, ob und welche Lizenzen in Kürze ablaufen
        /// </summary>
        /// <returns>All AblaufendeLizenzen as string</returns>
        public List<ZeitlichBegrenzteLizenz> GetAllPossibleAblaufendeLizenzen()
        {
            // Expects the body to be a JSON string that holds the JSON array of licences, hence
            // the two steps of reading a string and deserializing it. Null comes back on any
            // failure, so callers must test for null; an empty array from the service gives an
            // empty list.
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            try
            {
                // Passed to GetAsync as an absolute Uri, so no BaseAddress is set here.
                var uri = new Uri(_restFulWebServiceBaseAddress + "/Customer/allPossibleAblaufendeLizenzen");
                PrepareForBasicAuthentification(ref client);
                var taskHttpResponseMessage = client.GetAsync(uri);
                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var task = httpResponseMessage.Content.ReadAsAsync<string>();
                    // A body of JSON null yields a null string, and DeserializeObject throws on
                    // null. That lands in the catch and returns null.
                    return JsonConvert.DeserializeObject<List<ZeitlichBegrenzteLizenz>>(task.Result);
                }

                _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);

            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
            return null;
        }

        /// <summary>
        /// Results come back only through the ref parameters, and these are written only on
        /// success. After any failure they keep the caller's values, so a caller should preset them
        /// to something it can recognize.
        /// </summary>
        public void GetCurrentSoftwareVersionInformations(string softwareName, ref string serverVersion, ref DateTime releaseDate)
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            try
            {
                // The software name is placed in the path and also sent as the body below.
                client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/ReleaseVersion/" + softwareName);
                PrepareForBasicAuthentification(ref client);
                // Unlike the other posts, the raw name is the payload, sent as a JSON string
                // literal such as "MyApp".
                var taskHttpResponseMessage = client.PostAsync(string.Empty, new System.Net.Http.ObjectContent(typeof(string), softwareName, new System.Net.Http.Formatting.JsonMediaTypeFormatter()));
                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var task = httpResponseMessage.Content.ReadAsAsync<string>();
                    // Expects a string that holds an object with Item1 as the version text and
                    // Item2 as a date the JSON reader can parse. If the text is JSON null, the
                    // result is null and the next line throws into the catch before either ref
                    // value is written.
                    var fromJsonTuple = JsonConvert.DeserializeObject<Tuple<string, DateTime>>(task.Result);

                    // Both ref values are assigned only after deserialization has succeeded, so
                    // the caller never gets one new value and one old one.
                    serverVersion = fromJsonTuple.Item1;
                    releaseDate = fromJsonTuple.Item2;
                    return;
                }

                // The software name is logged first, so the two following warnings can be tied to
                // the product that was asked about.
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + softwareName);
                _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);
            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + softwareName + "/" + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
        }

        /// <summary>
        /// Returns the body text, or null for a non-success status or an exception. Unlike most
        /// methods here, a non-success status is not logged.
        /// </summary>
        public string GetDbConnectionString()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            try
            {
                client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/System/DataBaseConnectionString");
                PrepareForBasicAuthentification(ref client);
                // BaseAddress is absolute, so passing it to GetAsync requests exactly that
                // address.
                var taskHttpResponseMessage = client.GetAsync(client.BaseAddress);
                var httpResponseMessage = taskHttpResponseMessage.Result;
                // A success body of JSON null also returns null, so null alone does not tell an
                // error from an empty answer.
                return httpResponseMessage.IsSuccessStatusCode ? httpResponseMessage.Content.ReadAsAsync<string>().Result : null;
            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
            return null;
        }

        /// <summary>
        /// get all LogTraces from message V-Server, they normally later have to put into the local LogServer
        /// </summary>
        public override List<string> GetLastLogTraces()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            try
            {
                client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/Logging/LogTraces");
                PrepareForBasicAuthentification(ref client);
                var taskHttpResponseMessage = client.GetAsync(client.BaseAddress);
                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var resultData = httpResponseMessage.Content.ReadAsAsync<string>().Result;
                    // Splits only on '\n': a body "a\r\nb\n" gives "a\r", "b" and a final empty
                    // entry. Callers who need clean lines must trim '\r' and skip blanks. A null
                    // body gives null through the ?. operator, the same as a failure.
                    return resultData?.Split('\n').ToList();
                }

                _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);
            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
            return null;
        }

        /// <summary>
        /// Follows the connection-string pattern: body text on success, null on a bad status or an
        /// exception, and no warning for a bad status.
        /// </summary>
        public string GetServiceConfigurations()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            try
            {
                client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/System/ServiceConfigurations");
                PrepareForBasicAuthentification(ref client);
                var taskHttpResponseMessage = client.GetAsync(client.BaseAddress);
                var httpResponseMessage = taskHttpResponseMessage.Result;
                return httpResponseMessage.IsSuccessStatusCode ? httpResponseMessage.Content.ReadAsAsync<string>().Result : null;
            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
            return null;
        }

        /// <summary>
        /// Returns the text the service sends for this software, or null on any failure.
        /// </summary>
        public string GetUpdateUrl(string softwareName)
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            try
            {
                // The name is the value of the software query parameter rather than a path
                // segment.
                client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/UpdateUrl?software=" + softwareName);
                PrepareForBasicAuthentification(ref client);
                var taskHttpResponseMessage = client.GetAsync(client.BaseAddress);
                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var urlVonZip = httpResponseMessage.Content.ReadAsAsync<string>().Result;
                    return urlVonZip;
                }

                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + softwareName);
                _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);

            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
            return null;
        }

        /// <summary>
        /// Availability is decided only by the Connection post: true exactly when that call
        /// returned true, with all of its logging and its false on any failure.
        /// </summary>
        public bool ServiceIsAvailable(string decryptedAppUserSettings, string currentAndSettingsHardwareInfo)
        {
            var connectionTestPut = ConnectionTestPut(decryptedAppUserSettings, currentAndSettingsHardwareInfo);
            return connectionTestPut;
        }

        /// <summary>
        /// Has three outcomes. True means a success status, false means any other status, and null
        /// means an exception was thrown. Callers that test only for true treat null and false
        /// alike.
        /// </summary>
        public bool? TransferLogLines(List<string> logLines, string contextInfo)
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            try
            {
                // contextInfo becomes the last path segment, so each context posts to its own
                // address under Logging.
                client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/Logging/" + contextInfo);
                PrepareForBasicAuthentification(ref client);
                // Item1 is always 0. Lines "x" and "y" become {"Item1":0,"Item2":["x","y"]}, sent
                // as a JSON string literal; a null list is written as "Item2":null.
                var singleJsonSeriazed = JsonConvert.SerializeObject(new Tuple<long?, List<string>>(0, logLines));
                var taskHttpResponseMessage = client.PostAsync(string.Empty, new System.Net.Http.ObjectContent(typeof(string), singleJsonSeriazed, new System.Net.Http.Formatting.JsonMediaTypeFormatter()));

                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    // The response body is never read; the status alone decides the result.
                    return true;
                }

                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + contextInfo);
                _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);

                return false;

            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
            // Reached only after a caught exception, since both status outcomes return inside the
            // try.
            return null;
        }

        /// <summary>
        /// The caller gets no task to await, so it cannot learn when sending finished or whether it
        /// worked; the outcome appears only in the log. The outer try catches anything thrown
        /// outside the inner one, because an exception escaping an async void method cannot be
        /// caught by the caller.
        /// </summary>
        public async void TryToSendAblaufErinnerungen()
        {
            try
            {
                _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
                var client = CreateHttpClient(_proxySettings);
                try
                {
                    client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/Customer/TryToSendAblaufErinnerungen");
                    PrepareForBasicAuthentification(ref client);
                    // The body is an empty string, which the JSON formatter sends as the literal
                    // "".
                    var taskHttpResponseMessage = client.PostAsync(string.Empty, new System.Net.Http.ObjectContent(typeof(string), string.Empty, new System.Net.Http.Formatting.JsonMediaTypeFormatter()));
                    // Blocking on .Result keeps everything up to here synchronous on the caller's
                    // thread; only reading the body below is awaited.
                    var httpResponseMessage = taskHttpResponseMessage.Result;
                    if (!httpResponseMessage.IsSuccessStatusCode)
                    {
                        _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                        _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);
                        return;
                    }
                    // After this await the method may resume on another thread. The finally block
                    // disposes the client only after the body has been read.
                    var response = await httpResponseMessage.Content.ReadAsStringAsync();

                    _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": post=allPossibleAblaufendeLizenzen; response=" + response);
                }
                catch (Exception exception)
                {
                    _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
                }
                finally
                {
                    client?.Dispose();
                }
            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
        }

        /// <summary>
        /// ISA hat wohl einer neue Version, daher wird ein Update angeboten
        /// </summary>
        public bool UpdateAvailable(string softwareName, string assemblyVersion, out UpdateInfo updateInfo)
        {
            // Returns true and fills updateInfo only when the service sends an UpdateInfo whose
            // ValidForUpdate() returns true. Every other case returns false with updateInfo null.
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            // Set first so the out parameter is assigned on every path, including the catch, as
            // the language requires.
            updateInfo = null;
            var client = CreateHttpClient(_proxySettings);
            try
            {
                client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/Updates/" + softwareName);
                PrepareForBasicAuthentification(ref client);
                var singleJsonSeriazed = JsonConvert.SerializeObject(new Tuple<string, string>(softwareName, assemblyVersion));
                var taskHttpResponseMessage = client.PostAsync(string.Empty, new System.Net.Http.ObjectContent(typeof(string), singleJsonSeriazed, new System.Net.Http.Formatting.JsonMediaTypeFormatter()));
                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var task = httpResponseMessage.Content.ReadAsAsync<string>();
                    var serverUpdateInfo = JsonConvert.DeserializeObject<UpdateInfo>(task.Result);
                    // The comparison with true covers two cases at once. A deserialized null makes
                    // the ?. yield null, and null != true holds, so both null and false return
                    // without setting updateInfo.
                    if (serverUpdateInfo?.ValidForUpdate() != true)
                    {
                        return false;

                    }
                    // Set only after validation, so a caller that gets false always sees null
                    // here.
                    updateInfo = serverUpdateInfo;
                    return true;
                }

                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + softwareName);
                _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);

            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();

            }

            return false;
        }

        /// <summary>
        /// Affects every later call, because each request builds its client from this field when it
        /// starts. A request already running has already built its client.
        /// </summary>
        public void UpdateProxySettings(ProxySettings proxySettings)
        {
            _proxySettings = proxySettings;
        }

        /// <summary>
        /// Sends the context and the error lines to the service for mailing. The caller gets no
        /// result; a bad status or an exception is only logged.
        /// </summary>
        public void PostForErrorsEmail(string contextInfo, List<string> errorLines)
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            var client = CreateHttpClient(_proxySettings);
            try
            {
                client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/System/SendLogErrorsEmail");
                PrepareForBasicAuthentification(ref client);
                // Context "Import" with the single line "e1" becomes
                // {"Item1":"Import","Item2":["e1"]}, sent as a JSON string literal.
                var singleJsonSeriazed = JsonConvert.SerializeObject(new Tuple<string, List<string>>(contextInfo, errorLines));
                var taskHttpResponseMessage = client.PostAsync(string.Empty, new System.Net.Http.ObjectContent(typeof(string), singleJsonSeriazed, new System.Net.Http.Formatting.JsonMediaTypeFormatter()));

                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (!httpResponseMessage.IsSuccessStatusCode)
                {
                    _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                    _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);
                }
                // Reached after success and after a logged bad status alike, so the method ends
                // the same way in both cases.
                return;
            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
        }

        /// <summary>
        /// ruft alle UserEMailData ab, mit denen der Benutzer aktuell arbeitet
        /// </summary>
        public List<UserForEMail> GetDataOfAllUserForNewsEMails()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            // The empty query selects the unfiltered list; the result is null on any failure.
            return Handler_GetDataForNewsEMails(string.Empty);
        }

        /// <summary>
        /// Shared by both news-mail list methods. The query is appended straight to the path, so it
        /// must be empty or start with '?'. For example, "?TypeOfData=PossibleCustomers" yields
        /// .../Customer/allDataForNewsEmail?TypeOfData=PossibleCustomers.
        /// </summary>
        private List<UserForEMail> Handler_GetDataForNewsEMails(string query)
        {
            var client = CreateHttpClient(_proxySettings);
            try
            {
                var uri = new Uri(_restFulWebServiceBaseAddress + "/Customer/allDataForNewsEmail" + query);
                PrepareForBasicAuthentification(ref client);
                var taskHttpResponseMessage = client.GetAsync(uri);
                var httpResponseMessage = taskHttpResponseMessage.Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var task = httpResponseMessage.Content.ReadAsAsync<string>();
                    // As with the licence list, the body is a JSON string that holds the JSON
                    // array.
                    return JsonConvert.DeserializeObject<List<UserForEMail>>(task.Result);
                }

                // GetCurrentMethod here names this handler, not its caller, so warnings from both
                // list methods carry the same name. The entry line logged by the caller tells them
                // apart.
                _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" + $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" + $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);

            }
            catch (Exception exception)
            {
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
            }
            finally
            {
                client?.Dispose();
            }
            return null;
        }

        /// <summary>
        /// ruft alle UserEMailData ab, mit denen der Benutzer PotentialKunden sein können
        /// </summary>
        public List<UserForEMail> GetDataOfAllMöglicheKundenForNewsEMails()
        {
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
            // Uses the same handler, filtered by the TypeOfData query value.
            return Handler_GetDataForNewsEMails("?TypeOfData=PossibleCustomers");
        }

        /// <summary>
        /// Returns a string on every path: the response body on success, the status code name on
        /// failure, or the exception message. The three kinds can be told apart only by their
        /// content.
        /// </summary>
        public async Task<string> TryToSendNewsEMail(UserForEMail userEMailData, string subject, string htmlBody, string bccEMail)
        {

            try
            {
                _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": entry");
                var client = CreateHttpClient(_proxySettings);
                try
                {
                    client.BaseAddress = new Uri(_restFulWebServiceBaseAddress + "/Customer/TryToSendNewsEMail");

                    PrepareForBasicAuthentification(ref client);
                    // Only SwUserEMail is taken from userEMailData. A null userEMailData throws
                    // here, and the inner catch then returns that exception's message.
                    var newsEmail = new NewsEMail
                    {
                        Body = htmlBody,
                        SwUserEMail = userEMailData.SwUserEMail,
                        BccEMail = bccEMail,
                        Subject = subject
                    };
                    var singleJsonSeriazed = JsonConvert.SerializeObject(newsEmail);
                    // The NewsEMail JSON is itself sent as a JSON string literal, like the other
                    // posts in this class.
                    var taskHttpResponseMessage = client.PostAsync(string.Empty, new System.Net.Http.ObjectContent(typeof(string), singleJsonSeriazed, new System.Net.Http.Formatting.JsonMediaTypeFormatter()));

                    string result;
                    var httpResponseMessage = taskHttpResponseMessage.Result;
                    if (!httpResponseMessage.IsSuccessStatusCode)
                    {
                        // Enum ToString gives the member name, so a 404 becomes "NotFound". A code
                        // with no named member gives its number as text.
                        result = httpResponseMessage.StatusCode.ToString();
                        _loggingService?.WarnFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}:" +
                                                               $"   - {nameof(httpResponseMessage.IsSuccessStatusCode)}={httpResponseMessage.IsSuccessStatusCode}");
                        _loggingService?.WarnFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $":" +
                                                               $"   - ReasonPhrase=" + httpResponseMessage.ReasonPhrase);
                    }
                    else
                    {
                        result = await httpResponseMessage.Content.ReadAsStringAsync();
                        _loggingService?.InfoFormat(GetType(),
                            MethodBase.GetCurrentMethod()?.Name + $": post=allPossibleAblaufendeLizenzen; response=" + result);
                    }

                    return result;
                }
                catch (Exception exception)
                {
                    _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
                    // The message is returned instead of rethrown, so the caller receives it as an
                    // ordinary result.
                    return exception.Message;
                }
                finally
                {
                    // Runs after the return value has been computed, including after the awaited
                    // read.
                    client?.Dispose();
                }
            }
            catch (Exception exception)
            {
                // Catches failures outside the inner try, such as creating the client, and reports
                // them the same way as the inner catch.
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + $": " + exception.Message);
                return exception.Message;
            }
        }
    }
}
