/*
 * A serializable person record holding gender, role type, surname and first name, with a read-only
 * display name built from the two names. The display name is produced only when both name parts
 * are set.
 */
using System;

namespace Telvibex.Datamodel.Common
{
	[Serializable]
	public class Person : ObjBase
	{
		public enum EGeschlecht
		{
			Maennlich = 10,
			Weiblich = 20,
			/// <summary>
			/// This lowercase member has the same underlying value 10 as Maennlich, so both names
			/// parse to and compare as one value.
			/// </summary>
			maennlich = Maennlich
		}

		public enum EPersonTyp
		{
			Undef = 0,
			SwSystemUser = 1,
			Mitarbeiter = 2,
			Geschaeftsfuehrer = 3,
			Administrator = 4,
			ExternAst = 5,
			Kunde = 6,
			AussendienstMitarbeiter = 7
		}

		private EGeschlecht _geschlecht;

		private string _name;

		private EPersonTyp _typ;

		private string _vorname;

		public EGeschlecht Geschlecht
		{
			get => _geschlecht;
			set => _geschlecht = value;
		}

		public string Name
		{
			get => _name;
			set => _name = value;
		}

		public EPersonTyp Typ
		{
			get => _typ;
			set => _typ = value;
		}

		public string Vorname
		{
			get => _vorname;
			set => _vorname = value;
		}

		public string FullName
		{
			get
			{
				// Both parts must be non-empty, otherwise the result is an empty string: Name "X"
				// with Vorname null gives "", while "X" and "Y" give "X, Y".
				if (string.IsNullOrEmpty(_name) || string.IsNullOrEmpty(_vorname))
					return string.Empty;
				return _name + ", " + _vorname;
			}
		}
	}
}
