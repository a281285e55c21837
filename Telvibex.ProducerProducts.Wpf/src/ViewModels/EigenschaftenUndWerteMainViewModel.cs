/*
 * Lets a user pick product properties, set value ranges for them and search producer products by
 * those ranges, or search property values by a name fragment.
 * SetMembersAndCreatePossiblePropertyItems loads the base data and builds the sorted property
 * list. The select command feeds that list into a dialog, merges the chosen properties into
 * SelectedPropertyItems and fetches their value ranges in parallel. The value search sends the
 * selected ranges and the Dry flag through interactor callbacks and fills FoundProductItems.
 * Changing the Dry flag clears the found products and fetches the ranges again, because every
 * range query depends on it.
 */
using System;
using System.Reflection;
using Telvibex.Common.Wpf;
using Telvibex.Datamodel.Campus;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.Interfaces;
using Telvibex.ProducerProducts.Wpf.ItemViewModels;
using Telvibex.ProducerProducts.Wpf.PrismEvents;
using Telvibex.ProducerProducts.Wpf.Views.EigenschaftenUndWerte;
using Prism.Events;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Telvibex.Common.Wpf.Helper;
using Telvibex.ProducerProducts.Wpf.Properties;

namespace Telvibex.ProducerProducts.Wpf.ViewModels
{
    public class EigenschaftenUndWerteMainViewModel : BaseViewmodel
    {
        #region Members

        private DexBaseData _baseData;
        /// <summary>
        /// Built once per call to SetMembersAndCreatePossiblePropertyItems and sorted by localized
        /// name, without properties known to have no values. It is the source for both the
        /// selection dialog and the name search.
        /// </summary>
        private readonly List<ItemPropertyViewModel> _allPropertyItemsDistinctByName = new();
        private ICommand _cmdDeletePropertyOfFiltering;
        private ICommand _cmdGoToHandelsprodukteView;
        private ICommand _cmdSearchByName;
        private ICommand _cmdSearchByValues;
        private ICommand _cmdSelectProperties;
        /// <summary>
        /// Results of the last value search. They are cleared whenever the selection or the Dry
        /// flag changes, so they never belong to an older query.
        /// </summary>
        private readonly ObservableCollection<ItemHerstellerProduktViewModel> _foundProductItems = new();
        private int _countOfSelectedProperties;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Passed to the range query, the value search and the dialog's Init. The constructor sets
        /// it to true before anything else runs.
        /// </summary>
        private bool _dryIsSelectedOfFiltering;
        private string _eigenschaftsText;
        /// <summary>
        /// Supplies the language and every query, as delegates that may be null. Callers therefore
        /// invoke them with ?.Invoke and treat a null result as "nothing found".
        /// </summary>
        private IHpModulInteractorUi _hpInteractorUi;
        private readonly ILoggingService _loggingService;
        private bool _plusUseable;
        private readonly ObservableCollection<ItemPropertyValueViewModel> _propertyValueItems = new();
        private readonly ObservableCollection<ItemPropertyViewModel> _selectedPropertyItems = new();

        #endregion

