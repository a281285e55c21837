/*
 * A serializable software component with a name, a short designation and its own version string,
 * listed by SoftwareVersion.
 */
using System;

namespace Telvibex.Datamodel.Common
{
	[Serializable]
	public class SoftwareKomponente : ObjBase
	{
		private string _name;
		private string _shortDesignation;
		private string _version;

		public string Name
		{
			get => _name;
			set => _name = value;
		}

		public string ShortDesignation
		{
			get => _shortDesignation;
			set => _shortDesignation = value;
		}

		public string Version
		{
			get => _version;
			set => _version = value;
		}
	}
}
