/*
 * Checks the product module's main view against the sample database that the class fixture shares
 * across all tests in the class. Each test calls into a ModuleHost and asserts the lists, filters,
 * details and licence effects it returns. The demo test registers a demo-version provider with the
 * program-wide PrismServiceManager singleton. The language test publishes through that manager's
 * event aggregator, so both reach state beyond their own host.
 */
using System.Collections.Generic;
using System.Linq;
using DataService.Tests;
using Prism.Events;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.Provider;
using Telvibex.ProducerProducts.Wpf.ViewModels;
using Xunit;

namespace ProducerProducts.Tests
{
    /// <summary>
    /// The main view's jobs: start-up, product filter, polymer families, details, symbols help,
    /// demo notice and demo rule, language change, with the demo licence.
    /// </summary>
    public class ProductListTests : IClassFixture<SampleDatabaseFixture>
    {
        /// <summary>
        /// xUnit builds a new instance of the test class for each test, so every test gets a fresh
        /// host and the details cache checked below starts empty each time.
        /// </summary>
        private readonly ModuleHost _host = new ModuleHost();

        [Fact]
        public void StartUp_PreloadsFamiliesProducersGroupsAndProperties()
        {
            // Fetched once; the asserts on PropertiesDistinctByName and PropertiesWithoutValues
            // later in this test read this same object.
            var baseData = _host.GetBaseData();

            // Assert.Equal compares sequences in order, so this also fixes the alphabetical order
            // in which the interactor returns the families.
            Assert.Equal(new[] { "PA", "PC", "PP" }, _host.Interactor.GetPolymerFamilies());
            Assert.Equal(new[] { "Acme Polymers", "Beta Plast", "Gamma Resins" }, _host.Interactor.GetProducers().Select(m => m.Name));
            // top-level groups only
            Assert.Equal(new[] { "Mechanik", "Physik", "Chemikalienbeständigkeit", "Brandverhalten" }, _host.Interactor.GetPropertyGroups().Select(m => m.Name));
            // Contains rather than Equal, because the distinct list holds more names than this
            // one.
            Assert.Contains("Zugfestigkeit", baseData.PropertiesDistinctByName.Select(m => m.Name));
            // In the sample data exactly one property has no values at all.
            Assert.Equal(new[] { "Wasseraufnahme" }, baseData.PropertiesWithoutValues.Select(m => m.Name));
            // All seven sample products, before any licence limit applies; the demo test shows
            // three of them usable.
            Assert.Equal(7, _host.AllProducts.Count);
        }

        [Fact]
        public void Filter_ByNameProducerAndUsable()
        {
            // Single throws if the name is missing or appears twice.
            var producer = _host.Interactor.GetProducers().Single(m => m.Name == "Acme Polymers");
            // The search text is upper case while the expected names are mixed case, so the name
            // match must ignore case.
            var filter = new DexFilter { HandelsnameSuchtext = "ACMAMID", Producer = producer, UseableProductIDs = _host.UseableProductIDs };

            Assert.Equal(new[] { "Acmamid A30", "Acmamid A60 GF15", "Acmamid B50 GF30" }, _host.OnFilterUpdated(filter).Select(m => m.Name));

            // The same filter object is changed and sent again. Three matches come back without
            // the flag and one with it, so the usable IDs narrow the result only when OnlyUseable
            // is set.
            filter.OnlyUseable = true;
            // Of the three matches, only product 60 is in the usable set.
            Assert.Equal(new long[] { 60 }, _host.OnFilterUpdated(filter).Select(m => m.Id));
        }

