/*
 * Gives typed, read-only access to the program's localized texts: each static property asks one
 * shared ResourceManager for the string stored under its own fixed key. The manager is created on
 * first use and then reused, and all properties share the one Culture setting. While Culture is
 * null, each lookup uses the calling thread's current UI culture at that moment, so the texts
 * follow whatever culture the start-up has set. A key missing from the chosen culture falls back
 * to the neutral resources, and a key found nowhere yields null.
 */
namespace Telvibex.Common.Language.Properties {
    
    
    /// <summary>
    ///   The program's shared language texts (German), from Resources.resx next to this file.
    ///   The file is named Resources.cs (not Resources.Designer.cs) so that the SDK names the
    ///   embedded resource after this class ("Telvibex.Common.Language.Properties.Resources").
    /// </summary>
    public class Resources {
        
        /// <summary>
        /// Stays null until the ResourceManager getter first runs, which happens on the first read
        /// of any text property.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, and that null is passed to GetString, which then selects the thread's
        /// current UI culture for every lookup.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Internal, so code outside this assembly cannot create an instance, and no instance is
        /// needed because every member is static.
        /// </summary>
        internal Resources() {
        }
        
        /// <summary>
        /// The base name must equal the embedded resource's name exactly; if it differs, a text
        /// lookup throws MissingManifestResourceException instead of returning null.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The check and the assignment are not locked, so two threads reading at once may
                // each build a manager, both built from the same base name and assembly.
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telvibex.Common.Language.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                // Callers may use this manager directly to look up keys that have no property
                // here.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// A value set here overrides the UI culture for every property at once, and setting it
        /// back to null makes the texts follow the thread's culture again.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AktuelleSoftwareVersion {
            get {
                // GetString reads resourceCulture on each call, so a changed Culture applies to
                // the next read without recreating the manager.
                return ResourceManager.GetString("AktuelleSoftwareVersion", resourceCulture);
            }
        }

        public static string DemoVersion {
            get {
                return ResourceManager.GetString("DemoVersion", resourceCulture);
            }
        }

        public static string Die_Lizenz_konnte_nicht_aktiviert_werden {
            get {
                return ResourceManager.GetString("Die_Lizenz_konnte_nicht_aktiviert_werden", resourceCulture);
            }
        }

        public static string Die_Lizenz_wurde_erfolgreich_aktiviert {
            get {
                return ResourceManager.GetString("Die_Lizenz_wurde_erfolgreich_aktiviert", resourceCulture);
            }
        }

        /// <summary>
        /// The key contains non-ASCII letters and must match the resx entry character for
        /// character, umlauts included, or the lookup returns null.
        /// </summary>
        public static string Die_Sprache_des_Programmes_wurde_geändert_und_das_Programm_muss_neu_gestartet_werden__Das_Programm_wird_nun_beendet_ {
            get {
                return ResourceManager.GetString("Die_Sprache_des_Programmes_wurde_geändert_und_das_Programm_muss_neu_gestartet_werden__Das_Programm_wird_nun_beendet_", resourceCulture);
            }
        }

        public static string Download_erfolgreich__Wollen_Sie_das_Software_Update_nun_installieren_ {
            get {
                return ResourceManager.GetString("Download_erfolgreich__Wollen_Sie_das_Software_Update_nun_installieren_", resourceCulture);
            }
        }

        /// <summary>
        /// The key is a string literal, not taken from the property name, so renaming the resx
        /// entry without changing this literal makes the property return null.
        /// </summary>
        public static string Einstellungen {
            get {
                return ResourceManager.GetString("Einstellungen", resourceCulture);
            }
        }

        public static string Es_ist_ein_Software_Update_verfügbar {
            get {
                return ResourceManager.GetString("Es_ist_ein_Software_Update_verfügbar", resourceCulture);
            }
        }

        public static string FehlerDownload {
            get {
                return ResourceManager.GetString("FehlerDownload", resourceCulture);
            }
        }

        public static string FrageLizenzZuruecksetzen {
            get {
                return ResourceManager.GetString("FrageLizenzZuruecksetzen", resourceCulture);
            }
        }

        public static string FreigabeDatum {
            get {
                return ResourceManager.GetString("FreigabeDatum", resourceCulture);
            }
        }

        public static string Hinweis {
            get {
                return ResourceManager.GetString("Hinweis", resourceCulture);
            }
        }

        public static string Ja {
            get {
                return ResourceManager.GetString("Ja", resourceCulture);
            }
        }

        public static string KeineVerbindungZumServer {
            get {
                return ResourceManager.GetString("KeineVerbindungZumServer", resourceCulture);
            }
        }

