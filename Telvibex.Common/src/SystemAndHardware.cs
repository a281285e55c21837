/*
 * Reads hardware and operating system identifiers through WMI queries and returns them as strings,
 * or null when nothing is found.
 */
using System;
using System.Linq;
using System.Management;

namespace Telvibex.Common
{
	public class SystemAndHardware
	{
		#region Public methods 

		/// <summary>
		/// Gibt die Signatur der ersten gefundenen Festplatte zurück
		/// </summary>		
		public static string HardDriveSignature()
		{
			return WmiProperty(@"Win32_DiskDrive", "Signature");
		}

		/// <summary>
		/// Gibt die Seriennummer der ersten gefundenen Festplatte zurück
		/// </summary>		
		public static string HardDriveSerialNumber()
		{
			return WmiProperty(@"Win32_DiskDrive", "SerialNumber");
		}

		/// <summary>
		/// Liefert die SerialNummer vom aktuellen Windows zurück.
		/// </summary>
		/// <returns></returns>
		public static string OperationSystemProductId()
		{
			try
			{
				// Selects SerialNumber from Win32_OperatingSystem, flattens every returned
				// object's properties and takes the first SerialNumber value. Any exception turns
				// into null.
				return new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_OperatingSystem").Get().Cast<ManagementObject>()
					.SelectMany(managementObject => managementObject.Properties.Cast<PropertyData>(), (managementObject, propertyData) => new {managementObject, propertyData})
					.Where(a => a.propertyData.Name == "SerialNumber").Select(a => (string) a.propertyData.Value).FirstOrDefault();
			}
			catch (Exception)
			{
				return null;
			}
		}

		#endregion

		#region Private methods 

		/// <summary>
		/// Runs SELECT * on the class and returns the first instance whose property is non-null, as
		/// text. With no such instance the result is null; only NullReferenceException is caught,
		/// so other query errors reach the caller.
		/// </summary>
		private static string WmiProperty(string wmiClass, string wmiProperty)
		{
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"SELECT * FROM " + wmiClass))
			{
				try
				{
					foreach (ManagementBaseObject currObj in searcher.Get())
					{
						ManagementObject currMngObj = (ManagementObject) currObj;
						var wmiObj = currMngObj.GetPropertyValue(wmiProperty);
						if (wmiObj != null)
						{
							return wmiObj.ToString();
						}
					}

					return null;
				}
				catch (NullReferenceException)
				{
					return null;
				}
			}
		}

		#endregion
	}
}
