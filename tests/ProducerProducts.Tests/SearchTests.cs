using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DataService.Tests;
using Telvibex.Datamodel.Campus;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.ItemViewModels;
using Telvibex.ProducerProducts.Wpf.ViewModels;
using Xunit;

namespace ProducerProducts.Tests
{
    /// <summary>
    /// The compare matrix, the distribution chart data, the values by property name, the range search and the
    /// rules of its property list and ranges, with the demo licence (usable: products 20, 40, 60). The parts of the view models' commands that
    /// need no WPF type (busy indicator, message boxes) are called as the commands call them.
    /// </summary>
    public class SearchTests : IClassFixture<SampleDatabaseFixture>
    {
        private readonly ModuleHost _host = new ModuleHost();

        private static object Call(object viewModel, string method, params object[] args)
            => viewModel.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewModel, args);

        private ProductDataSheet DataSheet(long productId)
        {
            // as HpMainViewModel.UpdateDetailsOfProduct builds it for the selected product
            var product = _host.AllProducts.Single(m => m.Id == productId);
            return new ProductDataSheet("de") { Product = product, PropertyValues = _host.OnMainViewProductSelected(product).PropertyValues };
        }

        [Fact]
        public void Compare_MatrixRowsPerPropertyAndGroupFilter()
        {
            var physik = new ItemPropertyGroupViewModel(ItemPropertyGroupViewModel.EContext.ProductDetails, "de")
            {
                PropertyGroup = _host.Interactor.GetPropertyGroups().Single(m => m.Name == "Physik")
            };
            var viewModel = new CompareProductsViewModel("de", new List<ItemPropertyGroupViewModel> { physik }, _host);

            viewModel.AddProductItem(DataSheet(40));
            viewModel.AddProductItem(DataSheet(60));
            viewModel.AddProductItem(DataSheet(40));

            Assert.Equal(new[] { "Gammacarb C1", "Acmamid A60 GF15" }, viewModel.GetAllProducts().Select(m => m.Name));
            var zug = viewModel.MatrixProductsPropertyItems.Single(m => m.PropertyName == "Zugfestigkeit");
            Assert.Equal(new[] { "65", "110 / 85" }, new[] { zug[0], zug[1] });
            Assert.Null(viewModel.MatrixProductsPropertyItems.Single(m => m.PropertyName == "Brennbarkeit")[1]);

            // choosing a group (PropGroupFiltersChangedEvent) keeps only its rows
            physik.IsSelected = true;
            Assert.Equal(new[] { "Dichte" }, viewModel.MatrixProductsPropertyItems.Select(m => m.PropertyName));

            // deleting all compared products leaves no rows of them
            viewModel.CmdDeleteAllCompareItems.Execute(null);
            Assert.Empty(viewModel.MatrixProductsPropertyItems);
        }

        [Fact]
        public void DistributionChart_SortedPointsOfUsableProducts_UnparsableValuesLeftOut()
        {
            var viewModel = new EigenschaftsWerteVerteilungViewModel("de");
            viewModel.Init(_host);

            // CmdUpdateChart_Execute: items, those with a minimum sorted by it, chart data
            List<ItemPropertyValueViewModel> Chart(string propertyName)
            {
                var items = ((List<ItemPropertyValueViewModel>)Call(viewModel, "CreatePropertyItemViewModels", propertyName))
                    .Where(m => m.MinValue != null).OrderBy(m => m.MinValue).ToList();
                Call(viewModel, "RefreshChartData", items);
                return items;
            }

            Assert.Equal(new[] { "Betalen P20 T20", "Gammacarb C1", "Acmamid A60 GF15" }, Chart("Zugfestigkeit").Select(m => m.HandelsName));
            Assert.Equal(new double?[] { 28, 65, 110 }, viewModel.ChartDryDataPoints.Select(m => m.Dry));
            Assert.Equal(new double?[] { 28, 65, 85 }, viewModel.ChartCondDataPoints.Select(m => m.Cond));
            // "V-0" (product 40) holds no number
            Assert.Empty(Chart("Brennbarkeit"));
        }

