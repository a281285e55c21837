/*
 * Result codes for startup version checks and licence checks against a web service, plus the proxy
 * settings choice. In both result enums failures are negative, so a value below zero marks an
 * error.
 */
namespace Telvibex.Constants
{
	/// <summary>
	/// Basisklasse Enums
	/// </summary>
	public abstract class Enums
	{
		/// <summary>
		/// Software Status im Vergleich mit Web-Service
		/// </summary>
		public enum EReturnSoftwareStartUp
		{
			Ok = 0,
			SoftwareUpdateAvailable = 1,   		// Web-System-Parameter weicht von AssemblyInfo.cs ab

			ErrorUndef = -1,
			WebServiceNotAvailable = -2
		}

		/// <summary>
		/// Software Lizenz Status im Vergleich mit Web-Service
		/// </summary>
		public enum ELicenseManagement
		{
			Ok = 0,
			FalscheLoginDaten = 1,
			NochKeineFreigabeEMail = 2,
			KeineRechnungMitOffenerLizenzAktivierung = 3,
			UsingAsDemoVersion = 4,

			ErrorUndef = -1,
			WebServiceNotAvailable = -2
		}

		/// <summary>
		/// Programmeinstellungen ProxyServer
		/// </summary>
		public enum ETypeOfProxyServerSettings
		{
			/// <summary>
			/// Numbering starts at 1, so a default value of 0 matches neither member.
			/// </summary>
			Default = 1,
			ManualSettings = 2
		}
	}
}
