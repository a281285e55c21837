/*
 * A serializable material-property definition with a key, German and English names and
 * descriptions, a unit, a test standard, a group and a value type. StoffEigenschaftsWert refers to
 * it and reads its Einheit for the unit abbreviation.
 */
using System;

namespace Telvibex.Datamodel.Common
{
	[Serializable]
	public class Stoffeigenschaft : ObjBase
	{
		/// <summary>
		/// The group values are explicit and spaced by 100, with Sonstige at 1000, so a member
		/// added between them leaves existing numbers unchanged.
		/// </summary>
		public enum ETypeOfGroup
		{
			Mechanisch = 100,
			Thermisch = 200,
			Rheologisch = 300,
			Optisch = 400,
			Sonstige = 1000
		}

		private string _beschreibung;

		private string _beschreibungEn;

		private Einheit _einheit;

		private string _key;

		private string _name;

		private string _nameEn;

		private Norm _pruefnorm;

		private ETypeOfGroup _typeOfGroup;

		private ETypeOfValue _typeOfValue;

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

		public Einheit Einheit
		{
			get => _einheit;
			set => _einheit = value;
		}

		public string Key
		{
			get => _key;
			set => _key = value;
		}

		public string Name
		{
			get => _name;
			set => _name = value;
		}

		public string NameEn
		{
			get => _nameEn;
			set => _nameEn = value;
		}

		public Norm Pruefnorm
		{
			get => _pruefnorm;
			set => _pruefnorm = value;
		}

		public ETypeOfGroup TypeOfGroup
		{
			get => _typeOfGroup;
			set => _typeOfGroup = value;
		}

		public ETypeOfValue TypeOfValue
		{
			get => _typeOfValue;
			set => _typeOfValue = value;
		}
	}
}
