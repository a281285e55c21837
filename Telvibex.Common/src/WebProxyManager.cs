/*
 * A lazily created singleton that decides which proxy to use for a given software name. A manual
 * setting stored as JSON in CommonApplicationData\Telvibex\<softwareName>\proxySettings.dat wins
 * over the system default proxy. Errors are logged through the resolved logging service and end in
 * a null result rather than an exception.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using static Telvibex.Constants.Enums;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Newtonsoft.Json;

namespace Telvibex.Common
{
	/// <summary>
	/// https://support.microsoft.com/de-de/help/819961/programming-tip-use-the-default-web-proxy-in-the-net-framework
	/// </summary>
	public class WebProxyManager
	{
		#region Private fields

		/// <summary>
		/// Stored as CommonApplicationData\Telvibex\&lt;softwareName&gt;\proxySettings.dat.
		/// </summary>
		private const string ProxySettingsFileName = "proxySettings.dat";

		private static WebProxyManager instance;

		private readonly ILoggingService _loggingService;

		#endregion

		#region Constructor

		/// <summary>
		/// The constructor is private, so the only instance comes from Instance, and the logging
		/// service is resolved once here.
		/// </summary>
		private WebProxyManager()
		{
			_loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
		}

		#endregion

		#region Public properties


		/// <summary>
		/// Gibt die einzige Instanz dieser Klasse zurück oder setzt diese.
		/// Macht diese Klasse als Singleton verfügbar
		/// </summary>
		public static WebProxyManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new WebProxyManager();
				}

				return instance;
			}
		}

		#endregion

		#region Public methods 

		/// <summary>
		/// Returns quietly when the path could not be built; other IO errors from File.Delete reach
		/// the caller.
		/// </summary>
		public void DeleteProxySettings(string softwareName)
		{
			var filePath = GetProxySettingsFilePath(softwareName);
			if (string.IsNullOrEmpty(filePath)) return;

			File.Delete(filePath);
		}

		/// <summary>
		/// https://stackoverflow.com/questions/4046629/get-proxy-settings-for-net-2-0
		/// </summary>
		/// <param name="proxyServerUri"></param>
		/// <returns></returns>
		public ETypeOfProxyServerSettings? GetProxyServerUri(string softwareName, out Uri proxyServerUri, out ProxySettings proxySettings)
		{
			proxyServerUri = null;
			proxySettings = null;

			try
			{
				// System proxy settings, the default ones
				proxyServerUri = UsingDefaultProxyServer();

				// Manual settings (overrides system ones (or not))
				Uri manualProxyUri = ReadManualSettingsAndCreateProxyServerUri(softwareName, out proxySettings);
				if (manualProxyUri != null)
				{
					proxyServerUri = manualProxyUri;
					return ETypeOfProxyServerSettings.Proxy_Explicit;
				}

				// when we have a proxy but no credentials - we are using the Windows user credentials as default
				if (proxyServerUri != null)
				{
					proxySettings = new ProxySettings();
					// IdnHost gives the host in its ASCII, punycode-encoded form.
					proxySettings.IpAdresse = proxyServerUri.IdnHost;
					proxySettings.Port = proxyServerUri.Port;
				}

				return ETypeOfProxyServerSettings.Proxy_DefaultProxyServer;
			}
			catch (Exception exception)
			{
				_loggingService?.ErrorFormat(GetType(), MethodInfo.GetCurrentMethod()?.Name + ": " + exception.Message);
				return null;
			}
		}


		/// <summary>
		/// A missing file returns null with null settings. When the Uri cannot be built, for
		/// example from a null address, the error is logged and null returned, yet proxySettings
		/// keeps the deserialized object.
		/// </summary>
		public Uri ReadManualSettingsAndCreateProxyServerUri(string softwareName, out ProxySettings proxySettings)
		{
			proxySettings = null;

			try
			{
				var proxySettingsFile = GetProxySettingsFilePath(softwareName);

				if (!File.Exists(proxySettingsFile))
				{
					return null;
				}

				string proxySettingsJson = File.ReadAllText(proxySettingsFile);
				proxySettings = JsonConvert.DeserializeObject<ProxySettings>(proxySettingsJson);

				return new Uri("http://" + proxySettings.IpAdresse + ":" + $"{proxySettings.Port}");
			}
			catch (Exception exception)
			{
				_loggingService?.ErrorFormat(GetType(), MethodInfo.GetCurrentMethod()?.Name + ": " + exception.Message);
				return null;
			}
		}

		/// <summary>
		/// All five properties, the password included, are written as JSON text. Failures,
		/// including a null path, are only logged.
		/// </summary>
		public void SaveProxySettings(string softwareName, ProxySettings proxySettings)
		{
			try
			{
				var proxySettingsFile = GetProxySettingsFilePath(softwareName);

				string proxySettingsJson = JsonConvert.SerializeObject(proxySettings);

				File.WriteAllText(proxySettingsFile, proxySettingsJson);
			}
			catch (Exception exception)
			{
				_loggingService?.ErrorFormat(GetType(), MethodInfo.GetCurrentMethod()?.Name + ": " + exception.Message);
			}
		}

		/// <summary>
		/// When given to WebClient or HttpWebRequest, the passed proxy is probably going to be null, and then we don't have access to the IP/Port ...
		/// for that reason, we're going to use static approach.
		/// </summary>
		/// <returns></returns>
		public Uri UsingDefaultProxyServer()
		{
			try
			{
				IWebProxy proxy = WebRequest.DefaultWebProxy;

				if (proxy != null)
				{
					try
					{
						// GetProxy returns the proxy chosen for this sample address, or the
						// address itself when no proxy applies, which IsBypassed then reports so
						// that null is returned.
						string testURI = "http://www.proxycheck.example";
						Uri proxyURI = proxy.GetProxy(new Uri(testURI));

						if (proxy.IsBypassed(proxyURI))
						{
							return null;
						}

						return proxyURI;
					}
					catch (Exception)
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
			catch (Exception exception)
			{
				_loggingService?.ErrorFormat(GetType(), MethodInfo.GetCurrentMethod()?.Name + ": " + exception.Message);
				return null;
			}
		}

		#endregion

		#region Private methods 

		/// <summary>
		/// Creates the Telvibex and software folders as a side effect, so even reading or deleting
		/// builds them. A null softwareName makes Path.Combine throw, which is logged and gives
		/// null.
		/// </summary>
		private string GetProxySettingsFilePath(string softwareName)
		{
			try
			{
				var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				path = Path.Combine(path, "Telvibex");

				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				path = Path.Combine(path, softwareName);
				Directory.CreateDirectory(path);

				return Path.Combine(path, ProxySettingsFileName);
			}
			catch (Exception exception)
			{
				_loggingService?.ErrorFormat(GetType(), MethodInfo.GetCurrentMethod()?.Name + ": " + exception.Message);
				return null;
			}
		}

		#endregion
	}
}
