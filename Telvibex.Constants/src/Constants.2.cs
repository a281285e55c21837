/*
 * Holds the program's shared fixed values: physical constants, HTTP context keys,
 * connection-string names, an email pattern, unit, property and process keys used to parse web
 * input and match stored data, and enums for licensing, users and payment, plus a
 * German-to-English table of chart captions. Apart from the nested enums, one method and one
 * property, every member is a const or static field that callers read directly by name. The
 * abstract classes cannot be instantiated directly and only group members under a class name.
 * DataModelKeys.GetConstantsDefinitions walks that class's own fields by reflection and returns
 * name/value pairs, so any field added there also appears in its result. The caption table is
 * built once by its class's static initializer and then handed out as that same instance.
 */
namespace Telvibex.Constants
{
  using System.Collections.Generic;
  using System.Reflection;

  /// <summary>
  /// Each const value here is copied into the calling assembly when that assembly is compiled, so a
  /// changed value reaches other assemblies only after they are rebuilt.
  /// </summary>
  public abstract class Phys
  {
    /// <summary>
    /// 9.810 m/s² --> (Quelle Macro_I.bas, Einsteigermacros
    /// </summary>
    public const double Erdbeschleunigung = 9.81;

    /// <summary>
    /// Quelle: https://de.wikipedia.org/wiki/Allgemeine_Gasgleichung
    /// </summary>
    public const double UniverselleGaskonstante = 8.31446;

    /// <summary>
    /// Korrelationswert --> Lagerungsneutrale Luftfeuchtigkeit bei Luftklima von 20% rel. Feuchte
    /// </summary>
    public const double KORRELATIONSWERT_ABS_LUFTFEUCHTIGKEIT_FÜR_WASSERLAGERUNG = 20.0;
  }

  /// <summary>
  /// Mixes two kinds of members: the static string fields are read at run time and can be
  /// reassigned by any code, while the const strings are fixed at compile time and copied into each
  /// caller.
  /// </summary>
  public abstract class Sonst
  {
    #region Statische Definitionen für die Software-Komponenten und  LEGACY-APPs

    /// <summary>
    /// Der Name der Computer-Software-Komponente (z.B. LEGACY_APP) Basis-Modul
    /// vgl. auch LEGACY_APP_Polymerservice.Models.JsDataModels.StammDaten_JsDataModel
    /// </summary>
    public static string Software_Komponente_Key_BasisModul = "Basis-Modul";

    /// <summary>
    /// Der Name der Computer-Software-Komponente HandelsProdukte-DB
    /// vgl. auch HandelsProdukte-DB.Models.Import.ProduktListen_0_Init_JsDataModel
    /// </summary>
    public static string Software_Komponente_Key_Handelsprodukte = "HandelsProdukte-DB";

    #endregion

    /// <summary>
    /// Wert für eine leere Benutzer- Hilfetextanzeige
    /// </summary>
    public const string EmptyHtmlString = "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><meta charset=\"utf-8\"/></head><body></body></html> ";


    /// <summary>
    /// Ein leeres Rich-Text- Dokument 
    /// </summary>
    public const string EmptyRtfString = @"{\rtf1\ansi\ansicpg1252\deff0\nouicompat\deflang1031}";

    #region Http- Context-Keys zum PostBack-Aufruf des Polymerservice- Controllers

    /// <summary>
    /// The string value, not the constant's name, is what gets stored and looked up, so two
    /// constants with equal values would address the same context entry; the five values in this
    /// region are all distinct.
    /// </summary>
    public const string HTTP_CONTEXT_ALL_POSSIBLE_ABLAUFENDE_LIZENZEN = "allPossibleAblaufendeLizenzen";

    public const string HTTP_CONTEXT_ALL_DATA_FOR_NEWS_EMAIL = "allDataForNewsEmail";

    public const string HTTP_CONTEXT_CREATE_PDF = "createPdf";

    public const string HTTP_CONTEXT_TRY_TOSEND_ABLAUFERINNERUNGEN = "TryToSendAblaufErinnerungen";

    public const string HTTP_CONTEXT_TRY_TOSEND_NEWS_EMAIL = "TryToSendNewsEMail";

    #endregion

    #region RegEx für EMail

    /// <summary>
    /// Anchored with ^ and $, so the whole input must match: one or more characters from the
    /// local-part class, an @, a domain of letters, digits, dots or hyphens, then a final dot and
    /// at least two ASCII letters. Because group 2 may itself contain dots and backtracks, it takes
    /// everything up to the last dot, and group 3 only the letters after it. A one-letter ending
    /// after the last dot, a space anywhere or a non-ASCII letter such as an umlaut makes the match
    /// fail.
    /// </summary>
    public const string PATTERN_EMAIL_VALIDIERUNG = @"^([a-zA-Z0-9._%+-]{1,})@([a-zA-Z0-9.-]{1,})\.([a-zA-Z]{2,})$";

