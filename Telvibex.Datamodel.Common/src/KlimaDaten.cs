/*
 * Describes one climate type with German and English names and descriptions, a list of Köppen
 * climate codes and an optional conversion factor. GetBezeichnung picks the name for a language.
 * GetDataByKoeppenKuerzel tells whether this instance covers a given Köppen code by returning
 * either itself or null.
 */
using System;
using System.Linq;

namespace Telvibex.Datamodel.Common
{
    /// <summary>Applications for climadata</summary>
    public class KlimaDaten : ObjBase
    {
        #region Constants

        /// <summary>In dieser Umgebung ist der Einfluss der Luftfeuchtigkeit auf das
        /// Schwinde und Diffusionsverhalten eines Teiles so gering, dass man davon ausgehen kann,
        /// dass sich der Wasseranteil grundsätzlich nur nach Luftfeuchtefaktor
        /// im normalen ± 20/45/65% relativer Luftfeuchtigkeit ändert.</summary>
        public const double KORRELATIONSWERT_ABS_LUFTFEUCHTIGKEIT_FÜR_WASSERLAGERUNG = 20.0;
        #endregion

        #region Enumerations

        public enum ETypeOfKlima
        {
            FreiluftKlima=1,
            RaumluftKlima=5
        }
        #endregion

        #region Private members

        private string _beschreibung;
        private string _beschreibungEn;
        private string _bezeichnung;
        private string _bezeichnungEn;
        /// <summary>
        /// Semicolon-separated Köppen codes. GetDataByKoeppenKuerzel splits on ';' without
        /// trimming, so "Cfa; Cfb" holds " Cfb", which does not match "Cfb".
        /// </summary>
        private string _koeppenKlassifikationen;
        private ETypeOfKlima _typeOfKlima;
        /// <summary>
        /// Null means no factor is set.
        /// </summary>
        private double? _umrechnungsfaktorWasserSaettigungsKonzentration;

        #endregion

        #region Properties

        public string Beschreibung
        {
            get { return _beschreibung; }

            set { _beschreibung = value; }
        }

        public string BeschreibungEn
        {
            get { return _beschreibungEn; }

            set { _beschreibungEn = value; }
        }

        public string Bezeichnung
        {
            get { return _bezeichnung; }

            set { _bezeichnung = value; }
        }

        public string BezeichnungEn
        {
            get { return _bezeichnungEn; }

            set { _bezeichnungEn = value; }
        }

        /// <summary>
        /// Any language whose lower-cased text starts with "de" gets the German name: "de-DE" and
        /// "DE" both give Bezeichnung, while "en-US" gives BezeichnungEn. A null klimaDaten yields
        /// null; a null language throws NullReferenceException.
        /// </summary>
        public static string GetBezeichnung(KlimaDaten klimaDaten, string language)
        {
            if(language.ToLower().StartsWith("de"))
            {
                return klimaDaten?.Bezeichnung;
            }
            else
            {
                return klimaDaten?.BezeichnungEn;
            }
        }


        public string KoeppenKlassifikationen
        {
            get { return _koeppenKlassifikationen; }

            set { _koeppenKlassifikationen = value; }
        }

        public ETypeOfKlima TypeOfKlima
        {
            get { return _typeOfKlima; }

            set { _typeOfKlima = value; }
        }

        public double? UmrechnungsfaktorWasserSaettigungsKonzentration
        {
            get { return _umrechnungsfaktorWasserSaettigungsKonzentration; }

            set { _umrechnungsfaktorWasserSaettigungsKonzentration = value; }
        }
        #endregion

        #region Klimageschichte

        /// <summary>
        /// Only an outdoor climate can match; any other type returns null. The code comparison is
        /// exact and case-sensitive. Example: with codes "Cfa;Cfb", "Cfb" returns this and "cfb"
        /// returns null. A null code list returns null, and a code listed twice makes
        /// SingleOrDefault throw InvalidOperationException.
        /// </summary>
        public KlimaDaten GetDataByKoeppenKuerzel(string koeppenKuerzel)
        {
            if (this._typeOfKlima != ETypeOfKlima.FreiluftKlima)
            {
                return null;
            }

            var lst = this.KoeppenKlassifikationen?.Split(';').ToList();

            string k = lst?.SingleOrDefault(m => m == koeppenKuerzel);
            if (k == null)
            {
                return null;
            }

            return this;
        }

        #endregion
    }
}
