/*
 * A plain data holder for a proxy's address, port, credentials and local-bypass flag.
 * WebProxyManager serializes it to JSON and reads it back.
 */
namespace Telvibex.Common
{
	public class ProxySettings
	{
		#region Private fields

		private string _ipAdresse;

		private string _password;

		private int _port;

		private string _userName;

		private bool _bypassProxyOnLocal;

		#endregion

		#region Public properties 

		public string IpAdresse
		{
			get => _ipAdresse;
			set => _ipAdresse = value;
		}

		public string Password
		{
			get => _password;
			set => _password = value;
		}

		public int Port
		{
			get => _port;
			set => _port = value;
		}

		public string UserName
		{
			get => _userName;
			set => _userName = value;
		}

		public bool BypassProxyOnLocal
		{
			get => _bypassProxyOnLocal;
			set => _bypassProxyOnLocal = value;
		}

		#endregion
	}
}
