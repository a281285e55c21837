/*
 * A serializable software version of an application, with validity start, support and upgrade
 * flags, and German and English detail texts. It owns a list of SoftwareKomponente entries.
 * HasKomponenten reports on that list and tells a missing list apart from an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.Datamodel.Common
{
	[Serializable]
	public class SoftwareVersion : ObjBase
	{
		public const string NAMEOF_KOMPONENTE_HANDELSPRODUKTE = "Kunststoff-Formassedaten";

		private DateTime? _gueltigAb;

		private bool _noMoreSupported;

		/// <summary>
		/// The list starts empty, so a new instance reports false from HasKomponenten rather than
		/// null.
		/// </summary>
		private List<SoftwareKomponente> _softwareKomponenten = new List<SoftwareKomponente>();

		private TelvibexApplication _software;

		private bool _versionUpgradePossible;

		private string _version;

		private string _versionDetails;

		private string _versionDetailsEn;

		public DateTime? GueltigAb
		{
			get => _gueltigAb;
			set => _gueltigAb = value;
		}

		public bool NoMoreSupported
		{
			get => _noMoreSupported;
			set => _noMoreSupported = value;
		}

		public TelvibexApplication Software
		{
			get => _software;
			set => _software = value;
		}

		/// <summary>
		/// The setter accepts any list including null, and the virtual getter can be overridden in
		/// derived types.
		/// </summary>
		public virtual List<SoftwareKomponente> SoftwareKomponenten
		{
			get => _softwareKomponenten;
			set => _softwareKomponenten = value;
		}

		public bool VersionUpgradePossible
		{
			get => _versionUpgradePossible;
			set => _versionUpgradePossible = value;
		}

		public string Version
		{
			get => _version;
			set => _version = value;
		}

		public string VersionDetails
		{
			get => _versionDetails;
			set => _versionDetails = value;
		}

		public string VersionDetailsEn
		{
			get => _versionDetailsEn;
			set => _versionDetailsEn = value;
		}

		/// <summary>
		/// The result is null when the list is null, false when it is empty and true when it holds
		/// at least one component.
		/// </summary>
		public bool? HasKomponenten()
		{
			return _softwareKomponenten?.Any();
		}
	}
}
