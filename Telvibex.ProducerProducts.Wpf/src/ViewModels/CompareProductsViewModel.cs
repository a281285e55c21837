/*
 * Builds and maintains a product comparison matrix. Each added product data sheet contributes one
 * row per property, rows are deduplicated by property id, limited to the currently selected
 * property groups and sorted by group name. Products enter through AddProductItem, which ignores a
 * product id that is already present. The rows are rebuilt from every stored sheet whenever a
 * PropGroupFiltersChangedEvent carries an ItemPropertyGroupViewModel. The stored data sheets are
 * the state that the query methods, the delete-all command and the rebuild all read, and
 * NotifyChanges lets callers refresh the bound properties after adding products.
 */
using System;
using System.Collections.Generic;
using Telvibex.ProducerProducts.Wpf.ItemViewModels;
using Telvibex.Common;
using Telvibex.Datamodel.Campus;
using Telvibex.MVVM;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Telvibex.Common.Wpf.Services;
using System.Linq;
using Telvibex.PrismServices;
using Prism.Events;
using Telvibex.PrismEvents;
using Telvibex.ProducerProducts.Wpf.Interfaces;

namespace Telvibex.ProducerProducts.Wpf.ViewModels
{
    public class CompareProductsViewModel : BaseViewmodel
    {
        /// <summary>
        /// Filled once in the constructor by grouping the base data's distinct-by-name properties
        /// by property group, so properties of one group sit together in order of each group's
        /// first appearance.
        /// </summary>
        private readonly List<CampusProperty> _allProperties = new List<CampusProperty>();
        private ICommand _cmdDeleteAllCompareItems;
        private ObservableCollection<ItemProductsPropertyViewModel> _matrixProductColumnItems = new ObservableCollection<ItemProductsPropertyViewModel>();
        private List<ItemPropertyGroupViewModel> _possiblePropertyGroupItemsForCompareMatrixOhneChemBestaendigkeit = new List<ItemPropertyGroupViewModel>();
        private List<ProductDataSheet> _productDataSheets = new List<ProductDataSheet>();
        private List<CampusProperty> _propertiesOfProducts = new List<CampusProperty>();

        public CompareProductsViewModel(string language, List<ItemPropertyGroupViewModel> possiblePropertyGroupItemsOhneChemBestaendigkeit, IHpModulInteractorUi hpInteractorUi) : base(language)
        {
            // The list is copied, so later adds or removes on the caller's list do not affect this
            // one, though the property setter below can replace it.
            possiblePropertyGroupItemsOhneChemBestaendigkeit.ForEach(pgi => _possiblePropertyGroupItemsForCompareMatrixOhneChemBestaendigkeit.Add(pgi));

            var pgOhneVergleichsfiltergruppenFilter = hpInteractorUi.GetBaseData().PropertiesDistinctByName
                .GroupBy(m => m.PropertyGroup);
            foreach (var group in pgOhneVergleichsfiltergruppenFilter)
            {
                _allProperties.AddRange(group.ToList());
            }

            // From here on, every PropGroupFiltersChangedEvent reaches OnPropGroupFiltersChanged,
            // which rebuilds the matrix rows.
            PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<PropGroupFiltersChangedEvent>().Subscribe(OnPropGroupFiltersChanged);

        }

        /// <summary>
        /// Created on first access and reused afterwards; the command is enabled only while at
        /// least one data sheet is stored.
        /// </summary>
        public ICommand CmdDeleteAllCompareItems => _cmdDeleteAllCompareItems ?? (_cmdDeleteAllCompareItems = new RelayCommand(CmdDeleteAllCompareItems_Execute, CmdDeleteAllCompareItems_CanExecute));

        public ObservableCollection<ItemProductsPropertyViewModel> MatrixProductsPropertyItems => _matrixProductColumnItems;

        public Action OnFilterChanged { get; set; }

        public List<ItemPropertyGroupViewModel> PossiblePropertyGroupItemsForCompareMatrixOhneChemBestaendigkeit
        {
            get => _possiblePropertyGroupItemsForCompareMatrixOhneChemBestaendigkeit;
            set => _possiblePropertyGroupItemsForCompareMatrixOhneChemBestaendigkeit = value;
        }

        public bool SindWerkstoffeFuerVergleichSelektiert => _productDataSheets.Any();

