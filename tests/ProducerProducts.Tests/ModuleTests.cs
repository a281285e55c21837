using System.Linq;
using Prism.Events;
using Telvibex.Datamodel.Campus;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.Provider;
using Telvibex.ProducerProducts.Wpf.ViewModels;
using Xunit;

namespace ProducerProducts.Tests
{
    /// <summary>
    /// J9 symbols help, J10 demo notice and demo rule, J11 language change, and the rules of the
    /// number-valued property lists and of min/max.
    /// </summary>
    public class ModuleTests : IClassFixture<SampleDatabaseFixture>
    {
        private readonly ModuleHost _host = new ModuleHost();

        public ModuleTests()
        {
            _host.LicenseChecked(ModuleHost.Demo);
        }

        [Fact]
        public void J9_SymbolsHelp_FromTheModuleTexts()
        {
            var help = _host.GetSpezielleSymboleHelpString();

            Assert.Contains("kond.", help);
            Assert.Equal(help, new HpMainViewModel("de", false).RtfFormatedTextHilfeSymbole);
        }

        [Fact]
        public void J10_Demo_OnlyIdsDivisibleBy20Usable_NoticeAndLimitedData()
        {
            // registered and initialised as the program's start does with the licence result
            var demoVersionProvider = new ProducerProductsDemoVersionProvider();
            demoVersionProvider.Init(ModuleHost.Demo);
            PrismServiceManager.Instance.RegisterInstance(demoVersionProvider);

            Assert.False(new HpMainViewModel("de", false).CanUseAllData);
            Assert.True(demoVersionProvider.ShowThePlusNoticeIsPossible());
            Assert.Equal(new long[] { 20, 40, 60 }, _host.UseableProductIDs);
            Assert.Equal(new long[] { 20, 40, 60 }, _host.GetBaseData().UseableProducts.Select(m => m.Id).OrderBy(m => m));
            Assert.Equal(new long[] { 20, 40, 60 }, _host.OnGetPropertyValues("Dichte", "de").Select(m => m.Product.Id).OrderBy(m => m));

            // with the Plus licence every product is usable
            var full = new LicenseCheckedPayload { FullVersion = true, PlusUsable = true };
            demoVersionProvider.Init(full);
            Assert.True(new HpMainViewModel("de", false).CanUseAllData);
            _host.LicenseChecked(full);
            Assert.Equal(7, _host.GetBaseData().UseableProducts.Count);
        }

        [Fact]
        public void J11_LanguageChange_ModuleViewModelKeepsTwoLetters()
        {
            var viewModel = new HpMainViewModel("de", false);

            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LanguageChangedEvent>().Publish("en-GB");

            Assert.Equal("en", viewModel.Language);
        }

        [Fact]
        public void NumberValuedProperties_CachedPerState_MinMaxOverNumbersOnly()
        {
            var dry = _host.OnGetOnlyPropertiesWithNumberValues(true);

            Assert.Same(dry, _host.OnGetOnlyPropertiesWithNumberValues(true));
            Assert.NotSame(dry, _host.OnGetOnlyPropertiesWithNumberValues(false));
            Assert.DoesNotContain("Brennbarkeit", dry.Select(m => m.Name));

            var tensile = _host.OnGetMinMaxOfProperty(1, false);
            Assert.Equal((28d, 120d), ((double)tensile.Value1, (double)tensile.Value2));
            // a property of text values has no range
            var flammability = _host.OnGetMinMaxOfProperty(4, true);
            Assert.Null(flammability.Value1);
        }
    }
}