        /// <summary>
        /// Each read runs a fresh lookup; the ResourceManager caches the loaded resource sets, not
        /// the individual strings, so holding the result is left to the caller.
        /// </summary>
        public static string LizAktivierungFehlerUserDaten {
            get {
                return ResourceManager.GetString("LizAktivierungFehlerUserDaten", resourceCulture);
            }
        }

        public static string LizenzAktivieren {
            get {
                return ResourceManager.GetString("LizenzAktivieren", resourceCulture);
            }
        }

        public static string LizenzZurueckgesetzt {
            get {
                return ResourceManager.GetString("LizenzZurueckgesetzt", resourceCulture);
            }
        }

        public static string LizenzZuruecksetzen {
            get {
                return ResourceManager.GetString("LizenzZuruecksetzen", resourceCulture);
            }
        }

        public static string Nach_Änderung_der_Spracheinstellung_wird_das_Programm_beendet_und_muss_neu_gestartet_werden__Wollen_Sie_trotzdem_fortfahren_ {
            get {
                return ResourceManager.GetString("Nach_Änderung_der_Spracheinstellung_wird_das_Programm_beendet_und_muss_neu_gestartet_werden__Wollen_Sie_trotzdem_fortfahren_", resourceCulture);
            }
        }

        public static string Nein {
            get {
                return ResourceManager.GetString("Nein", resourceCulture);
            }
        }

        public static string Neues_Projekt_erstellen {
            get {
                return ResourceManager.GetString("Neues_Projekt_erstellen", resourceCulture);
            }
        }

        public static string Nicht_gespeicherte_Daten_gehen_verloren___ {
            get {
                return ResourceManager.GetString("Nicht_gespeicherte_Daten_gehen_verloren___", resourceCulture);
            }
        }

        public static string ProgrammBeenden {
            get {
                return ResourceManager.GetString("ProgrammBeenden", resourceCulture);
            }
        }

        public static string ProgrammWirdBeendet {
            get {
                return ResourceManager.GetString("ProgrammWirdBeendet", resourceCulture);
            }
        }

        public static string ProgrammWurdeBereitsGestartet {
            get {
                return ResourceManager.GetString("ProgrammWurdeBereitsGestartet", resourceCulture);
            }
        }

        public static string Projekt_speichern {
            get {
                return ResourceManager.GetString("Projekt_speichern", resourceCulture);
            }
        }

        public static string Projekt_speichern_unter {
            get {
                return ResourceManager.GetString("Projekt_speichern_unter", resourceCulture);
            }
        }

        public static string Sie_finden_die_ZIP_Datei {
            get {
                return ResourceManager.GetString("Sie_finden_die_ZIP_Datei", resourceCulture);
            }
        }

        public static string Software_Update {
            get {
                return ResourceManager.GetString("Software_Update", resourceCulture);
            }
        }

        /// <summary>
        /// The title texts are separate keys, one per program, and each culture's resources need
        /// all of them, or that title falls back to the neutral text.
        /// </summary>
        public static string TitelPolCycleTime {
            get {
                return ResourceManager.GetString("TitelPolCycleTime", resourceCulture);
            }
        }

        public static string TitelPolPartDesign {
            get {
                return ResourceManager.GetString("TitelPolPartDesign", resourceCulture);
            }
        }

        public static string TitelPolPlastics {
            get {
                return ResourceManager.GetString("TitelPolPlastics", resourceCulture);
            }
        }

        public static string TitelPolSelec {
            get {
                return ResourceManager.GetString("TitelPolSelec", resourceCulture);
            }
        }

        public static string TitelPolTolerances {
            get {
                return ResourceManager.GetString("TitelPolTolerances", resourceCulture);
            }
        }

        public static string TitelPolTolerancesAC {
            get {
                return ResourceManager.GetString("TitelPolTolerancesAC", resourceCulture);
            }
        }

        public static string Unbegrenzt {
            get {
                return ResourceManager.GetString("Unbegrenzt", resourceCulture);
            }
        }

        public static string VerbindungKonnteNichtHergestelltWerden {
            get {
                return ResourceManager.GetString("VerbindungKonnteNichtHergestelltWerden", resourceCulture);
            }
        }

        public static string VerbindungsaufbauErfolgreich {
            get {
                return ResourceManager.GetString("VerbindungsaufbauErfolgreich", resourceCulture);
            }
        }

        public static string VersionVerfuegbar {
            get {
                return ResourceManager.GetString("VersionVerfuegbar", resourceCulture);
            }
        }

        public static string Vollversion {
            get {
                return ResourceManager.GetString("Vollversion", resourceCulture);
            }
        }

        /// <summary>
        /// This key is lower-case with a trailing underscore; the lookup is case-sensitive, so the
        /// resx entry must use exactly this casing.
        /// </summary>
        public static string nutzbar_bis_ {
            get {
                return ResourceManager.GetString("nutzbar_bis_", resourceCulture);
            }
        }
    }
}
