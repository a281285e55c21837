/*
 * A serializable price entry for a license, tied to an old and a current or new software version.
 * It carries German and English detail texts and flags that mark upgrade or downgrade kinds. Two
 * static helpers convert between net and gross amounts for a given VAT percentage. IsUpgradePreis
 * combines the three upgrade flags into one answer.
 */
using System;

namespace Telvibex.Datamodel.Common
{
	[Serializable]
	public class Preis : ObjBase
	{
		public enum ETypeOfPreis
		{
			UnbegrenzteLizenz = 10,
			JahresLizenz = 30,
			JahresLizenzVerlaengerung = 40,
			/// <summary>
			/// This is an alias for JahresLizenzVerlaengerung and shares its value 40.
			/// </summary>
			Verlaengerung = JahresLizenzVerlaengerung
		}

		private bool _active;

		private SoftwareVersion _currentOrNewVersion;

		private bool _downgradeExtension;

		private DateTime? _gueltigAb;

		private SoftwareVersion _oldVersion;

		private string _preisDetails;

		private string _preisDetailsEn;

		private double _preisInEuro;

		private ETypeOfPreis _typeOfPreisZielLizenz;

		private bool _upgradeBegrenztUnbegrenzt;

		private bool _upgradeExtension;

		private bool _upgradeVersion;

		public bool Active
		{
			get => _active;
			set => _active = value;
		}

		public SoftwareVersion CurrentOrNewVersion
		{
			get => _currentOrNewVersion;
			set => _currentOrNewVersion = value;
		}

		public bool DowngradeExtension
		{
			get => _downgradeExtension;
			set => _downgradeExtension = value;
		}

		public DateTime? GueltigAb
		{
			get => _gueltigAb;
			set => _gueltigAb = value;
		}

		public SoftwareVersion OldVersion
		{
			get => _oldVersion;
			set => _oldVersion = value;
		}

		public string PreisDetails
		{
			get => _preisDetails;
			set => _preisDetails = value;
		}

		public string PreisDetailsEn
		{
			get => _preisDetailsEn;
			set => _preisDetailsEn = value;
		}

		public double PreisInEuro
		{
			get => _preisInEuro;
			set => _preisInEuro = value;
		}

		/// <summary>
		/// N2 formats with two decimals using the current culture, e.g. 1234.5 gives "€1,234.50
		/// (…)" under en-US; null details leave empty parentheses.
		/// </summary>
		public string PreisUndDetails => $"€{_preisInEuro:N2} ({_preisDetails})";

		public string PreisUndDetailsEn => $"€{_preisInEuro:N2} ({_preisDetailsEn})";

		public ETypeOfPreis TypeOfPreisZiellizenz
		{
			get => _typeOfPreisZielLizenz;
			set => _typeOfPreisZielLizenz = value;
		}

		public bool UpgradeBegrenztUnbegrenzt
		{
			get => _upgradeBegrenztUnbegrenzt;
			set => _upgradeBegrenztUnbegrenzt = value;
		}

		public bool UpgradeExtension
		{
			get => _upgradeExtension;
			set => _upgradeExtension = value;
		}

		public bool UpgradeVersion
		{
			get => _upgradeVersion;
			set => _upgradeVersion = value;
		}

		/// <summary>
		/// The factor is 1 + rate/100, with a null rate counted as 0: netto 100 at 19 gives 100 *
		/// 1.19 = 119.
		/// </summary>
		public static double GetBruttoPreis(double nettoPreis, double? mehrwertSteuerProzent)
		{
			var num = 1.0 + 0.01 * (mehrwertSteuerProzent ?? 0.0);
			return nettoPreis * num;
		}

		/// <summary>
		/// This inverts GetBruttoPreis, so 119 at 19 gives 100 up to floating-point rounding; a
		/// null rate returns the input unchanged, and a rate of -100 divides by zero.
		/// </summary>
		public static double GetNettoPreis(double bruttoPreis, double? mehrwertSteuerProzent)
		{
			if (mehrwertSteuerProzent.HasValue)
				return bruttoPreis / (1.0 + 0.01 * mehrwertSteuerProzent.Value);
			return bruttoPreis;
		}

		/// <summary>
		/// DowngradeExtension is not part of this check; only the three upgrade flags count.
		/// </summary>
		public bool IsUpgradePreis()
		{
			return UpgradeBegrenztUnbegrenzt || UpgradeExtension || UpgradeVersion;
		}
	}
}
