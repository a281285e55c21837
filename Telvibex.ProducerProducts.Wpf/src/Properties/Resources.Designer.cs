namespace Telvibex.ProducerProducts.Wpf.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telvibex.ProducerProducts.Wpf.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string AlleHandelsprodukteLoeschen
        {
            get
            {
                return ResourceManager.GetString("AlleHandelsprodukteLoeschen", resourceCulture);
            }
        }

        public static string AllesAnzeigen
        {
            get
            {
                return ResourceManager.GetString("AllesAnzeigen", resourceCulture);
            }
        }

        public static string AnsichtVergroessern
        {
            get
            {
                return ResourceManager.GetString("AnsichtVergroessern", resourceCulture);
            }
        }

        public static string AnsichtVerschieben
        {
            get
            {
                return ResourceManager.GetString("AnsichtVerschieben", resourceCulture);
            }
        }

        public static string BitteWarten_PPP
        {
            get
            {
                return ResourceManager.GetString("BitteWarten_PPP", resourceCulture);
            }
        }

        public static string ChartAnsichtErstellen
        {
            get
            {
                return ResourceManager.GetString("ChartAnsichtErstellen", resourceCulture);
            }
        }

        public static string ChemiekalienBestaendigkeit
        {
            get
            {
                return ResourceManager.GetString("ChemiekalienBestaendigkeit", resourceCulture);
            }
        }

        public static string Datenbank_Kunststoff_Handelsprodukte
        {
            get
            {
                return ResourceManager.GetString("Datenbank Kunststoff-Handelsprodukte", resourceCulture);
            }
        }

        public static string DatenBlatt
        {
            get
            {
                return ResourceManager.GetString("DatenBlatt", resourceCulture);
            }
        }

        public static string DEMO_NichtAlleDiagramme
        {
            get
            {
                return ResourceManager.GetString("DEMO_NichtAlleDiagramme", resourceCulture);
            }
        }

        public static string DEMO_NichtAlleWerte
        {
            get
            {
                return ResourceManager.GetString("DEMO_NichtAlleWerte", resourceCulture);
            }
        }

        public static string DEMO_NurProdukteDerDemo
        {
            get
            {
                return ResourceManager.GetString("DEMO_NurProdukteDerDemo", resourceCulture);
            }
        }

        public static string Detailsuche_mittels_Eigenschaftswerten
        {
            get
            {
                return ResourceManager.GetString("Detailsuche mittels Eigenschaftswerten", resourceCulture);
            }
        }

        public static string Diagramme
        {
            get
            {
                return ResourceManager.GetString("Diagramme", resourceCulture);
            }
        }

        public static string DiagrammeSuchenHeader
        {
            get
            {
                return ResourceManager.GetString("DiagrammeSuchenHeader", resourceCulture);
            }
        }

        public static string die_Wertebereiche_werden_ermittelt
        {
            get
            {
                return ResourceManager.GetString("die Wertebereiche werden ermittelt", resourceCulture);
            }
        }

        public static string DieSucheStarten
        {
            get
            {
                return ResourceManager.GetString("DieSucheStarten", resourceCulture);
            }
        }

        public static string Eigenschaft
        {
            get
            {
                return ResourceManager.GetString("Eigenschaft", resourceCulture);
            }
        }

        public static string Eigenschaft_PPP
        {
            get
            {
                return ResourceManager.GetString("Eigenschaft_PPP", resourceCulture);
            }
        }

        public static string Eigenschaften
        {
            get
            {
                return ResourceManager.GetString("Eigenschaften", resourceCulture);
            }
        }

        public static string Eigenschaften_auswählen
        {
            get
            {
                return ResourceManager.GetString("Eigenschaften auswählen", resourceCulture);
            }
        }

        public static string EigenschaftenWerte
        {
            get
            {
                return ResourceManager.GetString("EigenschaftenWerte", resourceCulture);
            }
        }

        public static string EigenschaftsGruppen_DP
        {
            get
            {
                return ResourceManager.GetString("EigenschaftsGruppen_DP", resourceCulture);
            }
        }

        public static string EigenschaftsWerteVerteilung
        {
            get
            {
                return ResourceManager.GetString("EigenschaftsWerteVerteilung", resourceCulture);
            }
        }

        public static string EinOderMehrereGruppenWaehlen
        {
            get
            {
                return ResourceManager.GetString("EinOderMehrereGruppenWaehlen", resourceCulture);
            }
        }

        public static string Einheit
        {
            get
            {
                return ResourceManager.GetString("Einheit", resourceCulture);
            }
        }

        public static string Es_werden_nur_die_Eigenschaften___
        {
            get
            {
                return ResourceManager.GetString("Es werden nur die Eigenschaften...", resourceCulture);
            }
        }

        public static string Familie
        {
            get
            {
                return ResourceManager.GetString("Familie", resourceCulture);
            }
        }

        public static string FensterGeoffnetLassen
        {
            get
            {
                return ResourceManager.GetString("FensterGeoffnetLassen", resourceCulture);
            }
        }

        public static string Fügen_Sie_Eigenschaften_hinzu__mit
        {
            get
            {
                return ResourceManager.GetString("Fügen Sie Eigenschaften hinzu, mit", resourceCulture);
            }
        }

        public static string Für_die_gewählte_Eigenschaft_gibt_es_derzeit_keine
        {
            get
            {
                return ResourceManager.GetString("Für die gewählte Eigenschaft gibt es derzeit keine", resourceCulture);
            }
        }

        public static string Handelsname
        {
            get
            {
                return ResourceManager.GetString("Handelsname", resourceCulture);
            }
        }

        public static string Handelsname_oder_ein_Teil_dessen
        {
            get
            {
                return ResourceManager.GetString("Handelsname oder ein Teil dessen", resourceCulture);
            }
        }

        public static string HandelsprodukteGefunden
        {
            get
            {
                return ResourceManager.GetString("HandelsprodukteGefunden", resourceCulture);
            }
        }

        public static string HandelsproduktDatenWerdenBereitgestellt
        {
            get
            {
                return ResourceManager.GetString("HandelsproduktDatenWerdenBereitgestellt", resourceCulture);
            }
        }

        public static string HandelsName_PPP
        {
            get
            {
                return ResourceManager.GetString("HandelsName_PPP", resourceCulture);
            }
        }

        public static string Handelsprodukt
        {
            get
            {
                return ResourceManager.GetString("Handelsprodukt", resourceCulture);
            }
        }

        public static string Handelsprodukte
        {
            get
            {
                return ResourceManager.GetString("Handelsprodukte", resourceCulture);
            }
        }

        public static string Handelsprodukte_gefunden
        {
            get
            {
                return ResourceManager.GetString("Handelsprodukte gefunden", resourceCulture);
            }
        }

        public static string Hersteller
        {
            get
            {
                return ResourceManager.GetString("Hersteller", resourceCulture);
            }
        }

        public static string Hersteller_PPP
        {
            get
            {
                return ResourceManager.GetString("Hersteller_PPP", resourceCulture);
            }
        }

        public static string HilfeSymbole
        {
            get
            {
                return ResourceManager.GetString("HilfeSymbole", resourceCulture);
            }
        }

        public static string HilfeTitelSymbole
        {
            get
            {
                return ResourceManager.GetString("HilfeTitelSymbole", resourceCulture);
            }
        }

        public static string Hinweis
        {
            get
            {
                return ResourceManager.GetString("Hinweis", resourceCulture);
            }
        }

        public static string Hinweis_Handelsprodukte_Plus
        {
            get
            {
                return ResourceManager.GetString("Hinweis Handelsprodukte Plus", resourceCulture);
            }
        }

        public static string HinweisAnfrageDauer
        {
            get
            {
                return ResourceManager.GetString("HinweisAnfrageDauer", resourceCulture);
            }
        }

        public static string HinweisAnfrageNichtErneutFragen
        {
            get
            {
                return ResourceManager.GetString("HinweisAnfrageNichtErneutFragen", resourceCulture);
            }
        }

        public static string InfoAuswahlHerstellerProduktInline1
        {
            get
            {
                return ResourceManager.GetString("InfoAuswahlHerstellerProduktInline1", resourceCulture);
            }
        }

        public static string InfoAuswahlHerstellerProduktInline2
        {
            get
            {
                return ResourceManager.GetString("InfoAuswahlHerstellerProduktInline2", resourceCulture);
            }
        }

        public static string KlickWechselEigenschaften
        {
            get
            {
                return ResourceManager.GetString("KlickWechselEigenschaften", resourceCulture);
            }
        }

        public static string Konditioniert
        {
            get
            {
                return ResourceManager.GetString("Konditioniert", resourceCulture);
            }
        }

        public static string Legende_DP
        {
            get
            {
                return ResourceManager.GetString("Legende_DP", resourceCulture);
            }
        }

        public static string Loeschen
        {
            get
            {
                return ResourceManager.GetString("Loeschen", resourceCulture);
            }
        }

        public static string LupeVerwenden
        {
            get
            {
                return ResourceManager.GetString("LupeVerwenden", resourceCulture);
            }
        }

        public static string MehrAls50Diagramme
        {
            get
            {
                return ResourceManager.GetString("MehrAls50Diagramme", resourceCulture);
            }
        }

        public static string MehrereDurchSemikolonTrennen
        {
            get
            {
                return ResourceManager.GetString("MehrereDurchSemikolonTrennen", resourceCulture);
            }
        }

        public static string möglicher_Wertebereich
        {
            get
            {
                return ResourceManager.GetString("möglicher Wertebereich", resourceCulture);
            }
        }

        public static string Nur5ProzentDerProdukte
        {
            get
            {
                return ResourceManager.GetString("Nur5ProzentDerProdukte", resourceCulture);
            }
        }

        public static string oder
        {
            get
            {
                return ResourceManager.GetString("oder", resourceCulture);
            }
        }

        public static string OeffnetFensterVerteilung
        {
            get
            {
                return ResourceManager.GetString("OeffnetFensterVerteilung", resourceCulture);
            }
        }

        public static string Polymer_Familie_n__auswählen
        {
            get
            {
                return ResourceManager.GetString("Polymer-Familie(n) auswählen", resourceCulture);
            }
        }

        public static string Polymer_Familien
        {
            get
            {
                return ResourceManager.GetString("Polymer-Familien", resourceCulture);
            }
        }

        public static string Polymer_Familien____0_______
        {
            get
            {
                return ResourceManager.GetString("Polymer-Familien (\\{0\\}) ...", resourceCulture);
            }
        }

        public static string PolymerFamilie
        {
            get
            {
                return ResourceManager.GetString("PolymerFamilie", resourceCulture);
            }
        }

        public static string PolymerFamilie_PPP
        {
            get
            {
                return ResourceManager.GetString("PolymerFamilie_PPP", resourceCulture);
            }
        }

        public static string Sie_können_nach_mehreren_Textbestandteilen_suchen
        {
            get
            {
                return ResourceManager.GetString("Sie können nach mehreren Textbestandteilen suchen", resourceCulture);
            }
        }

        public static string SucheMittelsEigenschaftsnamen
        {
            get
            {
                return ResourceManager.GetString("SucheMittelsEigenschaftsnamen", resourceCulture);
            }
        }

        public static string Suchen
        {
            get
            {
                return ResourceManager.GetString("Suchen", resourceCulture);
            }
        }

        public static string Symbole_und_Bezeichnungen_zu_den_Handelsprodukt_Eigenschaftswerten
        {
            get
            {
                return ResourceManager.GetString("Symbole und Bezeichnungen zu den Handelsprodukt-Eigenschaftswerten", resourceCulture);
            }
        }

        public static string TitelHandelsprodukteEigenschaften
        {
            get
            {
                return ResourceManager.GetString("TitelHandelsprodukteEigenschaften", resourceCulture);
            }
        }

        public static string TitelHandelsprodukteEigenschaftsverteilung
        {
            get
            {
                return ResourceManager.GetString("TitelHandelsprodukteEigenschaftsverteilung", resourceCulture);
            }
        }

        public static string und
        {
            get
            {
                return ResourceManager.GetString("und", resourceCulture);
            }
        }

        public static string Vergleich_Kuerzel
        {
            get
            {
                return ResourceManager.GetString("Vergleich_Kuerzel", resourceCulture);
            }
        }

        public static string Vergleich_PPP
        {
            get
            {
                return ResourceManager.GetString("Vergleich_PPP", resourceCulture);
            }
        }

        public static string VermutlichNichtMehrVerfuegbar
        {
            get
            {
                return ResourceManager.GetString("VermutlichNichtMehrVerfuegbar", resourceCulture);
            }
        }

        public static string VermutlichVerfuegbar
        {
            get
            {
                return ResourceManager.GetString("VermutlichVerfuegbar", resourceCulture);
            }
        }

        public static string WertBis
        {
            get
            {
                return ResourceManager.GetString("WertBis", resourceCulture);
            }
        }

        public static string Werte
        {
            get
            {
                return ResourceManager.GetString("Werte", resourceCulture);
            }
        }

        public static string WertVon
        {
            get
            {
                return ResourceManager.GetString("WertVon", resourceCulture);
            }
        }

        public static string ZeigtFensterVergleich
        {
            get
            {
                return ResourceManager.GetString("ZeigtFensterVergleich", resourceCulture);
            }
        }

        public static string Filter__Eigenschaftswerte_
        {
            get
            {
                return ResourceManager.GetString("Filter (Eigenschaftswerte)", resourceCulture);
            }
        }

        public static string feuchter_Zustand__kond__
        {
            get
            {
                return ResourceManager.GetString("feuchter Zustand (kond.)", resourceCulture);
            }
        }

        public static string Trocken
        {
            get
            {
                return ResourceManager.GetString("Trocken", resourceCulture);
            }
        }

        public static string trockener_Zustand__tr__
        {
            get
            {
                return ResourceManager.GetString("trockener Zustand (tr.)", resourceCulture);
            }
        }

        public static string ToolTipZumVergleich_Uebernehmen
        {
            get
            {
                return ResourceManager.GetString("ToolTipZumVergleich_Uebernehmen", resourceCulture);
            }
        }

        public static string ProduktText
        {
            get
            {
                return ResourceManager.GetString("ProduktText", resourceCulture);
            }
        }

        public static string aktuell_ausgewählte_Eigenschaften
        {
            get
            {
                return ResourceManager.GetString("aktuell ausgewählte Eigenschaften", resourceCulture);
            }
        }

        public static string DoppelKlickWechselEigenschaften
        {
            get
            {
                return ResourceManager.GetString("DoppelKlickWechselEigenschaften", resourceCulture);
            }
        }

        public static string DiagrammEigenschaften
        {
            get
            {
                return ResourceManager.GetString("DiagrammEigenschaften", resourceCulture);
            }
        }

        public static string AuswaehlbareEigenschaften
        {
            get
            {
                return ResourceManager.GetString("AuswaehlbareEigenschaften", resourceCulture);
            }
        }

        public static string DoppelklickUmEigenschaftUbernehmen
        {
            get
            {
                return ResourceManager.GetString("DoppelklickUmEigenschaftUbernehmen", resourceCulture);
            }
        }

        public static string Aktivieren_Deaktivieren_für_die_Auswahl
        {
            get
            {
                return ResourceManager.GetString("Aktivieren/Deaktivieren für die Auswahl", resourceCulture);
            }
        }
    }
}
