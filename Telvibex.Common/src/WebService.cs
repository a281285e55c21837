/*
 * Probes a URL over HTTP, optionally through a proxy, and reports whether it answered with status
 * 200.
 */
using System;
using System.IO;
using System.Net;

namespace Telvibex.Common
{
	public class WebService
	{
		#region Public methods 

		/// <summary>
		/// https://checkemail.parspack.com/csharp-ching-web-service-avalable-and-url-exist-in-winform/
		/// </summary>
		/// <param name="url"></param>
		/// <param name="proxy"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public static bool ServiceExists(string url, WebProxy proxy, out string errorMessage)
		{
			// A URL whose request is not an HttpWebRequest, such as ftp, returns false. Error
			// statuses make GetResponse throw, which lands in the catch, so errorMessage then
			// carries the full exception text.
			try
			{
				errorMessage = string.Empty;

				var webRequest = WebRequest.Create(url) as HttpWebRequest;
				if (webRequest == null)
				{
					errorMessage = string.Format("Error: WebRequest.Create(" + url + ") failed");
					return false;
				}

				// use a proxy if given
				if (proxy != null)
				{
					webRequest.Proxy = proxy;
				}

				// 30000 milliseconds, so a silent server fails the check after 30 seconds.
				webRequest.Timeout = 30000;

				using (var response = webRequest.GetResponse() as System.Net.HttpWebResponse)
				{
					if (response == null || response.StatusCode != System.Net.HttpStatusCode.OK)
						throw new Exception("Error: locating web service");
				}
			}
			catch (Exception ex)
			{
				errorMessage = string.Format("Error: testing connection to web service at \"{0}\":\r\n{1}", url, ex.ToString());
				return false;
			}

			return true;
		}

		#endregion
	}
}