        [Fact]
        public void ValuesByPropertyName_OfUsableProducts()
        {
            // resolves the module's IHpModulInteractorUi as in the program
            var viewModel = new EigenschaftenUndWerteMainViewModel();
            Assert.Equal("de", viewModel.Language);
            viewModel.SetMembersAndCreatePossiblePropertyItems(_host.GetBaseData(), false);
            Assert.DoesNotContain("Wasseraufnahme", viewModel.AllPropertyItemsDistinctByName.Select(m => m.DomainObject.Name));

            // CmdSearchByName_Execute
            Call(viewModel, "UpdateResultList", "zug");

            Assert.Equal(new long[] { 20, 40, 60 }, viewModel.PropertyValueItems.Select(m => m.CampusPropertyValue.Product.Id).OrderBy(m => m));
            var item60 = viewModel.PropertyValueItems.Single(m => m.CampusPropertyValue.Product.Id == 60);
            Assert.Equal((110d, 85d), (item60.TrockenValue, item60.KonditioniertValue));

            // base data without the list of properties that have no values
            var baseData = _host.GetBaseData();
            baseData.PropertiesWithoutValues = null;
            viewModel.SetMembersAndCreatePossiblePropertyItems(baseData, false);
            Assert.Contains("Zugfestigkeit", viewModel.AllPropertyItemsDistinctByName.Select(m => m.DomainObject.Name));
        }

        [Fact]
        public void RangeSearch_PropertiesWithNumbersMinMaxAndUsableResults()
        {
            var main = new EigenschaftenUndWerteMainViewModel();
            main.SetMembersAndCreatePossiblePropertyItems(_host.GetBaseData(), false);
            // CmdSelectProperties_Execute
            var select = new SelectPropertiesViewModel { Language = main.Language };
            select.Init(main.AllPropertyItemsDistinctByName, _host, true, new HashSet<long>());
            Assert.Equal(new[] { "Bruchdehnung", "Dichte", "Zugfestigkeit" }, select.FilteredPropertyItems.Select(m => m.PropertyName).OrderBy(m => m));
            select.EigenschaftsFilterText = "ZUG";
            var item = Assert.Single(select.FilteredPropertyItems);

            // SetLimitValues, then the sliders
            var pair = _host.OnGetMinMaxOfProperty(item.DomainObject.Id, true);
            item.WerteBereichVonValue = (double?)pair.Value1;
            item.WerteBereichBisValue = (double?)pair.Value2;
            Assert.Equal("28...170", item.WerteBereichAsText);
            item.MinForSearch = 50;
            item.MaxForSearch = 120;
            Assert.True(item.UseableForQuery);

            // CmdSearchByValues_Execute: 80 (product 1), 65 (40) and 110 (60) are in range; 1 is not usable
            var found = _host.OnSearchByValues(new DexSeachByValues
            {
                Dry = true,
                PropertyValues = new[] { (item.DomainObject, item.MinForSearch, item.MaxForSearch) }
            });
            Assert.Equal(new long[] { 40, 60 }, found.Select(m => m.Id).OrderBy(m => m));
        }

        [Fact]
        public void RangeSearch_NumberValuedPropertiesCachedPerState_TextPropertyHasNoRange()
        {
            var dry = _host.OnGetOnlyPropertiesWithNumberValues(true);

            Assert.Same(dry, _host.OnGetOnlyPropertiesWithNumberValues(true));
            Assert.NotSame(dry, _host.OnGetOnlyPropertiesWithNumberValues(false));
            // Brennbarkeit (4) holds text values only
            Assert.Null(_host.OnGetMinMaxOfProperty(4, true).Value1);
        }

        [Fact]
        public void RangeSearch_OverAnUnparsableValue_FindsNothing()
        {
            // ">50" is stored as a number value of Bruchdehnung; the data service's search fails on it
            var property = _host.OnGetOnlyPropertiesWithNumberValues(true).Single(m => m.Name == "Bruchdehnung");

            var found = _host.OnSearchByValues(new DexSeachByValues
            {
                Dry = true,
                PropertyValues = new[] { (property, (double?)10, (double?)100) }
            });

            Assert.Null(found);
        }
    }
}
