/*
 * Backs a dialog for choosing numeric properties for either the dry or the conditioned state. Init
 * must run first. It loads the properties that have number values, builds one item per matching
 * property, restores earlier picks and builds the property-group list. FilteredPropertyItems is
 * rebuilt in place by UpdateFilteredItems whenever the filter text changes or any group's
 * IsSelected flag changes. Add and remove requests go through AddSelectedItem and
 * RemoveSelectedItem, which match items by domain-object id so SelectedItems holds each property
 * at most once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telvibex.Common.Wpf.Applications;
using Telvibex.Datamodel.Campus;
using Telvibex.ProducerProducts.Wpf.Interfaces;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.ItemViewModels;
using Telvibex.MVVM;

namespace Telvibex.ProducerProducts.Wpf.ViewModels
{
    public class SelectPropertiesViewModel : BaseViewmodel
    {
        private ICommand _cmdAddMe;
        private ICommand _cmdRemoveMe;
        private ICommand _cmdSelectAll;
        private ICommand _cmdUnselectAll;
        /// <summary>
        /// Set in Init. It is passed to every interactor query that depends on the state, and it
        /// picks the Title suffix.
        /// </summary>
        private bool _dryIsSelectedOfFiltering;
        private string _eigenschaftsFilterText;
        private ObservableCollection<ItemPropertyViewModel> _filteredPropertyItems = new ObservableCollection<ItemPropertyViewModel>();
        private List<ItemPropertyViewModel> _possibleItems = new List<ItemPropertyViewModel>();
        private List<ItemPropertyGroupViewModel> _possiblePropertyGroupItemsOhneChemBestaendigkeit = new List<ItemPropertyGroupViewModel>();
        /// <summary>
        /// Null until Init fills it. Both Init and UpdateFilteredItems keep only properties whose
        /// Id appears in this list.
        /// </summary>
        private List<CampusProperty> _propertiesWithNumberValues;
        private ObservableCollection<ItemPropertyViewModel> _selectedItems = new ObservableCollection<ItemPropertyViewModel>();

        private IHpModulInteractorUi _hpInteractorUi;
        private ICommand _cmdApply;


        public ICommand CmdAddMe => _cmdAddMe ?? (_cmdAddMe = new RelayCommand(CmdAddMe_Execute));

        public ICommand CmdRemoveMe => _cmdRemoveMe ?? (_cmdRemoveMe = new RelayCommand(CmdRemoveMe_Execute));

        /// <summary>
        /// Its execute action does nothing. Its CanExecute enables it only while at least one
        /// property is selected.
        /// </summary>
        public ICommand CmdApply => _cmdApply ?? (_cmdApply = new RelayCommand(obj => { }, CmdApply_CanExecute));

        private bool CmdApply_CanExecute(object obj)
        {
            return _selectedItems.Count > 0;
        }

        public ICommand CmdSelectAll => _cmdSelectAll ?? (_cmdSelectAll = new RelayCommand(CmdSelectAll_Execute, CmdSelectAll_CanExecute));
        public ICommand CmdUnselectAll => _cmdUnselectAll ?? (_cmdUnselectAll = new RelayCommand(CmdUnselectAll_Execute, CmdUnselectAll_CanExecute));

        public string EigenschaftsFilterText
        {
            get => _eigenschaftsFilterText;
            set
            {
                // Refiltering runs only when SetField reports that the value actually changed.
                if (SetField(ref _eigenschaftsFilterText, value, nameof(EigenschaftsFilterText)))
                {
                    UpdateFilteredItems();
                }
            }
        }

        public ObservableCollection<ItemPropertyViewModel> FilteredPropertyItems
        {
            get => _filteredPropertyItems;
            // UpdateFilteredItems clears and refills the existing collection instead of going
            // through this setter, so bound views see collection-change events.
            set => SetField(ref _filteredPropertyItems, value, nameof(FilteredPropertyItems));
        }

        public List<ItemPropertyGroupViewModel> PossiblePropertyGroupItemsOhneChemBestaendigkeit => _possiblePropertyGroupItemsOhneChemBestaendigkeit;

        public ObservableCollection<ItemPropertyViewModel> SelectedItems => _selectedItems;

        public string Title {
            get {
                if( _dryIsSelectedOfFiltering )
                    return Properties.Resources.Eigenschaften_auswählen + " - " + Properties.Resources.trockener_Zustand__tr__;

                return Properties.Resources.Eigenschaften_auswählen + " - " + Properties.Resources.feuchter_Zustand__kond__;
            }
        }

        public List<ItemPropertyViewModel> GetSelectedItems()
        {
            return _selectedItems.ToList();
        }

        /// <summary>
        /// The order matters: numeric properties first, then possible items, then restored picks,
        /// then filtering and groups. The first UpdateFilteredItems call runs while the group list
        /// is still empty, so it applies no group restriction.
        /// </summary>
        public void Init(List<ItemPropertyViewModel> allItemPropertyViewModels, IHpModulInteractorUi hpInteractorUi, bool dryIsSelectedOfFiltering, HashSet<long> currentSelectedPropertyIDs)
        {
            _hpInteractorUi = hpInteractorUi;
            _dryIsSelectedOfFiltering = dryIsSelectedOfFiltering;
            // If no handler is attached, the null-conditional Invoke leaves the list null.
            _propertiesWithNumberValues = _hpInteractorUi.OnGetOnlyPropertiesWithNumberValues?.Invoke(dryIsSelectedOfFiltering);
            var filteredAllItemPropertyViewModels = allItemPropertyViewModels.Where(m => _propertiesWithNumberValues.Select(x => x.Id).Contains(m.DomainObject.Id)).ToList();

            CreatePossibleItems(filteredAllItemPropertyViewModels.Select(x => x.DomainObject).ToList());

            foreach (var currentSelectedPropertyID in currentSelectedPropertyIDs)
            {
                // An ID whose property is not among the numeric items yields null, which
                // AddSelectedItem ignores. Two items sharing one Id would make SingleOrDefault
                // throw.
                AddSelectedItem(filteredAllItemPropertyViewModels.SingleOrDefault(m => m.DomainObject.Id == currentSelectedPropertyID));
            }

            UpdateFilteredItems();

            // Clearing first keeps a repeated Init from appending a second set of groups.
            _possiblePropertyGroupItemsOhneChemBestaendigkeit.Clear();

            // Groups are built for the ProductDetails context, with a delegate that resolves
            // subgroups by parent id through the interactor.
            var possibleGroupsOhneChemBestaendigkeit = UiHelper.CreatePossiblePropertyGroupItems(_hpInteractorUi?.OnGetPropertyGroups?.Invoke(), ItemPropertyGroupViewModel.EContext.ProductDetails, Language, parentGroupId => _hpInteractorUi?.OnGetSubPropertyGroups?.Invoke(parentGroupId));

            _possiblePropertyGroupItemsOhneChemBestaendigkeit.AddRange(possibleGroupsOhneChemBestaendigkeit);
            RegisterForGroupItemsSelectedChanged(possibleGroupsOhneChemBestaendigkeit);
        }

        /// <summary>
        /// Adds only properties that have a known range and are not already selected. A null item
        /// is silently ignored.
        /// </summary>
        private void AddSelectedItem(ItemPropertyViewModel item)
        {
            if( item == null )
                return;

            var minMax = _hpInteractorUi.OnGetMinMaxOfProperty?.Invoke(item.DomainObject.Id, _dryIsSelectedOfFiltering);

            // Example: if the interactor returns a pair whose Value2 is null, the user gets an
            // information box and nothing is added.
            if( minMax?.Value1 == null || minMax.Value2 == null )
            {
                MessageBox.Show(Properties.Resources.Für_die_gewählte_Eigenschaft_gibt_es_derzeit_keine, Properties.Resources.Hinweis, MessageBoxButton.OK, MessageBoxImage.Information);

                return;
            }

            // Comparing by Id means a different view-model instance for the same property still
            // counts as a duplicate.
            var alreadyExistingItem = _selectedItems.SingleOrDefault(m => m.DomainObject.Id == item.DomainObject.Id);

            if( alreadyExistingItem != null )
                return;

            _selectedItems.Add(item);
        }

        private void CmdAddMe_Execute(object obj)
        {
            AddSelectedItem(obj as ItemPropertyViewModel);
        }

        private void CmdRemoveMe_Execute(object obj)
        {
            RemoveSelectedItem(obj as ItemPropertyViewModel);
        }

        private bool CmdSelectAll_CanExecute(object obj)
        {
            return true;
        }

        /// <summary>
        /// Acts as a toggle over the visible items only. With three items and one already selected,
        /// All(...) is false, so all three become unselected. With none selected, all become
        /// selected. SelectedItems itself is not touched.
        /// </summary>
        private void CmdSelectAll_Execute(object obj)
        {
            var selectionValue = _filteredPropertyItems.All(m => m.Selected == false);

            foreach( var filteredPropertyItem in _filteredPropertyItems )
            {
                filteredPropertyItem.Selected = selectionValue;
            }
        }

        private bool CmdUnselectAll_CanExecute(object obj)
        {
            return _selectedItems.Count > 0;
        }

        /// <summary>
        /// Empties the selection list only. The Selected flags on the filtered items stay as they
        /// are.
        /// </summary>
        private void CmdUnselectAll_Execute(object obj)
        {
            _selectedItems.Clear();
        }

        /// <summary>
        /// Wraps each property in a new item built with the current Language and appends it, so
        /// calling this twice produces duplicates.
        /// </summary>
        private void CreatePossibleItems(List<CampusProperty> campusProperties)
        {
            foreach( CampusProperty campusProperty in campusProperties )
            {
                ItemPropertyViewModel itemPropertyViewModel = new ItemPropertyViewModel(Language, campusProperty);

                _possibleItems.Add(itemPropertyViewModel);
            }
        }

        /// <summary>
        /// Only IsSelected changes matter, because only they change the group filter.
        /// </summary>
        private void PropertyGroupItem_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if( e.PropertyName == nameof(ItemPropertyGroupViewModel.IsSelected) )
            {
                UpdateFilteredItems();
            }
        }

        private void RegisterForGroupItemsSelectedChanged(List<ItemPropertyGroupViewModel> items)
        {
            items.ForEach(item => { item.PropertyChanged += PropertyGroupItem_OnPropertyChanged; });
        }

        /// <summary>
        /// Looks the item up by Id, so the instance passed in need not be the one stored.
        /// </summary>
        private void RemoveSelectedItem(ItemPropertyViewModel item)
        {
            var alreadyExistingItem = _selectedItems.SingleOrDefault(m => m.DomainObject.Id == item.DomainObject.Id);

            if( alreadyExistingItem == null )
                return;

            _selectedItems.Remove(alreadyExistingItem);
        }

        /// <summary>
        /// Three filters narrow _possibleItems in turn: filter text, selected groups, then numeric
        /// properties. Example: with text "Dicht" and no group selected, every numeric property
        /// whose name contains "dicht" in any casing remains.
        /// </summary>
        private void UpdateFilteredItems()
        {
            _filteredPropertyItems.Clear();

            // Both sides are lower-cased, so matching ignores case. Blank or whitespace-only text
            // passes every item.
            IEnumerable<ItemPropertyViewModel> tmp = _possibleItems.Where(m => string.IsNullOrWhiteSpace(_eigenschaftsFilterText) || m.PropertyName.ToLower().Contains(_eigenschaftsFilterText.ToLower()));

            // Group ids come from the groups that are selected and actually have a PropertyGroup.
            var propertyGroupIDs = _possiblePropertyGroupItemsOhneChemBestaendigkeit.Where(m => m.IsSelected && m.PropertyGroup != null).Select(x => x.PropertyGroup.Id).ToList();

            // With no group selected, every item passes. Otherwise the item's own PropertyGroup Id
            // must be one of the selected ids.
            tmp = tmp.Where(m => !propertyGroupIDs.Any() || propertyGroupIDs.Contains(m.DomainObject.PropertyGroup.Id));

            // Repeats the numeric check from Init against the same list.
            tmp = tmp.Where(m => _propertiesWithNumberValues.Select(x => x.Id).Contains(m.DomainObject.Id));

            _filteredPropertyItems.AddRange(tmp);
        }
    }
}