    #endregion


    #region Namen für die Connection-Strings des Webconfig

    /// <summary>
    /// Connection-String- Name der DB für die HandelsProdukte
    /// </summary>
    public const string CONN_STRING_NAME_HANDELSPRODUKTE = "ProducersProducts";

    /// <summary>
    /// Connection-String- Name der DB für die Stammdaten
    /// </summary>
    public const string CONN_STRING_NAME_POLTOLERANCES_STAMMDATEN = "PolTolerancesStammdaten";

    /// <summary>
    /// Connection-String- Name der DB für die Werkstoffdaten
    /// </summary>
    public const string CONN_STRING_NAME_POLSELEC = "PolSelec";

    #endregion
  }


  /// <summary>
  /// Anzeige-Namen von Einheiten, Eigenschaften, Verfahren, ... --> die für die Parsierung der Web-Eingabedaten genutzt werden können
  /// sowie in den Datenbanken gespeichert sind  
  /// </summary>
  public class DataModelKeys
  {
    #region Einheiten zur Parsierung der Web-Base-Inputs

    public const string Einheit_1000GrammProMol = "10000gProMol";

    public const string Einheit_100mlProGramm = "100mlProGramm";

    /// <summary>
    /// Contains a superscript three, not an ASCII digit, so input written with "10^3" or "103" does
    /// not equal this key; whole-string comparison needs the exact same characters.
    /// </summary>
    public const string Einheit_10Hoch3 = "10³";

    public const string Einheit_10Hoch3GrammProMol = @"10³ g/mol";

    /// <summary>
    /// The separators in this and the other compound units are a bullet character, so input that
    /// uses a middle dot, an asterisk or a period between the factors does not match.
    /// </summary>
    public const string Einheit_dPaMalSekundeMal1000 = "dPa•s•1000";

    public const string Einheit_Euro = "Euro";

    public const string Einheit_GradCelcius = "GradCelcius";

    /// <summary>
    /// The space before "min" is part of the key, so "g/10min" without it is a different string.
    /// </summary>
    public const string Einheit_GrammPro10Min = "g/10 min";

    public const string Einheit_GrammProKubikCm = "g/cm³";

    public const string Einheit_GrammProMin = "g/min";

    public const string Einheit_GrammProMolMal1000 = "g/mol•1000";

    public const string Einheit_Jule = "J";

    public const string Einheit_JuleProKubikCm = "J/cm³";

    public const string Einheit_JuleProKubikCmMalKelvin = "J/cm³•K";

    public const string Einheit_JuleProMeter = "J/m";

    public const string Einheit_KiloJuleProQuadMeter = "kJ/m²";

    public const string Einheit_KiloNewton = "kN";

    public const string Einheit_KiloPProZentimeter = @"kp/cm";

    public const string Einheit_KubikCmProGramm = "cm³/g";

    public const string Einheit_MegaNewtonProQuadrMillimeter = "MN/mm²";

    public const string Einheit_MegaPascal = "MPa";

    public const string Einheit_MilliJuleProQuadrMillimeter = "mJ/mm²";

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


    #region Maschinen-Eigenschaften zur Parsierung der Web-Base-Inputs

    /// <summary>
    /// Static rather than const, but GetConstantsDefinitions reads declared fields of every kind,
    /// so these fields appear in its result just like the const ones.
    /// </summary>
    public static string MaschinenEigenschaft_SchliessKraft = "SchliessKraft";

    public static string MaschinenEigenschaft_SpritzEinheit = "Spritzeinheit";

    public static string MaschinenEigenschaft_Trockenlaufzeit = "Trockenlaufzeit";

    public static string MaschinenEigenschaft_Hubvolumen = "Hubvolumen";

    #endregion


    #region Software-Eigenschaften zur Parsierung der Web-Base-Inputs
    /// <summary>
    /// Six of these values are equal to the software names in Apps, and "PolSelec" also equals
    /// Sonst.CONN_STRING_NAME_POLSELEC; they are separate fields, so changing one leaves the others
    /// unchanged.
    /// </summary>
    public static string Software_PolCyleTime_Name = "PolCycleTime";

    public static string Software_PolData_Name = "PolData";

    public static string Software_PolGear_Name = "PolGear";

    public static string Software_PolMould_Name = "PolMould";

    public static string Software_PolPartDesign_Name = "PolPartDesign";

