/*
 * Holds fixed values shared across the tools: product names, two physical constants, keys for
 * installation data, empty HTML and RTF documents, and a German-to-English lookup for chart
 * captions. Everything is a compile-time constant or built once when the caption class is first
 * used, so no call order is needed.
 */
namespace Telvibex.Constants
{
	/// <summary>
	/// Declared abstract so it is never instantiated and members are read through the class name.
	/// As consts, the values are copied into each calling assembly at build time, so changing one
	/// needs those assemblies rebuilt.
	/// </summary>
	public abstract class Constants
	{
		/// <summary>
		/// Product names kept as literal text; being const, they can also serve as case labels in
		/// switch statements.
		/// </summary>
		public const string SoftwareNamePolData = "PolData";
		public const string SoftwareNamePolSelec = "PolSelec";
		public const string SoftwareNamePolTolerances = "PolTolerances";
		public const string SoftwareNamePolTolerancesAC = "PolTolerances-AC";
		public const string SoftwareNamePolPartDesign = "PolPartDesign";
		public const string SoftwareNamePolMould = "PolMould";
		public const string SoftwareNamePolCycleTime = "PolCycleTime";

		/// <summary>
		/// SI value; with kelvin temperatures R times T gives J/mol, e.g. 8.31446 × 293.15 K ≈ 2437
		/// J/mol.
		/// </summary>
		public const double UniverselleGaskonstante = 8.31446;  // In Ws/(mol K) - allgemein bekannte Zahl; unverändert seit Bestehen des Universums
		/// <summary>
		/// Weight force is mass times this value, e.g. 2 kg gives 19.62 N.
		/// </summary>
		public const double Erdbeschleunigung = 9.81;           // In m/s² - allgemein bekannte Zahl; unverändert seit Bestehen der Erde

		/// <summary>
		/// These are the key names under which installation values are stored or looked up, not the
		/// serial values themselves.
		/// </summary>
		public const string InstallInfoKey_VolumeSerial = "VolumeSerial";   		// Windows-Parameter, Nummer auf der Festplatten-Partition
		public const string InstallInfoKey_OsSerialNumber = "OsSerial";     		// Windows-Parameter, Seriennummer des Betriebssystems

		/// <summary>
		/// Minimal XHTML page with a UTF-8 charset and an empty body; the string ends with a space
		/// after the closing tag, so exact comparisons must include it.
		/// </summary>
		public const string EmptyHtmlString = "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><meta charset=\"utf-8\"/></head><body></body></html> ";