        public void AddProductItem(ProductDataSheet productDataSheet)
        {
            // Rejecting duplicates by product id keeps at most one sheet per product, which is
            // also what lets SingleOrDefault find no more than one match.
            if (_productDataSheets.SingleOrDefault(m => m.Product.Id == productDataSheet.Product.Id) != null)
            {
                return;
            }

            _productDataSheets.Add(productDataSheet);

            // Replaces _propertiesOfProducts with the base-data properties whose ids occur in this
            // sheet's values.
            UpdatePropertyItemsOfAllProducts(productDataSheet);

            // filter for "own" matrix
            var filteredGroupIDs = _possiblePropertyGroupItemsForCompareMatrixOhneChemBestaendigkeit.Where(m => m.IsSelected).Select(x => x.Id).ToList();

            // Only selected groups give rows, and an empty selection means no group filter; for
            // example, with groups 3 and 7 selected, a value whose property is in group 5 gets no
            // row.
            CreateColumnItems(ref _matrixProductColumnItems, productDataSheet, filteredGroupIDs);

            // sortieren nach Group Name
            SortItemsByGroupName(_matrixProductColumnItems);
        }

        public bool ExistProducts()
        {
            return _productDataSheets.Any();
        }

        public List<CampusProduct> GetAllProducts()
        {
            return _productDataSheets
                .Select(x => x.Product)
                .ToList();
        }

        public List<CampusPropertyValue> GetAllPropertyValues()
        {
            return _productDataSheets
                .SelectMany(x => x.PropertyValues)
                .ToList();
        }

        public void NotifyChanges()
        {
            // The collection instance is never replaced, so this notification makes bindings
            // re-read it, and the flag notification covers additions that AddProductItem does not
            // announce.
            NotifyPropertyChanged(m => MatrixProductsPropertyItems);
            NotifyPropertyChanged(m => SindWerkstoffeFuerVergleichSelektiert);
        }

        private bool CmdDeleteAllCompareItems_CanExecute(object obj)
        {
            return _productDataSheets.Any();
        }

        private void CmdDeleteAllCompareItems_Execute(object obj)
        {
            // The datasheets and their rows are cleared together, so no rows remain for removed
            // products.
            _productDataSheets.Clear();
            _matrixProductColumnItems.Clear();
            // Only the flag is announced here, because the cleared ObservableCollection reports
            // its own reset to bindings.
            NotifyPropertyChanged(m => SindWerkstoffeFuerVergleichSelektiert);
        }

        private void CreateColumnItems(ref ObservableCollection<ItemProductsPropertyViewModel> items, ProductDataSheet productDataSheet, List<long> filteredGroupIDs)
        {
            // filtering nach PropertyGroup
            var propsFiltered = productDataSheet.PropertyValues
                .Where(m => filteredGroupIDs == null || !filteredGroupIDs.Any() || filteredGroupIDs.Contains(m.Property.PropertyGroup.Id))
                .ToList();

            foreach (var propValue in propsFiltered)
            {
                // The check runs against the field, which is the collection passed in at every
                // call here, so a property shared by several products gets a single row.
                if (_matrixProductColumnItems.SingleOrDefault(m => m.Property.Id == propValue.Property.Id) == null)
                {
                    var item = new ItemProductsPropertyViewModel(Language)
                    {
                        CompareProductsViewModel = this,
                        Property = propValue.Property
                    };

                    items.Add(item);
                }
            }
        }

        private void OnPropGroupFiltersChanged(object obj)
        {
            // Payloads of any other type are ignored, leaving the rows unchanged and
            // OnFilterChanged uninvoked.
            if (obj is ItemPropertyGroupViewModel)
            {
                var filteredGroupIDs = _possiblePropertyGroupItemsForCompareMatrixOhneChemBestaendigkeit.Where(m => m.IsSelected).Select(x => x.Id).ToList();
                // The rows are rebuilt from scratch because CreateColumnItems only adds rows, and
                // a deselected group must lose its rows.
                _matrixProductColumnItems.Clear();

                foreach (var p in _productDataSheets)
                {
                    CreateColumnItems(ref _matrixProductColumnItems, p, filteredGroupIDs);
                }

                // sortieren nach Group Name
                SortItemsByGroupName(_matrixProductColumnItems);

                // Runs only after sorting, so the callback sees the final row order.
                OnFilterChanged?.Invoke();
            }
        }

        private void SortItemsByGroupName(ObservableCollection<ItemProductsPropertyViewModel> matrixProductColumnItems)
        {
            // The sort key is the group name of each row's property, so rows sharing a group name
            // end up next to each other.
            OptimizedObservableCollection<ItemProductsPropertyViewModel>.Sort(matrixProductColumnItems, m => m.Property.PropertyGroup.Name, false);
        }

        private void UpdatePropertyItemsOfAllProducts(ProductDataSheet productDataSheet)
        {
            // The ids come from this one sheet only, and the Clear below drops whatever the
            // previous call stored.
            var propertyIDs = productDataSheet
                .PropertyValues
                .Select(x => x.Property.Id)
                .ToList();

            _propertiesOfProducts.Clear();
            _propertiesOfProducts.AddRange(_allProperties.Where(m => propertyIDs.Contains(m.Id)));
        }
    }
}