    public static string Software_PolRecyc_Name = "PolRecyc";

    public static string Software_PolSelec_Name = "PolSelec";

    public static string Software_PolTolerances_Name = "PolTolerances";

    public static string Software_PolTolerancesAC_Name = "PolTolerances-AC";
    #endregion


    #region Computer-Software-Komponenten zur Parsierung des Verweises aus der Lizenzdatei 

    /// <summary>
    /// Der Name der Software-Komponente Formmasssedaten.Kunststoff 
    /// vgl. auch Polymerservice.Models.LizenzModelClasses.PrepareJSonForAblaufErinnerungsMail
    /// vgl. auch Polymerservice.Controllers.Licensem.CreateLicenseDocument(out string licenseFilePath)
    /// </summary>
    public static string SoftwareKomponente_KunststoffFormmasseDaten = "Kunststoff-Formassedaten";

    #endregion


    #region Customer- InstallationInfo zur Parsierung der Lizenzdaten

    /// <summary>
    /// vgl. Polymerservice.Controllers.Licensem.CreateLicenseDocument(out string licenseFilePath)
    /// </summary>
    public static string Customer_InstallInfo_HarddiskId = "InstallHarddiskId";

    /// <summary>
    /// Paired with Customer_InstallInfo_HarddiskId as a lookup key in licence data; its value
    /// differs from the Apps.InstallInfoKey_ values, so the two sets of keys address different
    /// entries.
    /// </summary>
    public static string Customer_InstallInfo_MacAdress = "InstallInfoMacAdress";
    #endregion


    #region Polymer- Eigenschaften zur Parsierung der Web-Base-Inputs

    /// <summary>
    /// Property keys may contain spaces, umlauts, parentheses and slashes, and each is matched as a
    /// whole string, so changing a value changes which input or stored entries it matches.
    /// </summary>
    public const string AnwendungsEigenschaft_DeformationsCharakterisitik = "Deformations-Charakteristik";

    public const string AnwendungsEigenschaft_EModul = "E-Modul";

    public const string AnwendungsEigenschaft_MitReibkraftMinderndenZusaetzen = "Polymer mit reibkraftmindernden Zusätzen";

    public const string AnwendungsEigenschaft_WerkstoffZuordnung = "Werkstoff-Zuordnung";

    public const string StoffEigenschaft_Viskositaet = "Viskosität";

    public const string VerarbEigenschaft_Verarbeitungsschwindung = "Verarbeitungsschwindung";

    public const string StoffEigenschaft_Schwindung = "Schwindung";

    public const string StoffEigenschaft_Molekulargewicht = "Molekulargewicht";

    public const string StoffEigenschaft_Molmasse = "Molmasse";

    public const string StoffEigenschaft_GewichtsmittelDerMolmasse = "Gewichtsmittel der Molmasse";

    public const string StoffEigenschaft_Sphaerolitdurchmesser = "Sphärolitdurchmesser";

    public const string StoffEigenschaft_Bruchschwingspielzahl = "Bruchschwingspielzahl";

    public const string StoffEigenschaft_Grenzviskositaet = "Grenzviskosität";

    public const string StoffEigenschaft_SchmelzindexMFR190_5 = "Schmelzindex MFR 190/5";

    public const string StoffEigenschaft_DaempfungsFaktor = "Daempfungsfaktor";

    public const string StoffEigenschaft_MassToleranz = "Maßtoleranz";

    public const string StoffEigenschaft_KWertFikentscher = "K-Wert (Fikentscher)";

    public const string StoffEigenschaft_MechanVerlustfaktor23C = "MechanischerVerlustfaktor23C";

    public const string StoffEigenschaft_Reibwert = "Reibwert";

    public const string StoffEigenschaft_ScheinbareViskositaet = "scheinbare Viskosität";

    public const string StoffEigenschaft_WerkzeugVerschleissFaktor = "WerkzeugVerschleissFator";

    public const string StoffEigenschaft_EModul_0 = "E0-Modul"; // Marker für 0-Modul, muß unterschieden werden für die Influenz auf andere Eigenschaften

    public const string StoffEigenschaft_EModul_Sonstige = "E-Modul (sonstige)";

    public const string StoffEigenschaft_SekandenModul = "Sekantenmodul";

    public const string StoffEigenschaft_KristallinerAnteil = "Kristalliner Anteil";

    public const string VerarbEigenschaft_KonturTemperatur = "KonturTemperatur";

    public const string VerarbEigenschaft_MasseTemperatur = "MasseTemperatur";

    public const string StoffEigenschaft_GlasTemperatur = "GlasTemperatur";

    public const string StoffEigenschaft_SchmelzTemperatur = "SchmelzTemperatur";

