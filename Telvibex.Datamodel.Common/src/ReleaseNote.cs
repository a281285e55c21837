/*
 * A serializable release-note entry with German and English descriptions, a release date and a
 * dotted version string, linked to a software version. The version string can be turned into a
 * single number for ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.Datamodel.Common
{
	[Serializable]
	public class ReleaseNote : ObjBase
	{
		private string _beschreibung;

		private string _beschreibungEn;

		private DateTime _released;

		private string _releaseVersion;

		private SoftwareVersion _softwareVersion;

		public string Beschreibung
		{
			get => _beschreibung;
			set => _beschreibung = value;
		}

		public string BeschreibungEn
		{
			get => _beschreibungEn;
			set => _beschreibungEn = value;
		}

		public DateTime Released
		{
			get => _released;
			set => _released = value;
		}

		public string ReleaseVersion
		{
			get => _releaseVersion;
			set => _releaseVersion = value;
		}

		public long ReleaseVersionAsLong
		{
			get
			{
				List<string> list;
				try
				{
					list = (from z in _releaseVersion.Split('.')
						select z).ToList();

					return (long)(Convert.ToInt32(list[0]) * 1000000) +
					       (long)(Convert.ToInt32(list[1]) * 10000) +
					       Convert.ToInt32(list[2]) * 100 +
					       Convert.ToInt32(list[3]);
				}
				catch (Exception)
				{
					return -1L;
				}
			}
		}

		public SoftwareVersion SoftwareVersion
		{
			get => _softwareVersion;
			set => _softwareVersion = value;
		}
	}
}
