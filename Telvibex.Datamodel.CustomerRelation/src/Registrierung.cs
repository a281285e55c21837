/*
 * Models a customer's registration for one software application: login data, registration status,
 * install counters, licence-file download time and the linked Kunde. Helper methods map either a
 * product short text or the linked application's name to an EApplication value. They also read
 * contact data from the customer's KontaktInformationen, picking entries by context. The licensee
 * text is built on these lookups: GetLizenznehmer takes the billing-address contact, uses its
 * person's full name and appends the company name from GetFirmenName. The contact lookups return
 * null when the customer or its contact list is missing or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvibex.Constants;
using Telvibex.Datamodel.Common;
using static Telvibex.Datamodel.Common.KontaktInfo;
using static Telvibex.Datamodel.CustomerRelation.Registrierung;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class Registrierung : ObjBase
    {
        /// <summary>
        /// PolTolerancesAc is an alias with the same value 15 as PolTolerancesAC, so both names
        /// compare equal.
        /// </summary>
        public enum EApplication : int
        {
            PolTolerances   = 10,
            PolTolerancesAC = 15,
            PolTolerancesAc = PolTolerancesAC,
            PolGear         = 20,
            PolSelec        = 30,
            PolCycleTime    = 40,
            PolMould        = 50,
            PolRecyc        = 60,
            PolPartDesign   = 70,
            PolData         = 80,
        }
        /// <summary>
        /// Deaktiviert sits apart at 100 from the three progress states; GetStatusAsText has a
        /// label for each of the four.
        /// </summary>
        public enum EStatusRegistrierung : int
        {
            Erfasst = 10,
            WarteAufBestaetigung = 20,
            Bestaetigt = 30,
            Deaktiviert = 100
        }

        private string _abschlussCode;
        public string AbschlussCode
        {
            get { return _abschlussCode; }
            set { _abschlussCode = value; }
        }

        private TelvibexApplication _application;
        public TelvibexApplication Application
        {
            get { return _application; }
            set { _application = value; }
        }
        private int _countInstallResets;
        public int CountInstallResets
        {
            get { return _countInstallResets; }
            set { _countInstallResets = value; }
        }

        private int _countInstallUpdate;
        public int CountInstallUpdate
        {
            get { return _countInstallUpdate; }
            set { _countInstallUpdate = value; }
        }
        private Kunde _kunde;
        public Kunde Kunde
        {
            get { return _kunde; }
            set { _kunde = value; }
        }
        /// <summary>
        /// New registrations default to German until a language is set.
        /// </summary>
        private string _language = "de";
        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }
        private DateTime? _lastInstallUpdate;
        public DateTime? LastInstallUpdate
        {
            get { return _lastInstallUpdate; }
            set { _lastInstallUpdate = value; }
        }
        private DateTime? _licensefileDownloaded;
        public DateTime? LicensefileDownloaded
        {
            get { return _licensefileDownloaded; }
            set { _licensefileDownloaded = value; }
        }

        private bool _newsLetter;
        public bool NewsLetter
        {
            get { return _newsLetter; }
            set { _newsLetter = value; }
        }

        private string _pwd;
        public string Password
        {
            get { return _pwd; }
            set { _pwd = value; }
        }
        private EApplication _registerForApplication;
        public EApplication RegisterForApplication
        {
            get { return _registerForApplication; }
            set { _registerForApplication = value; }
        }
        private EStatusRegistrierung _regStatus;
        public EStatusRegistrierung RegStatus
        {
            get { return _regStatus; }
            set { _regStatus = value; }
        }
        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        /// <summary>
        /// Matches by substring, so a text that only contains a product name, for example with a
        /// suffix, still resolves. The PolTolerances-AC check must come before PolTolerances,
        /// because the longer text also contains the shorter one and would otherwise map to 10
        /// instead of 15. PolGear and PolRecyc have no text here, and any unmatched text throws.
        /// </summary>
        public static EApplication GetApplicationEnumValueByShortText(string softwareShortText)
        {
            if (softwareShortText.Contains("PolCycleTime"    )) { return EApplication.PolCycleTime; }
            if (softwareShortText.Contains("PolSelec"        )) { return EApplication.PolSelec; }
            if (softwareShortText.Contains("PolTolerances-AC")) { return EApplication.PolTolerancesAC; }
            if (softwareShortText.Contains("PolTolerances"   )) { return EApplication.PolTolerances; }
            if (softwareShortText.Contains("PolPartDesign"   )) { return EApplication.PolPartDesign; }
            if (softwareShortText.Contains("PolData"         )) { return EApplication.PolData; } 
            if (softwareShortText.Contains("PolMould"        )) { return EApplication.PolMould; } 
            throw new Exception("Kurztext (noch) nicht berücksichtigt!");
        }

        /// <summary>
        /// Delegates to the linked customer, so the customer must be set before calling.
        /// </summary>
        public string GetEMailByKontaktinfoKontext(ETypKontext? eTypKontext)
        {
            return _kunde.GetEMailByKontaktinfoKontext(eTypKontext);
        }
        /// <summary>
        /// Takes Name1 of the billing-address contact and falls back to the work contact when that
        /// is null or empty. Any exception yields null instead, including the one SingleOrDefault
        /// throws when a context occurs more than once.
        /// </summary>
        public string GetFirmenName()
        {
            try
            {
                var name = GetKundenKontaktInfoByKontext(ETypKontext.RechnungsAnschrift)?.WohnOrtOderFirmenAnschrift?.Name1;
                if (string.IsNullOrEmpty(name))
                {
                    name = GetKundenKontaktInfoByKontext(ETypKontext.Arbeit)?.WohnOrtOderFirmenAnschrift?.Name1;
                }
                return name;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when there is no customer or it has no contact infos;
        /// otherwise it returns the matching entries, which may be none.
        /// </summary>
        public List<KontaktInfo> GetKontaktInfosByKontext(ETypKontext? kontext)
        {
            if (_kunde?.KontaktInformationen == null) { return null; }
            if (!_kunde.KontaktInformationen.Any()) { return null; }
            return _kunde.KontaktInformationen.Where(m => m.TypeOfKontext == kontext).ToList();
        }
        /// <summary>
        /// Expects at most one contact info per context: SingleOrDefault returns null for none and
        /// throws for two or more.
        /// </summary>
        public KontaktInfo GetKundenKontaktInfoByKontext(ETypKontext? kontext)
        {
            if (_kunde?.KontaktInformationen == null) { return null; }
            if (!_kunde.KontaktInformationen.Any()) { return null; }
            return _kunde.KontaktInformationen.SingleOrDefault(m => m.TypeOfKontext == kontext);
        }
        /// <summary>
        /// Compares the linked application's exact name with the software-name constants. Unlike
        /// the short-text mapping, it covers PolRecyc but not PolData, and any other name throws.
        /// The application must be set.
        /// </summary>
        public EApplication GetRegisterForApplicationByAppName()
        {
            if (_application.Name == DataModelKeys.Software_PolCyleTime_Name    ) { return EApplication.PolCycleTime; }
            if (_application.Name == DataModelKeys.Software_PolSelec_Name       ) { return EApplication.PolSelec; }
            if (_application.Name == DataModelKeys.Software_PolRecyc_Name       ) { return EApplication.PolRecyc; } 
            if (_application.Name == DataModelKeys.Software_PolTolerances_Name  ) { return EApplication.PolTolerances; }
            if (_application.Name == DataModelKeys.Software_PolTolerancesAC_Name) { return EApplication.PolTolerancesAC; }
            if (_application.Name == DataModelKeys.Software_PolPartDesign_Name  ) { return EApplication.PolPartDesign; }
            if (_application.Name == DataModelKeys.Software_PolMould_Name       ) { return EApplication.PolMould; } 
            throw new Exception("Name (noch) nicht berücksichtigt!");
        }

        /// <summary>
        /// deCulture picks German over English text; a status value outside the four named ones
        /// returns null.
        /// </summary>
        public string GetStatusAsText(bool deCulture)
        {
            switch (RegStatus)
            {
                case EStatusRegistrierung.Bestaetigt: return deCulture ? "bestätigt / erfolgreich abgeschlossen" : "confirmed / successfully completed";
                case EStatusRegistrierung.Erfasst: return deCulture ? "erfasst" : "created";
                case EStatusRegistrierung.Deaktiviert: return deCulture ? "deaktiviert" : "deactivated";
                case EStatusRegistrierung.WarteAufBestaetigung: return deCulture ? "warten auf Bestätigung" : "awaiting confirmation";
            }
            return null;
        }
        /// <summary>
        /// An exception from the contact lookup, such as a duplicated billing context, is not
        /// caught here.
        /// </summary>
        public string GetLizenznehmer()
        {
            var ki = GetKundenKontaktInfoByKontext(ETypKontext.RechnungsAnschrift);
            return GetLizenznehmerWithNameOfCompanyIfExists(ki);
        }
        /// <summary>
        /// Returns null without a person name; otherwise it appends the company in brackets when
        /// there is one, so full name A B with company X gives A B (X). The company always comes
        /// from the customer's billing or work contact, not from ki.
        /// </summary>
        public string GetLizenznehmerWithNameOfCompanyIfExists(KontaktInfo ki)
        {
            var name = ki?.Person?.FullName;
            if (string.IsNullOrWhiteSpace(name)) { return null; }

            var firma = GetFirmenName();
            if (string.IsNullOrWhiteSpace(firma)) { return name; }

            return $"{name} ({firma})";
        }
        public Kunde GetKunde()
        {
            return _kunde;
        }
    }
}