    public const string StoffEigenschaft_FliessTemperatur = "FliessTemperatur";

    public const string StoffEigenschaft_ErstarrungsTemperatur = "ErstarrungsTemperatur";

    public const string StoffEigenschaft_ThermischeStabilitaet = "thermische Stabilität";

    public const string StoffEigenschaft_Zugfestigkeit = "Zugfestigkeit";

    public const string StoffEigenschaft_Streckspannung = "Streckspannung";

    public const string StoffEigenschaft_Bruchspannung = "Bruchspannung";

    public const string StoffEigenschaft_ReissFestigkeit = "Reißfestigkeit";

    public const string StoffEigenschaft_Streckdehnung = "Streckdehnung";

    public const string StoffEigenschaft_StreckgrenzDehnung = "StreckgrenzDehnung";

    public const string StoffEigenschaft_ReissDehnung = "Reißdehnung";

    public const string StoffEigenschaft_Bruchdehnung = "BruchDehnung";

    public const string StoffEigenschaft_WaermeFormbestTemperatur = "WaermeFormbestTemperatur";

    public const string StoffEigenschaft_VicatErweichungspunkt = "Vicat Erweichungspunkt";

    public const string StoffEigenschaft_Kerbschlagbiegefestigkeit = "Kerbschlagbiegefestigkeit";

    public const string StoffEigenschaft_SchlagZaehigkeit = "Schlagzähigkeit";

    public const string StoffEigenschaft_KerbschlagZaehigkeit = "Kerbschlagzähigkeit";

    public const string StoffEigenschaft_SchlagzugZaehigkeit = "Schlagzugzähigkeit";

    public const string StoffEigenschaft_SchlagbiegeZaehigkeit = "Schlagbiegezähigkeit";

    public const string StoffEigenschaft_Biegespannung = "Biegespannung";

    public const string StoffEigenschaft_Biegefestigkeit = "Biegefestigkeit";

    public const string StoffEigenschaft_DurchstossArbeit = "Durchstoßarbeit";

    public const string StoffEigenschaft_ShoreHaerte = "ShoreHaerte";

    public const string StoffEigenschaft_Brinelhaerte = "Brinellhärte";

    public const string StoffEigenschaft_KugeldruckHaerte = "Kugeldruckhärte";

    public const string StoffEigenschaft_Schmelzindex = "Schmelzindex";

    public const string StoffEigenschaft_Fuellindex = "Füllindex";

    public const string StoffEigenschaft_Schmelzwaerme = "SchmelzWaerme";

    public const string StoffEigenschaft_SpezWaermekapazitaet23GradC = "SpezWaermekapazitaet23GradC";

    public const string StoffEigenschaft_SpezWaermekapazitaetSchmelze = "SpezWaermekapazitaetSchmelze";

    public const string StoffEigenschaft_SpezVolumenImSchmelzZustand = "SpezVolumenImSchmelzZustand";

    public const string StoffEigenschaft_WaermeLeitfaehigkeit23C = "Waermeleitfaehigkeit23C";

    public const string StoffEigenschaft_WaermeLeitfaehigkeitSchmelze = "WaermeleitfaehigkeitSchmelze";

    public const string StoffEigenschaft_WaermeLeitfaehigkeitErstarrung = "WaermeleitfaehigkeitErstarrung";

    public const string StoffEigenschaft_WaermeEindringZahl = "WaermeEindringZahl";

    public const string VerarbEigenschaft_MindestEinspritzdruck = "MindestEinspritzdruck";

    public const string StoffEigenschaft_Arbeitsaufnahme = "Arbeitsaufnahme";

    public const string StoffEigenschaft_Quellungsgrad = "Quellungsgrad";

    public const string StoffEigenschaft_Dielektrizitätskonstante = "Dielektrizitätskonstante";

    public const string StoffEigenschaft_QuerKontraktionsZahl = "QuerKontraktionsZahl";

    public const string StoffEigenschaft_Dichte = "Dichte";

    public const string StoffEigenschaft_Schaedigungsarbeit = "Schädigungsarbeit";

    public const string StoffEigenschaft_SchaedigungsKraft = "Schädigungskraft";

    public const string StoffEigenschaft_Fliessweg = "Fließweg";

    public const string StoffEigenschaft_ZulFlankenpressung = "zul. Flankenpressung";

    public const string StoffEigenschaft_ZulZahnfussSpannung = "zul. Zahnfußspannung";

    public const string StoffEigenschaft_ZulaessigeWarmlagerungszeit = "zul. Warmlagerungszeit";

