/*
 * Gathers the fixed string keys the data model uses for application properties, units, material
 * and processing properties, processes, install info, machine properties and software names, plus
 * two integer codes for recycling addition rules. GetConstantsDefinitions uses reflection to list
 * every declared field as a pair of field name and value. Adding a field here therefore adds an
 * entry to that list with no other change. Editing a value changes what the list reports and what
 * any string comparison against that field matches.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Telvibex.Datamodel.Common
{
    /// <summary>
    /// No field depends on an instance; GetConstantsDefinitions creates instances just to pass them
    /// to FieldInfo.GetValue.
    /// </summary>
    public class Definitions
    {
        #region Public consts

        #region AnwendungsEigenschaften

        /// <summary>
        /// Names of application properties. The values contain spaces, hyphens and an umlaut, so
        /// any match against them must use the exact text.
        /// </summary>
        public const string AnwendungsEigenschaft_DeformationsCharakterisitik = "Deformations-Charakteristik";
        public const string AnwendungsEigenschaft_WerkstoffZuordnung = "Werkstoff-Zuordnung";
        public const string AnwendungsEigenschaft_EModul = "E-Modul";
        public const string AnwendungsEigenschaft_MitReibkraftMinderndenZusaetzen = "Polymer mit reibkraftmindernden Zusätzen";
        #endregion

        #region Einheiten

        /// <summary>
        /// Unit keys come in two forms: spelled-out keys such as "GradCelcius" or "Prozent", and
        /// symbol text such as "g/cm³" or "N/mm•K•√s". The symbols use non-ASCII characters
        /// (superscript digits, the bullet, μ, √), so a lookup written with ASCII look-alikes such
        /// as "^3" or "*" will not match.
        /// </summary>
        public const string Einheit_1000GrammProMol = "10000gProMol";
        public const string Einheit_100mlProGramm = "100mlProGramm";
        public const string Einheit_10Hoch3 = "10³";
        public const string Einheit_10Hoch3GrammProMol = "10³ g/mol";
        public const string Einheit_dPaMalSekundeMal1000 = "dPa•s•1000";
        public const string Einheit_GradCelcius = "GradCelcius";
        public const string Einheit_Euro = "Euro";
        public const string Einheit_GrammPro10Min = "g/10 min";
        public const string Einheit_GrammProKubikCm = "g/cm³";
        public const string Einheit_KubikCmProGramm = "cm³/g";

        public const string Einheit_GrammProMin = "g/min";

        public const string Einheit_GrammProMolMal1000 = "g/mol•1000";
        public const string Einheit_Jule = "J";
        public const string Einheit_JuleProKubikCm = "J/cm³";
        public const string Einheit_JuleProKubikCmMalKelvin = "J/cm³•K";
        public const string Einheit_JuleProMeter = "J/m";
        public const string Einheit_KiloJuleProQuadMeter = "kJ/m²";
        public const string Einheit_KiloNewton = "kN";
        public const string Einheit_KiloPProZentimeter = "kp/cm";
        public const string Einheit_MegaNewtonProQuadrMillimeter = "MN/mm²";
        public const string Einheit_MilliJuleProQuadrMillimeter = "mJ/mm²";
        public const string Einheit_MegaPascal = "MPa";
        public const string Einheit_Millimeter = "mm";
        public const string Einheit_Minuten = "min";
        public const string Einheit_My = "μ";
        public const string Einheit_Newton = "N";
        public const string Einheit_NewtonMeter = "Nm";
        public const string Einheit_NewtonMillimterProQuadrMillimeter = "Nmm/mm²";
        public const string Einheit_NewtonProMillimeterProKelvinProWurzelSekunde = "N/mm•K•√s";
        public const string Einheit_NewtonZentimeterProQuadrZentimeter = "Ncm/cm²";
        public const string Einheit_NProQuadrMillimeter = "N/mm²";
        public const string Einheit_PascalMalSekunde = "Pa•s";
        public const string Einheit_Prozent = "Prozent";
        public const string Einheit_Sekunde = "s";
        public const string Einheit_Skalenteile = "Skt";
        public const string Einheit_WattProMeterMalKelvin = "W/m•K";

        #endregion

        #region Materialeigenschaften
        /// <summary>
        /// A value is not always its field name in another form: StoffEigenschaft_Bruchdehnung
        /// holds "BruchDehnung" and StoffEigenschaft_Brinelhaerte holds "Brinellhärte". Compare
        /// against the value, never against text guessed from the name.
        /// </summary>
        public const string StoffEigenschaft_Arbeitsaufnahme = "Arbeitsaufnahme";
        public const string StoffEigenschaft_Biegefestigkeit = "Biegefestigkeit";
        public const string StoffEigenschaft_Biegespannung = "Biegespannung";
        public const string StoffEigenschaft_AnteilfaktorFürSättigungsfeuchte = "AnteilfaktorFürSättigungsfeuchte";
        public const string StoffEigenschaft_BrandklasseUL94 = "Brandklasse nach UL94";
        public const string StoffEigenschaft_Brinelhaerte = "Brinellhärte";
        public const string StoffEigenschaft_Bruchdehnung = "BruchDehnung";
        public const string StoffEigenschaft_Bruchschwingspielzahl = "Bruchschwingspielzahl";
        public const string StoffEigenschaft_Bruchspannung = "Bruchspannung";
        public const string StoffEigenschaft_BruchzeitESCR = "Bruchzeit (ESCR)";
        public const string StoffEigenschaft_DaempfungsFaktor = "Daempfungsfaktor";
        public const string StoffEigenschaft_Dichte = "Dichte";
        public const string StoffEigenschaft_Dielektrizitätskonstante = "Dielektrizitätskonstante";
        public const string StoffEigenschaft_DurchstossArbeit = "Durchstoßarbeit";
        /// <summary>
        /// Two separate modulus keys, "E0-Modul" and "E-Modul (sonstige)".
        /// AnwendungsEigenschaft_EModul holds plain "E-Modul", a third distinct string, so none of
        /// the three matches another.
        /// </summary>
        public const string StoffEigenschaft_EModul_0 = "E0-Modul";
        public const string StoffEigenschaft_EModul_Sonstige = "E-Modul (sonstige)";
        public const string StoffEigenschaft_ErstarrungsTemperatur = "ErstarrungsTemperatur";
        public const string StoffEigenschaft_FliessTemperatur = "FliessTemperatur";
        public const string StoffEigenschaft_Fliessweg = "Fließweg";
        public const string StoffEigenschaft_Fuellindex = "Füllindex";
        public const string StoffEigenschaft_GewichtsmittelDerMolmasse = "Gewichtsmittel der Molmasse";
        public const string StoffEigenschaft_GlasTemperatur = "GlasTemperatur";
        public const string StoffEigenschaft_Grenzviskositaet = "Grenzviskosität";
        public const string StoffEigenschaft_Kerbschlagbiegefestigkeit = "Kerbschlagbiegefestigkeit";
        public const string StoffEigenschaft_KerbschlagZaehigkeit = "Kerbschlagzähigkeit";
        public const string StoffEigenschaft_KristallinerAnteil = "Kristalliner Anteil";
        public const string StoffEigenschaft_KugeldruckHaerte = "Kugeldruckhärte";
        public const string StoffEigenschaft_KWertFikentscher = "K-Wert (Fikentscher)";
        public const string StoffEigenschaft_MassToleranz = "Maßtoleranz";
        public const string StoffEigenschaft_MechanVerlustfaktor23C = "MechanischerVerlustfaktor23C";
        public const string StoffEigenschaft_Molekulargewicht = "Molekulargewicht";
        public const string StoffEigenschaft_Molmasse = "Molmasse";
        public const string StoffEigenschaft_Quellungsgrad = "Quellungsgrad";
        public const string StoffEigenschaft_QuerKontraktionsZahl = "QuerKontraktionsZahl";
        public const string StoffEigenschaft_Reibwert = "Reibwert";
        public const string StoffEigenschaft_ReissDehnung = "Reißdehnung";
        public const string StoffEigenschaft_ReissFestigkeit = "Reißfestigkeit";
        public const string StoffEigenschaft_Schaedigungsarbeit = "Schädigungsarbeit";
        public const string StoffEigenschaft_SchaedigungsKraft = "Schädigungskraft";
        public const string StoffEigenschaft_ScheinbareViskositaet = "scheinbare Viskosität";
        public const string StoffEigenschaft_SchlagbiegeZaehigkeit = "Schlagbiegezähigkeit";
        public const string StoffEigenschaft_SchlagZaehigkeit = "Schlagzähigkeit";
        public const string StoffEigenschaft_SchlagzugZaehigkeit = "Schlagzugzähigkeit";
        public const string StoffEigenschaft_Schmelzindex = "Schmelzindex";
        /// <summary>
        /// A key of its own, separate from the general "Schmelzindex" entry, so the two never match
        /// each other.
        /// </summary>
        public const string StoffEigenschaft_SchmelzindexMFR190_5 = "Schmelzindex MFR 190/5";
        public const string StoffEigenschaft_SchmelzTemperatur = "SchmelzTemperatur";
        public const string StoffEigenschaft_Schmelzwaerme = "SchmelzWaerme";
        public const string StoffEigenschaft_Schwindung = "Schwindung";
        public const string StoffEigenschaft_SekandenModul = "Sekantenmodul";
        public const string StoffEigenschaft_ShoreHaerte = "ShoreHaerte";
        public const string StoffEigenschaft_SpezVolumenImSchmelzZustand = "SpezVolumenImSchmelzZustand";
        public const string StoffEigenschaft_SpezWaermekapazitaet23GradC = "SpezWaermekapazitaet23GradC";
        public const string StoffEigenschaft_SpezWaermekapazitaetSchmelze = "SpezWaermekapazitaetSchmelze";
        public const string StoffEigenschaft_Sphaerolitdurchmesser = "Sphärolitdurchmesser";
        public const string StoffEigenschaft_Streckdehnung = "Streckdehnung";
        public const string StoffEigenschaft_StreckgrenzDehnung = "StreckgrenzDehnung";
        public const string StoffEigenschaft_Streckspannung = "Streckspannung";
        public const string StoffEigenschaft_ThermischeStabilitaet = "thermische Stabilität";
        public const string StoffEigenschaft_VicatErweichungspunkt = "Vicat Erweichungspunkt";
        public const string StoffEigenschaft_Viskositaet = "Viskosität";
        public const string StoffEigenschaft_WaermeEindringZahl = "WaermeEindringZahl";
        public const string StoffEigenschaft_WaermeLeitfaehigkeit23C = "Waermeleitfaehigkeit23C";
        public const string StoffEigenschaft_WaermeLeitfaehigkeitErstarrung = "WaermeleitfaehigkeitErstarrung";
        public const string StoffEigenschaft_WaermeLeitfaehigkeitSchmelze = "WaermeleitfaehigkeitSchmelze";
        public const string StoffEigenschaft_WerkzeugVerschleissFaktor = "WerkzeugVerschleissFator";
        public const string StoffEigenschaft_Zugfestigkeit = "Zugfestigkeit";
        public const string StoffEigenschaft_ZulFlankenpressung = "zul. Flankenpressung";
        public const string StoffEigenschaft_ZulZahnfussSpannung = "zul. Zahnfußspannung";
        public const string StoffEigenschaft_ZulaessigeAlterungsTemperaturAbhVonWarmlagerungszeit = "zul. Alterungs-Temperatur";
        public const string StoffEigenschaft_ZulaessigeWarmlagerungszeit = "zul. Warmlagerungszeit";
        public const string StoffEigenschaft_WaermeFormbestTemperatur = "WaermeFormbestTemperatur";

        #endregion

        #region Verarbeitungsdaten

        /// <summary>
        /// Keys for processing properties; the processing methods follow.
        /// </summary>
        public const string VerarbEigenschaft_KonturTemperatur = "KonturTemperatur";
        public const string VerarbEigenschaft_MasseTemperatur = "MasseTemperatur";
        public const string VerarbEigenschaft_MindestEinspritzdruck = "MindestEinspritzdruck";
        public const string VerarbEigenschaft_Verarbeitungsschwindung = "Verarbeitungsschwindung";

        /// <summary>
        /// Names of processing methods, one per process. The values are ASCII spellings without
        /// umlauts or ß.
        /// </summary>
        public const string Verfahren_Extrusion = "Extrusion";
        public const string Verfahren_Fliesspressen = "Fliesspressen";
        public const string Verfahren_Formpressen = "Formpressen";
        public const string Verfahren_Pressen = "Pressen";
        public const string Verfahren_Spritzgiessen = "Spritzgiessen";
        public const string Verfahren_Spritzpressen = "Spritzpressen";
        public const string Verfahren_Walzen = "Walzen";

        #endregion

        #region Customer Install Info
        /// <summary>
        /// From here on the keys are static fields rather than const. They can be reassigned at run
        /// time, and GetConstantsDefinitions reads whatever value each field holds when it runs.
        /// </summary>
        public static string Customer_InstallInfo_HarddiskId = "InstallHarddiskId";
        public static string Customer_InstallInfo_MacAdress = "InstallInfoMacAdress";

        #region Maschinen Eigenschaften

        /// <summary>
        /// Machine property keys. Hubvolumen below belongs to the same group although it sits
        /// outside this nested region; regions only affect editor folding.
        /// </summary>
        public static string MaschinenEigenschaft_SchliessKraft = "SchliessKraft";
        public static string MaschinenEigenschaft_SpritzEinheit = "Spritzeinheit";
        public static string MaschinenEigenschaft_Trockenlaufzeit = "Trockenlaufzeit";

        #endregion


        public static string MaschinenEigenschaft_Hubvolumen = "Hubvolumen";

        #endregion

        #region Software

        /// <summary>
        /// Software product names. TelvibexApplication.GetSoftwareKuerzel maps several of these,
        /// ignoring case, to short codes. Software_PolCyleTime_Name holds "PolCycleTime", which is
        /// the text that mapping compares against.
        /// </summary>
        public static string Software_PolCyleTime_Name = "PolCycleTime";

        public static string Software_PolData_Name = "PolData";

        public static string Software_PolGear_Name = "PolGear";

        public static string Software_PolMould_Name = "PolMould";

        public static string Software_PolPartDesign_Name = "PolPartDesign";

        public static string Software_PolRecyc_Name = "PolRecyc";

        public static string Software_PolSelec_Name = "PolSelec";

        public static string Software_PolTolerances_Name = "PolTolerances";

        /// <summary>
        /// Contains a hyphen. GetSoftwareKuerzel maps it to "PTAC", which is distinct from the code
        /// for "PolTolerances".
        /// </summary>
        public static string Software_PolTolerancesAC_Name = "PolTolerances-AC";

        #endregion

        #region SoftwareKomponenten

        public static string SoftwareKomponente_KunststoffFormmasseDaten = "Kunststoff-Formassedaten";

        #endregion

        #region Recycling

        /// <summary>
        /// Integer codes 1 and 2 for the two recycling addition rules. GetConstantsDefinitions
        /// casts each field value with "as string", so these two appear in its list with a null
        /// value.
        /// </summary>
        public const int Recycling_Additionsregel_Linear = 1;
        public const int Recycling_Additionsregel_Logarithmisch = 2;

        #endregion

        #endregion

        #region Static Methods

        #region Constants related

        /// <summary>
        /// Walks every field declared directly on Definitions, const and static, public and private
        /// alike, and pairs the field's name with its string value. Example: the entry for
        /// Einheit_Millimeter is ("Einheit_Millimeter", "mm"). A non-string field, such as a
        /// recycling int, yields a null value rather than an error.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetConstantsDefinitions()
        {
            List<KeyValuePair<string, string>> tmp = new List<KeyValuePair<string, string>>();

            foreach (FieldInfo f in typeof(Definitions).GetTypeInfo().DeclaredFields)
            {
                // A fresh instance is made for each field. Const and static fields ignore the
                // instance passed to GetValue, so the object given does not change the value read.
                Definitions obj = new Definitions();
                object o = f.GetValue(obj);

                // "as string" gives null for the int fields instead of throwing, which keeps the
                // loop going over every field.
                string value = o as string;

                tmp.Add(new KeyValuePair<string, string>(f.Name, value));
            }

            return tmp;
        }
        #endregion

        #endregion
    }
}
