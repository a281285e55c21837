/*
 * Extends Ort with a tax number and a company role (customer, manufacturer, OEM or distributor). A
 * company is thus a place within the same Parent hierarchy as every other Ort.
 */
namespace Telvibex.Datamodel.Common
{
    public class OrtFirma : Ort
    {
        #region Enumerations

        public enum ETypFirma
        {
            Undef = 0,
            Kunde = 10,
            Hersteller = 20,
            Oem = 30,
            Distibutor = 40
        }
        #endregion


        #region private members

        private string _steuerNummer;
        private ETypFirma _typFirma;
        #endregion

        #region propertis

        public string SteuerNummer
        {
            get { return _steuerNummer; }
            set { _steuerNummer = value; }
        }

        public ETypFirma TypFirma
        {
            get { return _typFirma; }
            set { _typFirma = value; }
        }

        #endregion

    }
}