    public const string StoffEigenschaft_ZulaessigeAlterungsTemperaturAbhVonWarmlagerungszeit = "zul. Alterungs-Temperatur";

    /// <summary>
    /// Anteilfaktor für die rel. Luftfeuchtigkeit zur Lagerungszeit- Abgrenzung bei PA's
    /// vgl. Telvibex.Calls.Calc.Polymer.Transformer.ForEigenschaften.EModulTransformer
    /// vgl. Telvibex.Calls.Calc.Polymer.Transformer.ForEigenschaften.StreckspannungTransformer
    /// vgl. Telvibex.Calls.Calc.Polymer.Transformer.ForEigenschaften.ReissfestigkeitTransformer
    /// vgl. Telvibex.Calls.Calc.Polymer.Transformer.ForEigenschaften.ZuLaessigeAlterungsTemperaturAbhVonWarmlagerungszeitTransformer
    /// vgl. Telvibex.Calls.Calc.Polymer.Transformer.ForEigenschaften.DaempfungsFaktorTransformer
    /// </summary>
    public const string StoffEigenschaft_AnteilfaktorFürSättigungsfeuchte = "AnteilfaktorFürSättigungsfeuchte";
    #endregion


    #region Polymer- Eigenschaften zur Parsierung der Polymer- DB

    /// <summary>
    /// Integer selectors rather than strings: 1 picks the linear rule and 2 the logarithmic one. In
    /// GetConstantsDefinitions the "as string" conversion turns an int into null, so these two
    /// fields appear there with a null value.
    /// </summary>
    public const int Recycling_Additionsregel_Linear = 1;

    public const int Recycling_Additionsregel_Logarithmisch = 2;

    public const string StoffEigenschaft_BrandklasseUL94 = "Brandklasse nach UL94";


    public const string StoffEigenschaft_BruchzeitESCR = "Bruchzeit (ESCR)";

    #endregion

    //Verfahrensgruppen
    public const string Verfahren_Extrusion = "Extrusion";

    public const string Verfahren_Fliesspressen = "Fliesspressen";

    public const string Verfahren_Formpressen = "Formpressen";

    public const string Verfahren_Pressen = "Pressen";

    public const string Verfahren_Spritzgiessen = "Spritzgiessen";

    public const string Verfahren_Spritzpressen = "Spritzpressen";

    public const string Verfahren_Walzen = "Walzen";

    /// <summary>
    /// Diese Eigenschaft liefert die in der Klasse definierten Konstanten nach dem Schema
    /// System.Collections.Generic.KeyValuePair{string, string}[] definitions
    /// 
    /// vgl. auch 
    /// http://stackoverflow.com/questions/324327/can-you-list-the-names-of-all-defined-properties-for-a-class-or-all-the-fields
    /// </summary>
    /// <returns>Die in der Klasse definierten Konstanten nach dem Schema
    /// System.Collections.Generic.KeyValuePair{string, string}[] definitions</returns>
    public static List<KeyValuePair<string, string>> GetConstantsDefinitions()
    {
      // Collects one entry per declared field of DataModelKeys, in the order reflection returns
      // them; the runtime does not promise that this is declaration order.
      List<KeyValuePair<string, string>> kvplList = new List<KeyValuePair<string, string>>();

      // DeclaredFields lists only fields declared in DataModelKeys itself, of any visibility and
      // including both const and static fields, and none inherited from a base type.
      foreach (FieldInfo fieldInfo in typeof(DataModelKeys).GetTypeInfo().DeclaredFields)
      {
        // Every field in this class is const or static, and for such fields GetValue ignores its
        // instance argument, so the new object only fills that parameter.
        DataModelKeys target = new DataModelKeys();

        // For a const field, GetValue returns the literal value; for a static field, it returns
        // the field's current value, which reflects any reassignment made at run time.
        var value = fieldInfo.GetValue(target);

        // The key is the C# field name and the value is the field's string, or null where the
        // field is not a string. Field names in a class are unique, so no key repeats.
        kvplList.Add(new KeyValuePair<string, string>(fieldInfo.Name, value as string));
      }

      return kvplList;
    }
  }

  /// <summary>
  /// Each name is a const copied into callers at compile time. The set overlaps with
  /// DataModelKeys.Software_*_Name, but here there is a "PolPlastics" entry and no PolData, PolGear
  /// or PolRecyc.
  /// </summary>
  public abstract class Apps
  {
    #region Die Namen der zugehörigen Computer-Programme

    public const string SoftwareNamePolCycleTime = "PolCycleTime";

    public const string SoftwareNamePolPlastics = "PolPlastics";

    public const string SoftwareNamePolMould = "PolMould";