        /// <summary>
        /// Resolves the services from the container. An exception is caught and logged, so the view
        /// model is still created with whatever was resolved before the failure.
        /// </summary>
        public EigenschaftenUndWerteMainViewModel()
        {
            try
            {
                _dryIsSelectedOfFiltering = true;
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
                _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
                _hpInteractorUi = PrismServiceManager.Instance.Resolve<IHpModulInteractorUi>();
                Language = _hpInteractorUi.GetCurrentLanguage();
            }
            catch (System.Exception e)
            {
                _loggingService?.Error(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
            }

        }

        #region properties

        /// <summary>
        /// Reads the same field as PlusUseable but raises no change notification of its own.
        /// </summary>
        public bool CanUseAllHandelsProdukte => _plusUseable;

        public List<ItemPropertyViewModel> AllPropertyItemsDistinctByName => _allPropertyItemsDistinctByName;

        public ICommand CmdDeletePropertyOfFiltering =>
            _cmdDeletePropertyOfFiltering ??= new RelayCommand(CmdDeletePropertyOfFiltering_Execute,
                CmdDeletePropertyOfFiltering_CanExecute);

        public ICommand CmdGoToHandelsprodukteView =>
            _cmdGoToHandelsprodukteView ??= new RelayCommand(CmdGoToHandelsprodukteView_Execute,
                CmdGoToHandelsprodukteView_CanExecute);

        public ICommand CmdSearchByName =>
            _cmdSearchByName ??= new RelayCommand(CmdSearchByName_Execute, CmdSearchByName_CanExecute);

        public ICommand CmdSearchByValues =>
            _cmdSearchByValues ??= new RelayCommand(CmdSearchByValues_Execute, CmdSearchByValues_CanExecute);

        public ICommand CmdSelectProperties =>
            _cmdSelectProperties ??= new RelayCommand(CmdSelectProperties_Execute, CmdSelectProperties_CanExecute);

        public int CountOfSelectedProperties
        {
            get => _countOfSelectedProperties;
            set => SetField(ref _countOfSelectedProperties, value);
        }

        /// <summary>
        /// Side effects run only when SetField reports a real change. Setting the current value
        /// again neither clears the results nor starts new range queries.
        /// </summary>
        public bool DryIsSelectedOfFiltering
        {
            get => _dryIsSelectedOfFiltering;
            set
            {
                if (SetField(ref _dryIsSelectedOfFiltering, value))
                {
                    _foundProductItems.Clear();
                    SetLimitValues(_selectedPropertyItems);
                }
            }
        }

        /// <summary>
        /// The setter notifies even when the value is unchanged. CmdSearchByName_CanExecute reads
        /// the field, so an empty or null text disables that search.
        /// </summary>
        public string EigenschaftsText
        {
            get => _eigenschaftsText;
            set
            {
                _eigenschaftsText = value;
                NotifyPropertyChanged((BaseViewmodel m) => EigenschaftsText);
            }
        }

        public ObservableCollection<ItemHerstellerProduktViewModel> FoundProductItems => _foundProductItems;

        public bool PlusUseable
        {
            get => _plusUseable;
            set => SetField(ref _plusUseable, value);
        }

        public ObservableCollection<ItemPropertyValueViewModel> PropertyValueItems => _propertyValueItems;

        public string RtfFormatedTextHilfeSymbole => Resources.HilfeSymbole;

        public ObservableCollection<ItemPropertyViewModel> SelectedPropertyItems => _selectedPropertyItems;
        #endregion


        #region methods

        /// <summary>
        /// Must run before the dialog or the name search, because both read the list built here. A
        /// null plusUsable counts as false.
        /// </summary>
        public void SetMembersAndCreatePossiblePropertyItems(DexBaseData baseData, bool? plusUsable)
        {
            _baseData = baseData;
            PlusUseable = plusUsable ?? false;
            CreatePossiblePropertyItems();
        }

        private bool CmdDeletePropertyOfFiltering_CanExecute(object obj)
        {
            return true;
        }

        /// <summary>
        /// The command parameter must be an ItemPropertyViewModel for the cast to succeed. The
        /// found products are cleared because they came from the old selection.
        /// </summary>
        private void CmdDeletePropertyOfFiltering_Execute(object obj)
        {
            _selectedPropertyItems.Remove((ItemPropertyViewModel)obj);
            _foundProductItems.Clear();
        }

        private bool CmdGoToHandelsprodukteView_CanExecute(object obj)
        {
            return true;
        }

        private void CmdGoToHandelsprodukteView_Execute(object obj)
        {
            try
            {
                // A parameter of another type, or one without a RefObject, ends the method
                // silently without publishing.
                var productID = (obj as ItemHerstellerProduktViewModel)?.RefObject?.Id;
                if (productID == null)
                {
                    return;
                }

                _eventAggregator.GetEvent<ProductDetailsShowEvent>()
                    .Publish(productID.Value);
            }
            catch (Exception e)
            {
                _loggingService?.Error(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
            }
        }

        private bool CmdSearchByName_CanExecute(object obj)
        {
            return !string.IsNullOrEmpty(_eigenschaftsText);
        }

        /// <summary>
        /// The 500 ms delay runs on a worker thread. The continuation runs on the captured UI
        /// context, so the collection is changed on the UI thread. It uses the text as it is when
        /// the continuation runs, not when the command was issued.
        /// </summary>
        private void CmdSearchByName_Execute(object obj)
        {
            var busyIndicator = BusyIndicator.Start();
            _propertyValueItems.Clear();
            Task
                .Run(async () => { await Task.Delay(500); })
                .ContinueWith(t =>
                {
                    UpdateResultList(_eigenschaftsText);
                    busyIndicator?.Close();
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private bool CmdSearchByValues_CanExecute(object obj)
        {
            // The two checks are independent: some item must be Selected, and any item, not
            // necessarily the same one, must be UseableForQuery.
            if (_selectedPropertyItems.Count(m => m.Selected) > 0)
            {
                return _selectedPropertyItems.Any(m => m.UseableForQuery);
            }

            return false;
        }

        private async void CmdSearchByValues_Execute(object obj)
        {
            var busyIndicator = BusyIndicator.Start();

            _foundProductItems.Clear();

            DexSeachByValues dexSeachByValues = new DexSeachByValues();

            dexSeachByValues.Dry = _dryIsSelectedOfFiltering;
            // Where and Select are deferred, so the tuples are built only when the callback
            // enumerates PropertyValues, from the items' state at that moment.
            dexSeachByValues.PropertyValues = _selectedPropertyItems
                .Where(m => m.Selected && m.UseableForQuery)
                .Select(x => (CampusProperty: x.DomainObject,
                    MinValue: x.MinForSearch,
                    MaxValue: x.MaxForSearch));

            List<CampusProduct> results;
            try
            {
                // The callback runs on a worker thread. The await resumes on the caller's context,
                // so the later Add calls run there. A null callback yields null results.
                results = await Task.Run(() =>
                {
                    return _hpInteractorUi.OnSearchByValues?.Invoke(dexSeachByValues);
                });
            }
            catch
            {
                // A search that throws on the worker thread closes the busy indicator too.
                busyIndicator?.Close();
                throw;
            }

            // With no results the list stays empty after the earlier Clear, and only the busy
            // indicator is closed.
            if (results == null)
            {
                busyIndicator?.Close();
                return;
            }

            foreach (var p in results)
            {
                // Each returned product is wrapped and marked Nutzbar, so it can be opened through
                // CmdGoToHandelsprodukteView.
                var model = new ItemHerstellerProduktViewModel
                {
                    RefObject = p,
                    Nutzbar = true,
                };

                _foundProductItems.Add(model);
            }

            busyIndicator?.Close();
        }

        private bool CmdSelectProperties_CanExecute(object obj)
        {
            return true;
        }

        private async void CmdSelectProperties_Execute(object obj)
        {
            var window = new SelectPropertiesWindow();
            var viewModel = new SelectPropertiesViewModel { Language = Language };

            var busyIndicator = BusyIndicator.Start();

            // Init runs on a worker thread while the busy indicator shows. It receives the IDs of
            // properties already chosen, so the dialog can tell them apart.
            await Task.Run(() =>
            {
                var alreadySelectedIDs = _selectedPropertyItems
                    ?.Select(x => x.DomainObject.Id)
                    .ToHashSet();

                viewModel.Init(
                    _allPropertyItemsDistinctByName,
                    _hpInteractorUi,
                    _dryIsSelectedOfFiltering,
                    alreadySelectedIDs
                );
            });

            // The indicator is closed before the modal dialog opens. Only a true dialog result
            // clears the found products and merges the selection. Cancel or close leaves
            // everything unchanged.
            busyIndicator?.Close();
            window.DataContext = viewModel;
            window.Owner = WindowsHelper.GetAppMainWindow();
            if (window.ShowDialog().GetValueOrDefault())
            {
                _foundProductItems.Clear();
                var selectedItems = viewModel.GetSelectedItems();
                TakeOverTheNewItems(selectedItems);
            }
        }
        
        private void CreatePossiblePropertyItems()
        {
            _allPropertyItemsDistinctByName.Clear();
            var list = _baseData?.PropertiesDistinctByName;
            // Example: PropertiesDistinctByName holds A(1), B(2) and C(3), and
            // PropertiesWithoutValues holds id 2. The result is A and C, ordered by
            // GetName(Language).
            var propertyIDsWithoutValues = _baseData?.PropertiesWithoutValues?.Select(x => x.Id).ToList();

            // If PropertiesWithoutValues is null, no property is known to be without values, so
            // every property is kept.
            var orderedList = list?
                .Where(x => propertyIDsWithoutValues?.Contains(x.Id) != true)
                .OrderBy(m => m.GetName(Language))
                .ToList();

            // Null base data, or a null PropertiesDistinctByName, leaves the list empty after the
            // Clear.
            if (orderedList == null)
            {
                return;
            }

            orderedList.ForEach(p => { _allPropertyItemsDistinctByName.Add(new ItemPropertyViewModel(Language, p)); });
        }
        
        /// <summary>
        /// async void, so callers do not wait for it. The code up to the await runs at once and
        /// starts one range query per item in parallel. Each query reads the Dry flag when its task
        /// runs.
        /// </summary>
        private async void SetLimitValues(IEnumerable<ItemPropertyViewModel> items)
        {
            var tasks = new List<Task<(ItemPropertyViewModel, DexValuePair)>>();
            var busyIndicator = BusyIndicator.Start(Resources.die_Wertebereiche_werden_ermittelt);

            foreach (var item in items)
            {
                var task = Task.Run(() =>
                {
                    return (item, _hpInteractorUi?.OnGetMinMaxOfProperty?.Invoke(item.DomainObject.Id,
                        _dryIsSelectedOfFiltering));
                });
                tasks.Add(task);
            }

            // Results are applied only after all queries finish, back on the caller's context. A
            // null pair leaves the item's range values unchanged.
            foreach ((ItemPropertyViewModel item, DexValuePair pair) taskResult in await Task.WhenAll(tasks))
            {
                var item = taskResult.item;

                if (taskResult.pair != null)
                {
                    var pair = taskResult.pair;
                    item.GroeserMaxPossible = pair.GroeserMaxPossible;
                    item.WerteBereichVonValue = (double?)pair.Value1;
                    item.WerteBereichBisValue = (double?)pair.Value2;

                    // Example: Value1 = 2.5 and Value2 = null gives a missing upper bound, so the
                    // item is deselected and is left out of the value search.
                    if (item.WerteBereichBisValue == null || item.WerteBereichVonValue == null)
                    {
                        // wenn keine Werte verfügbar, den Selet-Schalter der Eigenschaft ausschalten
                        item.Selected = false;
                    }
                }

                // Raised for every item, including those without a pair, so bindings on
                // UseableForQuery refresh after the range values change.
                item.NotifyPropertyChanged(nameof(item.UseableForQuery));
            }

            busyIndicator?.Close();
        }
        
        private void TakeOverTheNewItems(List<ItemPropertyViewModel> selectedItems)
        {
            try
            {
                // Example: the current IDs are {1, 2} and the dialog returns {2, 3}. Only 3 goes
                // through ItemPropertyViewModel.MemberwiseClone, is marked Selected, gets its
                // range fetched and is appended.
                var currentIDs = _selectedPropertyItems.Select(x => x.DomainObject.Id).ToList();
                var reallyNewItems = selectedItems.Where(m => !currentIDs.Contains(m.DomainObject.Id)).ToList(); 
                reallyNewItems = ItemPropertyViewModel.MemberwiseClone(reallyNewItems);
                reallyNewItems.ForEach(m => m.Selected = true);

                // The range queries are started before AddRange, but their values arrive later.
                // The items appear first without ranges and are filled in when the queries finish.
                SetLimitValues(reallyNewItems);

                _selectedPropertyItems.AddRange(reallyNewItems);
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
            }
        }
        
        /// <summary>
        /// Matches DomainObject.Name, not the localized name, as a case-insensitive substring. For
        /// example, "dich" finds "Dichte".
        /// </summary>
        private void UpdateResultList(string eigenschaftstext)
        {
            var propNames = _allPropertyItemsDistinctByName
                .Where(m => m.DomainObject.Name.ToLower().Contains(eigenschaftstext.ToLower()))
                .ToList()
                .Select(m => m.DomainObject.Name)
                .ToList();

            // Passing null asks for the current product filter. A missing callback or a null
            // result leaves the value list empty.
            var filteredProducts = _hpInteractorUi.OnFilterUpdated?.Invoke(null);
            if (filteredProducts == null)
            {
                return;
            }

            var useableProductIDs = filteredProducts.Select(x => x.Id).ToList();

            propNames.ForEach(propName =>
            {
                // Keeps only values that belong to products in the current filter and whose
                // trimmed Value is not empty.
                var pvlist = _hpInteractorUi?.OnGetPropertyValues?.Invoke(propName, Language)
                    ?.Where(m => 
                        (useableProductIDs.Contains(m.Product.Id)) && (!string.IsNullOrEmpty(m.Value.Trim())))
                    .ToList();

                if (pvlist != null)
                {
                    pvlist.ForEach(pv =>
                    {
                        var itemPropValue = new ItemPropertyValueViewModel(Language)
                        {
                            CampusPropertyValue = pv
                        };
                        // The dry and conditioned values are each parsed into a double through out
                        // parameters and shown next to the raw value.
                        CampusPropertyValue.GetDoubleValue(pv.ValueDry, out var doubleValue);
                        CampusPropertyValue.GetDoubleValue(pv.ValueCond, out var doubleValue2);
                        itemPropValue.TrockenValue = doubleValue;
                        itemPropValue.KonditioniertValue = doubleValue2;
                        _propertyValueItems.Add(itemPropValue);
                    });
                }
            });
        }
        #endregion
    }
}