        [Fact]
        public void PolymerFamilies_FilterListValuesAndSearch()
        {
            // The selection is stored on the base data and read back at the next line.
            _host.OnPolymerFamiliesSelected(new List<string> { "PP" });

            Assert.Equal(new[] { "PP" }, _host.GetBaseData().SelectedPolymerFamilies);
            var filter = new DexFilter { PolymerFamilyNames = new List<string> { "PP" }, UseableProductIDs = _host.UseableProductIDs };
            // OnlyUseable is off, so both PP products come back, including 3, which is not usable.
            // Sorting first keeps the assert independent of the returned order.
            Assert.Equal(new long[] { 3, 20 }, _host.OnFilterUpdated(filter).Select(m => m.Id).OrderBy(m => m));
            // values only of usable products of the chosen families
            Assert.Equal(new long[] { 20 }, _host.OnGetPropertyValues("Zugfestigkeit", "de").Select(m => m.Product.Id));
        }

        [Fact]
        public void Details_ValuesDataSheetAndCache()
        {
            var product = _host.AllProducts.Single(m => m.Id == 1);

            var details = _host.OnMainViewProductSelected(product);

            // These are property-value IDs, sorted because the order of PropertyValues is not
            // asserted.
            Assert.Equal(new long[] { 1, 2, 3, 16 }, details.PropertyValues.Select(m => m.Id).OrderBy(m => m));
            Assert.Single(details.SvgImages);
            // Assert.Single both checks that there is one resistance and returns it, so its medium
            // can be read.
            Assert.Equal("Salzsäure 10%", Assert.Single(details.Resistances).Medium.Medium);
            // the second selection is served from the cache
            Assert.Same(details, _host.OnMainViewProductSelected(product));
        }

        [Fact]
        public void SymbolsHelp_FromTheModuleTexts()
        {
            var help = _host.GetSpezielleSymboleHelpString();

            Assert.Contains("kond.", help);
            // A fresh German view model must yield the identical text, which ties the view model's
            // symbols help to the host's.
            Assert.Equal(help, new HpMainViewModel("de", false).RtfFormatedTextHilfeSymbole);
        }

        [Fact]
        public void Demo_OnlyIdsDivisibleBy20Usable_NoticeAndLimitedData()
        {
            // registered and initialised as the program's start does with the licence result
            var demoVersionProvider = new ProducerProductsDemoVersionProvider();
            // The provider is initialised with the demo licence before it is registered, as at
            // program start.
            demoVersionProvider.Init(ModuleHost.Demo);
            // The manager is a singleton, so view models created after this line resolve this
            // provider.
            PrismServiceManager.Instance.RegisterInstance(demoVersionProvider);

            // Built after the registration, this view model reads the demo licence from the
            // provider.
            Assert.False(new HpMainViewModel("de", false).CanUseAllData);
            Assert.True(demoVersionProvider.ShowThePlusNoticeIsPossible());
            // Among the seven sample IDs, only 20, 40 and 60 are divisible by 20.
            Assert.Equal(new long[] { 20, 40, 60 }, _host.UseableProductIDs);
            Assert.Equal(new long[] { 20, 40, 60 }, _host.GetBaseData().UseableProducts.Select(m => m.Id).OrderBy(m => m));
            // Property values of Dichte are limited to the usable products as well.
            Assert.Equal(new long[] { 20, 40, 60 }, _host.OnGetPropertyValues("Dichte", "de").Select(m => m.Product.Id).OrderBy(m => m));

            // with the Plus licence every product is usable
            var full = new LicenseCheckedPayload { FullVersion = true, PlusUsable = true };
            // The same registered instance is re-initialised, so the view model built on the next
            // line sees the full licence.
            demoVersionProvider.Init(full);
            Assert.True(new HpMainViewModel("de", false).CanUseAllData);
            // The host takes the licence through its own call, separate from the provider; the
            // count on the next line reflects it.
            _host.LicenseChecked(full);
            Assert.Equal(7, _host.GetBaseData().UseableProducts.Count);
        }

        [Fact]
        public void LanguageChange_ModuleViewModelKeepsTwoLetters()
        {
            var viewModel = new HpMainViewModel("de", false);

            // The view model exists before the publish, so it must be subscribed already; it keeps
            // only the two-letter part of the culture.
            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LanguageChangedEvent>().Publish("en-GB");

            Assert.Equal("en", viewModel.Language);
        }
    }
}