    public const string SoftwareNamePolPartDesign = "PolPartDesign";

    public const string SoftwareNamePolSelec = "PolSelec";

    public const string SoftwareNamePolTolerances = "PolTolerances";

    public const string SoftwareNamePolTolerancesAC = "PolTolerances-AC";

    #endregion


    #region Konstanten für die Install- Info (Features sind hier abgelegt)

    /// <summary>
    /// The install-info keys are const strings whose values are used as lookup keys for
    /// installation features.
    /// </summary>
    public const string InstallInfoKey_OsSerialNumber = "OsSerial";

    public const string InstallInfoKey_VolumeSerial = "VolumeSerial";

    #endregion
  }

  /// <summary>
  /// Only groups the nested enums, which callers refer to as Enums.ELicenseManagement and so on;
  /// the class declares no other members.
  /// </summary>
  public abstract class Enums
  {
    /// <summary>
    /// Negative values mark system failures, zero success, and positive values login or licensing
    /// outcomes. default(ELicenseManagement) is 0, so a field that is never set reads as Ok rather
    /// than ErrorUndef.
    /// </summary>
    public enum ELicenseManagement
    {
      // Systemprobleme
      ErrorUndef = -1,

      /// <summary>
      /// Casting an int to this enum never fails, so a received number outside the named values,
      /// for example 7, yields an unnamed value; Enum.IsDefined distinguishes the two cases.
      /// </summary>
      WebServiceNotAvailable = -2,

      // Rückgabewerte für Management-Master-App
      Ok = 0,

      FalscheLoginDaten = 1,

      NochKeineFreigabeEMail = 2,

      KeineRechnungMitOffenerLizenzAktivierung = 3,

      UsingAsDemoVersion = 4,
    }

    /// <summary>
    /// Values are sparse (10, 20, 25, 30, 40, 60), so a cast from a number between them gives an
    /// unnamed value. Undef being 0 makes it the value of any field that is never set.
    /// </summary>
    public enum EPolymerStruktur
    {
      Undef = 0,
      AmorpherThermoplast = 10,
      TeilkristallinerThermoplast = 20,
      MesomorpherThermoplast = 25,
      AmorpherThermoplastischerElastomer = 30,
      TeilKristThermoplastischerElastomer = 40,
      DuroplastAmorph = 60
    }

    /// <summary>
    /// Der Lebenszyclus eines Rabattcodes 
    /// Anzeige von Grün bis Gelb und zurück
    /// </summary>
    public enum ERabattCodeState
    {
      /// <summary>
      /// Die DB- Antwort zum Rabattcode (passend oder gesperrt) liegt vor, der Rabattcode ist einlösbar 
      /// (wird auch mit einem neuen Ersatzschlüssel überschrieben wenn man die Daten erfaßt) aber noch nicht gesendet
      /// </summary>
      Erfasst = 0,

      /// <summary>
      /// Der Benutzer klickt prüfen.. und der Verlag sowie wir erhalten eine genagelte- Emailadresse zum einlösen
      /// </summary>
      SendeFreigabe = 10,

      /// <summary>
      /// Der Kunde hat die bereits vorgestellte Offerte benutzt
      /// </summary>
      RabattAngebotEMailGesendet = 20
    }

    /// <summary>
    /// Wird zurückgeliefert wenn die Software und die LEGACY_APP gestartet wird
    /// vgl. Telvibex.Calls.Web.Response.PersonGroup_WebResponse.AppRunCheck
    /// </summary>
    public enum EReturnSoftwareStartUp
    {
      ErrorUndef = -1,

      WebServiceNotAvailable = -2,

      /// <summary>
      /// Because Ok is 0, default(EReturnSoftwareStartUp) and any field that is never set read as
      /// success, not as ErrorUndef.
      /// </summary>
      Ok = 0,

      SoftwareUpdateAvailable = 1
    }

    /// <summary>
    /// No member has the value 0, so default(ETypeOfApplication) has no name and ToString returns
    /// "0"; the same holds for the enums below that start above zero.
    /// </summary>
    public enum ETypeOfApplication
    {
      Desktop = 10,

      WinApp = 20,

      PhoneApp = 30,

      AndroidApp = 40,

      SilverLight = 50
    }

    public enum ETypeOfGeschlecht
    {
      Male = 10,

      Female = 20
    }

    public enum ETypeOfKlima
    {
      FreiluftKlima = 1,

      RaumluftKlima = 5
    }

    /// <summary>
    /// Numeric order does not follow licence length: Zeitlich_Unbegrenzt has the smallest value, so
    /// comparisons such as "greater than MonatsLizenz" do not mean a longer licence.
    /// </summary>
    public enum ETypeOfLizenz
    {
      Zeitlich_Unbegrenzt = 10,