		/// <summary>
		/// Bare RTF group holding only header control words and no text, so it renders as an empty
		/// document; backslashes are doubled because this is a regular C# literal.
		/// </summary>
		public const string EmptyRtfString = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\nouicompat\\deflang1031}";
	}

	/// <summary>
	/// Abstract holder for the caption lookup, never instantiated.
	/// </summary>
	public abstract class HandelsprodukteDiagrammTexte
	{
		/// <summary>
		/// Filled once by the static initializer. Keys use the default case-sensitive ordinal
		/// comparer and must match exactly, including trailing spaces as in the tan d entry. Adding
		/// a key that already exists would throw during initialization and make the whole class
		/// unusable. Repeated values are allowed, and one English caption maps to itself.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, string> _diagrammTexteDeEn = new System.Collections.Generic.Dictionary<string,string>()
			 { {"Dynamischer Schubmodul-Temperatur", "Dynamic shear modulus temperature" },
			 {"Temperatur in °C", "Temperature in °C"},
  { "Schubmodul in MPa", "Shear modulus in MPa" },
  { "tan d in ", "tan d in " },
  { "G\" in MPa", "G\" in MPa" },
  { "Spannung-Dehnung", "Stress-strain" },
  { "Dehnung in %", "Elongation in %" },
  { "Spannung in MPa", "Stress in MPa" },
  { "Sekantenmodul-Dehnung", "Modulus of Secant Strain" },
  { "Sekantenmodul in MPa", "Secant module in MPa" },
  { "Viskosität-Schergeschwindigkeit", "Viscosity shear rate" },
  { "Schergeschwindigkeit in 1/s", "Shear rate in 1/s" },
  { "Viskosität in Pa s", "Viscosity in Pa s" },
  { "Schubspannung-Schergeschwindigkeit", "shear stress shear rate" },
  { "Schubspannung in Pa", "Shear stress in Pa" },
  { "Spezifisches Volumen-Temperatur (pvT)", "Specific volume temperature (pvT)" },
  { "Spez. Volumen in E-3 m³/kg", "Specific volume in E-3 m³/kg" },
  { "Spannung-Dehnung (isochron) 23°C", "Stress-strain (isochronous) 23°C" },
  { "Kriechmodul-Zeit 23°C", "Creep modulus time 23°C" },
  { "Zeit in h", "Time in h" },
  { "Kriechmodul in MPa", "Creep modulus in MPa" },
  { "Spannung-Dehnung (isochron) 40°C", "Stress-Strain (isochronous) 40°C" },
  { "Kriechmodul-Zeit 40°C", "Creep modulus time 40°C" },
  { "Spannung-Dehnung (isochron) 60°C", "Stress-Strain (isochronous) 60°C" },
  { "Kriechmodul-Zeit 60°C", "Creep modulus time 60°C" },
  { "Spannung-Dehnung (isochron) 100°C", "Stress-strain (isochronous) 100°C" },
  { "Dynamischer E-Modul-Temperatur", "Dynamic E-modulus temperature" },
  { "Dyn. E-Modul in MPa", "Dynamic modulus of elasticity in MPa" },
  { "E\" in MPa", "E\" in MPa" },
  { "Spannung-Dehnung (isochron) 160°C", "Stress-strain (isochronous) 160°C" },
  { "Kriechmodul-Zeit 160°C", "Creep modulus time 160°C" },
  { "Spannung-Dehnung (isochron) 140°C", "Stress-strain (isochronous) 140°C" },
  { "Kriechmodul-Zeit 140°C", "Creep modulus time 140°C" },
  { "Spannung-Dehnung (isochron) 120°C", "Stress-strain (isochronous) 120°C" },
  { "Kriechmodul-Zeit 120°C", "Creep modulus time 120°C" },
  { "Spannung-Dehnung (isochron) 90°C", "Stress-Strain (isochronous) 90°C" },
  { "Kriechmodul-Zeit 90°C", "Creep modulus time 90°C" },
  { "Spannung-Dehnung (TPE)", "Stress-strain (TPE)" },
  { "Spez. Enthalpie pro Masse-Temperatur (DSC)", "Specific enthalpy per mass temperature (DSC)" },
  { "Spez. Enthalpie in kJ/kg", "Specific enthalpy in kJ/kg" },
  { "Kriechmodul-Zeit 100°C", "Creep modulus time 100°C" },
  { "E-Modul-Temperatur", "modulus of elasticity temperature" },
  { "E-Modul in MPa", "Young's modulus in MPa" },
  { "LTHA-Bruchspannung 4mm", "LTHA breaking stress 4mm" },
  { "Lagerdauer in h", "Storage time in h" },
  { "Bruchspannung in MPa", "Tensile stress at break in MPa" },
  { "LTHA-Bruchdehnung 4mm", "LTHA elongation at break 4mm" },
  { "BDehn in %", "Elongation at break in %" },
  { "Spannung-Dehnung (isochron) 110°C", "Stress-Strain (isochronous) 110°C" },
  { "Kriechmodul-Zeit 110°C", "Creep modulus time 110°C" },
  { "Coeff. of linear thermal expansion", "Coeff. of linear thermal expansion" },
  { "CLTE in E-6/K", "CLTE in E-6/K" },
  { "CLTEp in E-6/K", "CLTEp in E-6/K" },
  { "LTHA-Bruchspannung 3mm", "LTHA breaking stress 3mm" },
  { "Spannung-Dehnung (isochron) 80°C", "Stress-Strain (isochronous) 80°C" },
  { "Spannung-Dehnung (isochron) 150°C", "Stress-strain (isochronous) 150°C" },
  { "Kriechmodul-Zeit 150°C", "Creep modulus time 150°C" },
  { "Spannung-Dehnung (isochron) 200°C", "Stress-Strain (isochronous) 200°C" },
  { "Kriechmodul-Zeit 200°C", "Creep modulus time 200°C" },
  { "Spannung-Dehnung (Folien)", "Stress-strain (foils)" },
  { "Kriechmodul-Zeit 80°C", "Creep modulus time 80°C" },
  { "LTHA-Bruchdehnung 2mm", "LTHA elongation at break 2mm" },
  { "LTHA-Bruchspannung 2mm", "LTHA breaking stress 2mm" },
  { "LTHA-Bruchdehnung 0mm", "LTHA elongation at break 0mm" },
  { "Spannung-Dehnung (Anisotropie)", "Stress-strain (anisotropy)" },
  { "LTHA-Bruchspannung mm", "LTHA breaking stress mm" },
  { "LTHA-Bruchdehnung mm", "LTHA elongation at break mm" },
  { "Spannung-Dehnung (isochron) 180°C", "Stress-Strain (isochronous) 180°C" },
  { "Kriechmodul-Zeit 180°C", "Creep modulus time 180°C" },
  { "Spannung-Dehnung (isochron) 130°C", "Stress-strain (isochronous) 130°C" },
  { "Kriechmodul-Zeit 130°C", "Creep modulus time 130°C" },
  { "LTHA-Bruchspannung 0mm", "LTHA breaking stress 0mm" },
  { "Linearer thermischer Ausdehnungs-Koeffizient", "Coeff. of linear thermal expansion" }
       	};

	/// <summary>
	/// Returns the same dictionary instance on every call, so an entry any caller adds or removes
	/// is seen by all. Indexing a missing caption throws KeyNotFoundException; TryGetValue avoids
	/// that.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, string> DiagrammTexteDeEn {
		get { return _diagrammTexteDeEn; }
	}
}

}
