/*
 * A serializable value range for one material property. The lower and upper bounds are stored as
 * strings, and a helper returns the unit abbreviation of that property.
 */
using System;

namespace Telvibex.Datamodel.Common
{
	[Serializable]
	public class StoffEigenschaftsWert : ObjBase
	{
		private Stoffeigenschaft _eigenschaft;
		private string _wertBis;
		private string _wertVon;

		public Stoffeigenschaft Eigenschaft
		{
			get => _eigenschaft;
			set => _eigenschaft = value;
		}

		public string WertBis
		{
			get => _wertBis;
			set => _wertBis = value;
		}

		public string WertVon
		{
			get => _wertVon;
			set => _wertVon = value;
		}

		/// <summary>
		/// The result is null if either the property or its unit is missing; otherwise it is the
		/// unit's Kuerzel.
		/// </summary>
		public string GetEigenschaftsEinheit()
		{
			if (_eigenschaft == null || _eigenschaft.Einheit == null)
				return null;

			return _eigenschaft.Einheit.Kuerzel;
		}
	}
}