      MonatsLizenz = 20,

      DreiMonatsLizenz = 22,

      JahresLizenz = 30
    }

    public enum ETypeOfLocation
    {
      Land = 30,

      StadtOrt = 40
    }

    /// <summary>
    /// Proxy_DefaultProxyServer and Proxy_Explicit are aliases holding the same numbers as Default
    /// and ManualSettings, so they compare equal to them. A switch cannot list an alias and its
    /// original as separate cases.
    /// </summary>
    public enum ETypeOfProxyServerSettings
    {
      Default = 1,

      ManualSettings = 2,

      /// <summary>
      /// For a value shared by two names, Enum.ToString and Enum.GetName may return either name, so
      /// text produced from value 1 may read "Default" or "Proxy_DefaultProxyServer".
      /// </summary>
      Proxy_DefaultProxyServer = Default,

      Proxy_Explicit = ManualSettings,

      UserLogIn = 3
    }

    public enum ETypeOfRabattCodeAnbieter
    {
      Telvibex = 1,

      HanserVerlag = 10
    }

    /// <summary>
    /// Five account kinds with the values 10, 15, 20, 30 and 40; no member is 0, so a field that is
    /// never set holds an unnamed value rather than any of these kinds.
    /// </summary>
    public enum ETypeOfUser
    {
      TelvibexSuperAdmin = 10,

      TelvibexAdmin = 15,

      TelvibexDeveloper = 20,

      BezahlUser = 30,

      DemoUser = 40
    }

    /// <summary>
    /// Only two payment methods exist, with the values 10 and 20; an int received from outside
    /// should be checked with Enum.IsDefined before it is used.
    /// </summary>
    public enum ETypeOfZahlungsmethode
    {
      Vorkasse = 10,

      PayPal = 20
    }
  }

