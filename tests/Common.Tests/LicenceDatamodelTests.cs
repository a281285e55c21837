/*
 * Tests the licence data model: usage expiry and texts, the product data component check,
 * application mapping and status texts, and contact lookups on a customer. Each test builds its
 * objects in memory and changes one property between assertions. Each assertion therefore depends
 * on the state left by the lines above it.
 */
using System;
using System.Collections.Generic;
using Telvibex.Constants;
using Telvibex.Datamodel.Common;
using Telvibex.Datamodel.CustomerRelation;
using Xunit;
using static Telvibex.Datamodel.Common.KontaktInfo;
using static Telvibex.Datamodel.CustomerRelation.SoftwareNutzung;

namespace Common.Tests
{
    public class LicenceDatamodelTests
    {
        [Fact]
        public void SoftwareNutzung_ExpiryUnlimitedUseAndTexts()
        {
            var end = new DateTime(2030, 6, 1);
            var nutzung = new SoftwareNutzung { TypeOfUsing = ETypeOfUsing.VollVersionZeitlichBegrenzt, BegrenztBis = end };

            // Expiry is strict: the end moment itself still counts as valid, and one second later
            // does not.
            Assert.False(nutzung.IstAbgelaufen(end));
            Assert.True(nutzung.IstAbgelaufen(end.AddSeconds(1)));
            Assert.False(nutzung.IsForUnlimitedUsing());
            Assert.Equal("Vollversion (zeitlich begrenzt)", nutzung.NutzungsInfo(true));
            Assert.Equal("Full version (time limited)", nutzung.NutzungsInfo(false));

            nutzung.BegrenztBis = DateTime.Now.AddDays(2.5);
            // An end 2.5 days ahead gives 2, so the partial day is not rounded up.
            Assert.Equal(2, nutzung.AblaufNutzungInTagen());

            // Without an end date nothing expires, even at DateTime.MaxValue, and the remaining
            // days are null.
            nutzung.BegrenztBis = null;
            Assert.False(nutzung.IstAbgelaufen(DateTime.MaxValue));
            Assert.Null(nutzung.AblaufNutzungInTagen());

            nutzung.TypeOfUsing = ETypeOfUsing.VollVersionUnbegrenzt;
            Assert.True(nutzung.IsForUnlimitedUsing());
            // A start date makes the unbounded full version count as not unlimited, yet the
            // unlimited demo type still counts as unlimited with that start date set.
            nutzung.BegrenztVon = end;
            Assert.False(nutzung.IsForUnlimitedUsing());
            nutzung.TypeOfUsing = ETypeOfUsing.DemoVersionUnbegrenzt;
            Assert.True(nutzung.IsForUnlimitedUsing());
            // 0 is no named usage type, and the text falls back to ERROR.
            nutzung.TypeOfUsing = 0;
            Assert.Equal("ERROR", nutzung.NutzungsInfo(true));
        }

        [Fact]
        public void SoftwareNutzung_KnowsTheProductDataComponent()
        {
            var nutzung = new SoftwareNutzung();
            // With no software version the answer is null rather than false.
            Assert.Null(nutzung.ContainsHandelsproduktKomponente());

            nutzung.VersionOfSoftware = new SoftwareVersion { SoftwareKomponenten = new List<SoftwareKomponente> { new SoftwareKomponente { ShortDesignation = "Basis" } } };
            Assert.False(nutzung.ContainsHandelsproduktKomponente());
            // The component key constant, not some other short designation, is what turns the
            // check true.
            nutzung.VersionOfSoftware.SoftwareKomponenten.Add(new SoftwareKomponente { ShortDesignation = DataModelKeys.SoftwareKomponente_KunststoffFormmasseDaten });
            Assert.True(nutzung.ContainsHandelsproduktKomponente());
        }

        [Fact]
        public void Registrierung_MapsApplicationsAndStatus()
        {
            // A short text with a version suffix still maps, and the AC variant is told apart from
            // the plain name.
            Assert.Equal(Registrierung.EApplication.PolTolerancesAC, Registrierung.GetApplicationEnumValueByShortText("PolTolerances-AC 2.0"));
            Assert.Equal(Registrierung.EApplication.PolTolerances, Registrierung.GetApplicationEnumValueByShortText("PolTolerances"));
            // An unknown short text throws a plain Exception, which Assert.Throws matches exactly.
            Assert.Throws<Exception>(() => Registrierung.GetApplicationEnumValueByShortText("PolGear"));

            var registrierung = new Registrierung { Application = new TelvibexApplication { Name = DataModelKeys.Software_PolTolerancesAC_Name }, RegStatus = Registrierung.EStatusRegistrierung.Bestaetigt };
            Assert.Equal(Registrierung.EApplication.PolTolerancesAC, registrierung.GetRegisterForApplicationByAppName());
            Assert.Equal("bestätigt / erfolgreich abgeschlossen", registrierung.GetStatusAsText(true));
            registrierung.RegStatus = 0;
            // Status 0 has no text.
            Assert.Null(registrierung.GetStatusAsText(false));
        }

        [Fact]
        public void ContactLookups_ForEMailLicenseeAndFirm()
        {
            var kunde = new Kunde();
            // A customer without contacts yields null instead of throwing.
            Assert.Null(kunde.GetEMailByKontaktinfoKontext(ETypKontext.ERechnungsempfaenger));

            var software = new KontaktInfo { TypeOfKontext = ETypKontext.Software, EMail = "user@firma.example", Person = new Person { Vorname = "Max", Name = "Muster" } };
            var vertrag = new KontaktInfo { TypeOfKontext = ETypKontext.Vertragspartner, EMail = "vertrag@firma.example" };
            kunde.KontaktInformationen.AddRange(new[] { software, vertrag });
            // No invoice recipient: the contract partner's address is used.
            Assert.Equal("vertrag@firma.example", kunde.GetEMailByKontaktinfoKontext(ETypKontext.ERechnungsempfaenger));

            var rechnung = new KontaktInfo
            {
                TypeOfKontext = ETypKontext.RechnungsEMpfaenger, TypeOfKontakt = ETypKontakt.Firma, EMail = "rechnung@firma.example",
                Person = new Person { Vorname = "Erika", Name = "Muster" }, WohnOrtOderFirmenAnschrift = new Anschrift { Name1 = "Firma GmbH", Name2 = "Einkauf" },
            };
            kunde.KontaktInformationen.Add(rechnung);
            // With a null context, the invoice recipient's address is returned once one exists.
            Assert.Equal("rechnung@firma.example", kunde.GetEMailByKontaktinfoKontext(null));
            Assert.Equal("user@firma.example", kunde.GetEMailByKontaktinfoKontext(ETypKontext.Software));
            // The firm name is Name1 of the firm contact's address; Name2 is not included.
            Assert.Equal("Firma GmbH", kunde.GetFirmName());

            var registrierung = new Registrierung { Kunde = kunde };
            // FullName puts the surname first, then a comma and the first name.
            Assert.Equal("Muster, Max", registrierung.GetKundenKontaktInfoByKontext(ETypKontext.Software).Person.FullName);
            // The licensee text is the invoice contact's full name with the firm name in brackets.
            Assert.Equal("Muster, Erika (Firma GmbH)", registrierung.GetLizenznehmer());
            // A registration without a customer gives null.
            Assert.Null(new Registrierung().GetKundenKontaktInfoByKontext(ETypKontext.Software));
        }
    }
}
