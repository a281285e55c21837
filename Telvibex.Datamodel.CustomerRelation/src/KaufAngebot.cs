/*
 * Describes a purchase offer for a Registrierung: a validity window, a discounted price, the
 * offered SoftwareVersion and the license kind (Preis.ETypeOfPreis). Besides plain properties it
 * builds two display strings: the application name with version details, and a German or English
 * price label derived from the license kind. Rechnung reads these strings and PreisRabatt when it
 * computes its own price details and gross amount.
 */
using Telvibex.Datamodel.Common;
using System;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class KaufAngebot : ObjBase
    {
        public enum ETypeOfKaufAngebot
        {
            Undef = 0,
            /// <summary>
            /// Persoenlich is started by user input; RabattCodeVallatroVerlag is started
            /// automatically for a user.
            /// </summary>
            Persoenlich = 1, //  wird per Benutzer-Eingabe von einem User gestartet
            RabattCodeVallatroVerlag = 10, //  wird automatisch für einen Benutzer gestartet
        }
        private DateTime _gueltigVon;
        private DateTime _gueltigBis;
        /// <summary>
        /// Rechnung passes this value to Preis.GetBruttoPreis as the net amount whenever an offer
        /// is attached to the invoice.
        /// </summary>
        private double _preisRabatt;
        private Registrierung _registrierung;
        private SoftwareVersion _versionOfSoftware;
        private Preis.ETypeOfPreis _typeOfPreis;
        private ETypeOfKaufAngebot _typeOfKaufAngebot;

        public ETypeOfKaufAngebot TypeOfKaufAngebot
        {
            get { return _typeOfKaufAngebot; }
            set { _typeOfKaufAngebot = value; }
        }

        public DateTime GueltigBis
        {
            get { return _gueltigBis; }
            set { _gueltigBis = value; }
        }

        public DateTime GueltigVon
        {
            get { return _gueltigVon; }
            set { _gueltigVon = value; }
        }

        public double PreisRabatt
        {
            get { return _preisRabatt; }
            set { _preisRabatt = value; }
        }

        public Registrierung Registrierung
        {
            get { return _registrierung; }
            set { _registrierung = value; }
        }

        public string SoftwareNameUndVersion
        {
            get
            {
                // Both references are needed for the text; if either is missing the property
                // yields null instead of a partial string.
                if (Registrierung == null || VersionOfSoftware == null)
                    return null;
                return Registrierung.Application.Name + " (" + VersionOfSoftware.VersionDetails + ")";
            }
        }

        public Preis.ETypeOfPreis TypeOfPreis
        {
            get
            {
                return _typeOfPreis;
            }
            set
            {
                _typeOfPreis = value;
            }
        }

        /// <summary>
        /// Diese HW/SW-Konfiguration wird als Angebot dem Kunden präsentiert.
        /// </summary>
        public SoftwareVersion VersionOfSoftware
        {
            get
            {
                return _versionOfSoftware;
            }

            set
            {
                _versionOfSoftware = value;
            }
        }

        public string GetPreisDetails(bool german)
        {
            // Example: german = true with JahresLizenz gives "lt. Angebot - Jahreslizenz"; german
            // = false gives "acc. offer - annual license".
            return (german ? "lt. Angebot - " : "acc. offer - ") + GetTypeOfPreisAsText(german);
        }

        private string GetTypeOfPreisAsText(bool german)
        {
            // Only JahresLizenz and Verlaengerung have their own labels; every other ETypeOfPreis
            // value falls through to the unlimited-license text.
            if (_typeOfPreis == Preis.ETypeOfPreis.JahresLizenz)
                return german ? "Jahreslizenz" : "annual license";
            else if (_typeOfPreis == Preis.ETypeOfPreis.Verlaengerung)
                return german ? "Jahreslizenz-Verlängerung" : "license renewal";
            else return german ? "zeitl. unbegrenzte Lizenz" : "time unlimited license";
        }
    }
}