  /// <summary>
  /// Translates chart captions and axis labels from German into English by exact key lookup with
  /// the dictionary's default comparer, which is case-sensitive and treats whitespace as
  /// significant.
  /// </summary>
  public abstract class HandelsprodukteDiagrammTexte
  {
    /// <summary>
    /// Built once when the class is first used. The initializer calls Add for each pair, so a
    /// repeated German key would throw during type initialization and make the class unusable. Keys
    /// must match exactly, including the trailing space in "tan d in "; several English values
    /// repeat, which the dictionary allows.
    /// </summary>
    private static Dictionary<string, string> _diagrammTexteDeEn = new Dictionary<string, string>()
      {
        { "Dynamischer Schubmodul-Temperatur", "Dynamic shear modulus temperature" },
        { "Temperatur in °C","Temperature in °C" },
        { "Schubmodul in MPa","Shear modulus in MPa" },
        { "tan d in ","tan d in " },
        { "G\" in MPa","G\" in MPa" },
        { "Spannung-Dehnung","Stress-strain" },
        { "Dehnung in %","Elongation in %" },
        { "Spannung in MPa","Stress in MPa" },
        { "Sekantenmodul-Dehnung","Modulus of Secant Strain" },
        { "Sekantenmodul in MPa","Secant module in MPa" },
        { "Viskosität-Schergeschwindigkeit","Viscosity shear rate" },
        { "Schergeschwindigkeit in 1/s","Shear rate in 1/s" },
        { "Viskosität in Pa s","Viscosity in Pa s" },
        { "Schubspannung-Schergeschwindigkeit","shear stress shear rate" },
        { "Schubspannung in Pa","Shear stress in Pa" },
        { "Spezifisches Volumen-Temperatur (pvT)","Specific volume temperature (pvT)" },
        { "Spez. Volumen in E-3 m³/kg","Specific volume in E-3 m³/kg" },
        { "Spannung-Dehnung (isochron) 23°C","Stress-strain (isochronous) 23°C" },
        { "Kriechmodul-Zeit 23°C","Creep modulus time 23°C" },
        { "Zeit in h","Time in h" },
        { "Kriechmodul in MPa","Creep modulus in MPa" },
        { "Spannung-Dehnung (isochron) 40°C","Stress-Strain (isochronous) 40°C" },
        { "Kriechmodul-Zeit 40°C","Creep modulus time 40°C" },
        { "Spannung-Dehnung (isochron) 60°C","Stress-Strain (isochronous) 60°C" },
        { "Kriechmodul-Zeit 60°C","Creep modulus time 60°C" },
        { "Spannung-Dehnung (isochron) 100°C","Stress-strain (isochronous) 100°C" },
        { "Dynamischer E-Modul-Temperatur","Dynamic E-modulus temperature" },
        { "Dyn. E-Modul in MPa","Dynamic modulus of elasticity in MPa" },
        { "E\" in MPa","E\" in MPa" },
        { "Spannung-Dehnung (isochron) 160°C","Stress-strain (isochronous) 160°C" },
        { "Kriechmodul-Zeit 160°C","Creep modulus time 160°C" },
        { "Spannung-Dehnung (isochron) 140°C","Stress-strain (isochronous) 140°C" },
        { "Kriechmodul-Zeit 140°C","Creep modulus time 140°C" },
        { "Spannung-Dehnung (isochron) 120°C","Stress-strain (isochronous) 120°C" },
        { "Kriechmodul-Zeit 120°C","Creep modulus time 120°C" },
        { "Spannung-Dehnung (isochron) 90°C","Stress-Strain (isochronous) 90°C" },
        { "Kriechmodul-Zeit 90°C","Creep modulus time 90°C" },
        { "Spannung-Dehnung (TPE)","Stress-strain (TPE)" },
        { "Spez. Enthalpie pro Masse-Temperatur (DSC)","Specific enthalpy per mass temperature (DSC)" },
        { "Spez. Enthalpie in kJ/kg","Specific enthalpy in kJ/kg" },
        { "Kriechmodul-Zeit 100°C","Creep modulus time 100°C" },
        { "E-Modul-Temperatur","modulus of elasticity temperature" },
        { "E-Modul in MPa","Young's modulus in MPa" },
        { "LTHA-Bruchspannung 4mm","LTHA breaking stress 4mm" },
        { "Lagerdauer in h","Storage time in h" },
        { "Bruchspannung in MPa","Tensile stress at break in MPa" },
        { "LTHA-Bruchdehnung 4mm","LTHA elongation at break 4mm" },
        { "BDehn in %","Elongation at break in %" },
        { "Spannung-Dehnung (isochron) 110°C","Stress-Strain (isochronous) 110°C" },
        { "Kriechmodul-Zeit 110°C","Creep modulus time 110°C" },
        { "Coeff. of linear thermal expansion","Coeff. of linear thermal expansion" },
        { "CLTE in E-6/K","CLTE in E-6/K" },
        { "CLTEp in E-6/K","CLTEp in E-6/K" },
        { "LTHA-Bruchspannung 3mm","LTHA breaking stress 3mm" },
        { "Spannung-Dehnung (isochron) 80°C","Stress-Strain (isochronous) 80°C" },
        { "Spannung-Dehnung (isochron) 150°C","Stress-strain (isochronous) 150°C" },
        { "Kriechmodul-Zeit 150°C","Creep modulus time 150°C" },
        { "Spannung-Dehnung (isochron) 200°C","Stress-Strain (isochronous) 200°C" },
        { "Kriechmodul-Zeit 200°C","Creep modulus time 200°C" },
        { "Spannung-Dehnung (Folien)","Stress-strain (foils)" },
        { "Kriechmodul-Zeit 80°C","Creep modulus time 80°C" },
        { "LTHA-Bruchdehnung 2mm","LTHA elongation at break 2mm" },
        { "LTHA-Bruchspannung 2mm","LTHA breaking stress 2mm" },
        { "LTHA-Bruchdehnung 0mm","LTHA elongation at break 0mm" },
        { "Spannung-Dehnung (Anisotropie)","Stress-strain (anisotropy)" },
        { "LTHA-Bruchspannung mm","LTHA breaking stress mm" },
        { "LTHA-Bruchdehnung mm","LTHA elongation at break mm" },
        { "Spannung-Dehnung (isochron) 180°C","Stress-Strain (isochronous) 180°C" },
        { "Kriechmodul-Zeit 180°C","Creep modulus time 180°C" },
        { "Spannung-Dehnung (isochron) 130°C","Stress-strain (isochronous) 130°C" },
        { "Kriechmodul-Zeit 130°C","Creep modulus time 130°C" },
        { "LTHA-Bruchspannung 0mm","LTHA breaking stress 0mm" },
        { "Linearer thermischer Ausdehnungs-Koeffizient","Coeff. of linear thermal expansion" }
      };

    /// <summary>
    /// Alle Feldbezeichungen/ Text für den BEdarfsfall 
    /// vgl. auch StyleBase.Ui.Controls.CommonDiagrammCanvas.Diagramm_BaseControl
    /// </summary>
    public static Dictionary<string, string> DiagrammTexteDeEn
    {
      // Returns the shared dictionary instance itself, not a copy, so a change made through it by
      // one caller is visible to every other caller.
      get { return _diagrammTexteDeEn; }
    }
  }
}
