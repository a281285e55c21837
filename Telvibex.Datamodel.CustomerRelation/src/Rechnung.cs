/*
 * Holds one invoice for a Registrierung: number, amount, VAT flag, addresses, payment terms, step
 * timestamps and a JSON text. Price data can come from two sources, the KaufAngebot it was bought
 * through or a Preis captured when the invoice was created. The helper methods consult these in a
 * fixed order that differs per method: the price texts, the version string and the component check
 * try the Preis first, while the gross amount takes the offer first.
 */
using Telvibex.Datamodel.Common;
using System;
using System.Linq;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class Rechnung : ObjBase
    {
        public enum ETypeOfZahlungsbedingung { VorkasseUberweisung = 0, PayPalSofort = 100 }

        public enum ETypeOfRechnung
        {
            ErstRechnung = 10,
            UpgradeRechnung = 15,
            LizenzVerlaengerung = 20
        }

        /// <summary>
        /// Optional; when null, the gross amount is computed from the Preis snapshot instead.
        /// </summary>
        private KaufAngebot _angebot;
        private DateTime _erstelltBzwKaufanfrage;
        /// <summary>
        /// Each nullable DateTime here holds null while its step has no time recorded.
        /// </summary>
        private DateTime? _freigabeEMailVersandt;
        private DateTime? _letzteKopieErstellt;
        private Anschrift _lieferAnschrift;
        private DateTime? _lizenzAktiviert;
        /// <summary>
        /// Only stored; GetRechnungsBruttoBetragDependsOnAngebot takes its own mitMWSt argument
        /// instead of reading this flag.
        /// </summary>
        private bool _mitMehrwertSteuer;
        /// <summary>
        /// Price captured at invoice creation; the price texts, the version string and the
        /// component check read it before the offer.
        /// </summary>
        private Preis _preisByCreateRechnung;
        private Anschrift _rechnungsAnschrift;
        private double _rechnungsBetrag;
        private String _rechnungsNummer;
        private Registrierung _registrierung;
        private ETypeOfRechnung _typeOfRechnung;
        private ETypeOfZahlungsbedingung _typeOfZahlungsbedingung;
        private DateTime? _uebergebenBzwVersandt;
        private String _umsatzSteuerId;
        private DateTime? _zahlungsEingang;
        private String _asJson;

        public KaufAngebot Angebot
        {
            get { return _angebot; }
            set { _angebot = value; }
        }

        public DateTime ErstelltBzwKaufanfrage
        {
            get { return _erstelltBzwKaufanfrage; }
            set { _erstelltBzwKaufanfrage = value; }
        }

        public DateTime? FreigabeEMailVersandt
        {
            get
            {
                return _freigabeEMailVersandt;
            }

            set
            {
                _freigabeEMailVersandt = value;
            }
        }

        public string Language
        {
            get
            {
                return _language;
            }

            set
            {
                _language = value;
            }
        }

        public DateTime? LetzteKopieErstellt
        {
            get
            {
                return _letzteKopieErstellt;
            }

            set
            {
                _letzteKopieErstellt = value;
            }
        }

        public Anschrift LieferAnschrift
        {
            get
            {
                return _lieferAnschrift;
            }

            set
            {
                _lieferAnschrift = value;
            }
        }

        public DateTime? LizenzAktiviert
        {
            get { return _lizenzAktiviert; }
            set { _lizenzAktiviert = value; }
        }

        public Boolean MitMehrwertSteuer
        {
            set { _mitMehrwertSteuer = value; }
            get { return _mitMehrwertSteuer; }
        }
        /// <summary>
        /// Computed on every read by GetPersonAnredeMitName, so it can be null.
        /// </summary>
        public String PersonAnredeMitName
        {
            get
            {
                return GetPersonAnredeMitName();
            }
        }

        public Preis PreisByCreateRechnung
        {
            get
            {
                return _preisByCreateRechnung;
            }

            set
            {
                _preisByCreateRechnung = value;
            }
        }

        /// <summary>
        /// Wenn nicht gleich null, so wird diese Anschrift verwendet, ansonsten die Anschrift der Registrierung.
        /// </summary>
        public Anschrift RechnungsAnschrift
        {
            get
            {
                return _rechnungsAnschrift;
            }

            set
            {
                _rechnungsAnschrift = value;
            }
        }

        public double RechnungsBetrag
        {
            get
            {
                return _rechnungsBetrag;
            }

            set
            {
                _rechnungsBetrag = value;
            }
        }

        public String RechnungsNummer
        {
            get { return _rechnungsNummer; }
            set { _rechnungsNummer = value; }
        }

        public Registrierung Registrierung
        {
            get { return _registrierung; }
            set { _registrierung = value; }
        }

        public Rechnung.ETypeOfRechnung TypeOfRechnung
        {
            get
            {
                return _typeOfRechnung;
            }

            set
            {
                _typeOfRechnung = value;
            }
        }

        public Rechnung.ETypeOfZahlungsbedingung TypeOfZahlungsbedingung
        {
            get
            {
                return _typeOfZahlungsbedingung;
            }

            set
            {
                _typeOfZahlungsbedingung = value;
            }
        }

        public DateTime? UebergebenBzwVersandt
        {
            get
            {
                return _uebergebenBzwVersandt;
            }

            set
            {
                _uebergebenBzwVersandt = value;
            }
        }

        public String UmsatzSteuerId
        {
            get
            {
                return _umsatzSteuerId;
            }

            set
            {
                _umsatzSteuerId = value;
            }
        }

        public DateTime? ZahlungsEingang
        {
            get { return _zahlungsEingang; }
            set { _zahlungsEingang = value; }
        }

        public String AsJson
        {
            get
            {
                return _asJson;
            }

            set
            {
                _asJson = value;
            }
        }

        /// <summary>
        /// Concatenates fixed-width, zero-padded fields: application id (2), Registrierung id (4),
        /// year (4), month (2), day (2), invoice id (4). Example: application 3, Registrierung 57
        /// and invoice 12 give "03" + "0057" + the date digits + "0012", 18 characters in all.
        /// Padding never truncates, so an invoice id of 12345 makes the number 19 characters long.
        /// </summary>
        public static String CreateRechnungNummer(Registrierung registrierung, DateTime dt, long idRechnung)
        {
            try
            {
                return ((int)registrierung.Application.Id).ToString("D2") +
                       registrierung.Id.ToString("D4") +
                       dt.Year.ToString("D4") +
                       dt.Month.ToString("D2") +
                       dt.Day.ToString("D2") +
                       idRechnung.ToString("D4");
            }
            catch
            {
                // Any exception, such as from a null Registrierung or Application, yields an empty
                // string rather than a partial number.
                return string.Empty;
            }
        }

        public bool FuerVersionMitKomponenten()
        {
            // The Preis snapshot wins when present; otherwise the offer's version is checked for
            // any software components.
            if (_preisByCreateRechnung != null)
                return _preisByCreateRechnung.CurrentOrNewVersion.SoftwareKomponenten.Any();
            else return Angebot.VersionOfSoftware.SoftwareKomponenten.Any();
        }

        public string GetPersonAnredeMitName()
        {
            try
            {
                // Prefers the invoice recipient's person; a missing recipient, or one without a
                // Person, falls back to the Vertragspartner.
                var kiRechnungsEmpfaenger = Registrierung.GetKundenKontaktInfoByKontext(KontaktInfo.ETypKontext.RechnungsEMpfaenger);
                if (kiRechnungsEmpfaenger == null || kiRechnungsEmpfaenger.Person == null)
                {
                    var kiVertragspartner = Registrierung.GetKundenKontaktInfoByKontext(KontaktInfo.ETypKontext.Vertragspartner);
                    // Only maennlich gets "Herr"; every other Geschlecht value becomes "Frau".
                    if (kiVertragspartner.Person.Geschlecht == Person.EGeschlecht.maennlich)
                        return "Herr " + kiVertragspartner.Person.Name;
                    else return "Frau " + kiVertragspartner.Person.Name;
                }
                else
                {
                    if (kiRechnungsEmpfaenger.Person.Geschlecht == Person.EGeschlecht.maennlich)
                        return "Herr " + kiRechnungsEmpfaenger.Person.Name;
                    else return "Frau " + kiRechnungsEmpfaenger.Person.Name;
                }

            }
            catch (Exception e)
            {
                // Any exception, e.g. when there is no Vertragspartner or no Registrierung,
                // returns null, so callers such as PersonAnredeMitName must handle null.
                return null;
            }
        }

        public string GetPreisDetails()
        {
            // German text: the Preis snapshot's PreisDetails if non-empty, else the offer's German
            // label, else null when neither exists.
            var x = PreisByCreateRechnung?.PreisDetails;
            if (string.IsNullOrEmpty(x))
                x = Angebot?.GetPreisDetails(true);
            return x;
        }

        public string GetPreisDetails(bool deCulture)
        {
            // Only false selects English; true uses the German path.
            if (!deCulture)
                return GetPreisDetailsEn();
            return GetPreisDetails();
        }

        public string GetPreisDetailsEn()
        {
            // Same fallback as the German version, but with PreisDetailsEn and the offer's English
            // label.
            var x = PreisByCreateRechnung?.PreisDetailsEn;
            if (string.IsNullOrEmpty(x))
                x = Angebot?.GetPreisDetails(false);
            return x;
        }

        public double GetRechnungsBruttoBetragDependsOnAngebot(bool mitMWSt, double mehrwertSteuerProzent)
        {
            // An attached offer takes precedence, with its discounted PreisRabatt as the net
            // amount; without one, PreisInEuro of the Preis snapshot is used. The VAT rate is
            // passed only when mitMWSt is true, otherwise 0.
            if (_angebot != null)
                return Preis.GetBruttoPreis(_angebot.PreisRabatt, mitMWSt ? mehrwertSteuerProzent : 0d);
            return Preis.GetBruttoPreis(_preisByCreateRechnung.PreisInEuro, mitMWSt ? mehrwertSteuerProzent : 0d);
        }

        public string GetVersionStringOfRechnungOderAngebot()
        {
            // Version string from the Preis snapshot if non-empty, else from the offer; null when
            // neither is available.
            if (!string.IsNullOrEmpty(PreisByCreateRechnung?.CurrentOrNewVersion?.Version))
                return PreisByCreateRechnung?.CurrentOrNewVersion?.Version;
            return Angebot?.VersionOfSoftware?.Version;
        }

        public String StatusInfo(bool deCulture)
        {
            // The date uses DateTime's default format for the current culture whatever deCulture
            // is; deCulture only picks the "from" or "vom" prefix.
            if (!deCulture)
                return string.Format("from {0}", ErstelltBzwKaufanfrage);
            return string.Format("vom {0}", ErstelltBzwKaufanfrage);
        }

        /// <summary>
        /// Defaults to "de"; field initializers run before the constructor body wherever the field
        /// is declared in the class.
        /// </summary>
        private String _language = "de";
    }
}
