/*
 * Builds a chart of how one property's values spread across the usable products, with one X slot
 * per product. Init takes the base data from the interactor and records the usable product IDs.
 * CmdUpdateChart then fetches the values of SelectedProperty, keeps only usable products and
 * parses dry and conditioned values. It sorts the items by MinValue, gives them consecutive X
 * positions and publishes ChartHavetoUpdateEvent. The chart getters rebuild their point lists from
 * XValues on every read, and selecting an item fills a separate one-point series for highlighting.
 */
using Telvibex.Common;
using Telvibex.Common.MyExceptions.PolymerExceptions;
using Telvibex.Common.Wpf;
using Telvibex.Common.Wpf.Controls;
using Telvibex.Datamodel.Campus;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.Interfaces;
using Telvibex.ProducerProducts.Wpf.ItemViewModels;
using Telvibex.ProducerProducts.Wpf.PrismEvents;
using PresentationControls;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Visiblox.Charts;

namespace Telvibex.ProducerProducts.Wpf.ViewModels
{
    public class EigenschaftsWerteVerteilungViewModel : BaseViewmodel
    {
        private DexBaseData _baseData;
        /// <summary>
        /// Shared buffer for both ChartDryDataPoints and ChartCondDataPoints: each getter clears
        /// and refills this same instance, so the list returned by one getter changes when the
        /// other getter is read.
        /// </summary>
        private List<MyDataPoint> _chartDataPoints = new List<MyDataPoint>();
        private BehaviourManager _chartBehaviors;
        private bool _chartDataExist;
        private ICommand _cmdSelectedProductForDetails;
        private ICommand _cmdUpdateChart;
        /// <summary>
        /// Filled through the out parameter of MessageBoxDontAskMeAgain.Show; once true, the
        /// polymer family hint is skipped for the rest of this instance's life.
        /// </summary>
        private bool _dontAskAgainAboutPolymerFamilyFilter;
        private IEventAggregator _eventAggregator;
        private IHpModulInteractorUi _interactorUi;
        private ILoggingService _loggingService;
        /// <summary>
        /// Set by Init; CreatePropertyItemViewModels keeps only values whose product Id is in this
        /// list.
        /// </summary>
        private List<long> _nutzbareProductIDs;
        private bool _panIsSelected;
        private List<ItemPropertyValueViewModel> _propItemViewModels = new List<ItemPropertyValueViewModel>();
        private ItemPropertyValueViewModel _selectedPropItemViewModel;
        /// <summary>
        /// Holds at most one point, the dry value of the selected product.
        /// </summary>
        private OptimizedObservableCollection<MyDataPoint> _selectedLineChartDataPoints = new OptimizedObservableCollection<MyDataPoint>();
        private string _xAxisTitle;
        /// <summary>
        /// One entry per listed product with X = 0, 1, 2, … in ascending MinValue order, filled by
        /// RefreshChartData.
        /// </summary>
        private List<DexChartDataPoint> _xValues = new List<DexChartDataPoint>();

        /// <summary>
        /// The behaviour list starts with a zoom behaviour at index 0, which PanIsSelected later
        /// replaces in place.
        /// </summary>
        public EigenschaftsWerteVerteilungViewModel(string language) : base(language)
        {
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            _chartBehaviors = new BehaviourManager();
            _chartBehaviors.AllowMultipleEnabled = true;
            _chartBehaviors.Behaviours.Add(new ZoomBehaviour() { AnimationEnabled = false });
        }

        #region Properties

        public List<Datamodel.Campus.CampusProperty> CampusProperties
        {
            // Null until Init has loaded the base data.
            get { return _baseData?.PropertiesDistinctByName; }
        }

        public List<MyDataPoint> ChartDryDataPoints
        {
            // Skips entries without a dry value but keeps the original X, so dry values 5, null, 7
            // at X 0, 1, 2 give points at X 0 and 2 only. Any exception is logged and the getter
            // returns null.
            get
            {
                try
                {
                    _chartDataPoints.Clear();
                    foreach (var xValue in XValues)
                    {
                        MyDataPoint p = CreateDryDataPoint(xValue);
                        if (p != null)
                        {
                            _chartDataPoints.Add(p);
                        }
                    }
                    return _chartDataPoints;
                }
                catch (Exception e)
                {
                    _loggingService?.ErrorFormat(this.GetType(), MethodBase.GetCurrentMethod().Name + ": " + e.Message);
                    return null;
                }
            }
        }

        public List<MyDataPoint> ChartCondDataPoints
        {
            // Same rebuild as ChartDryDataPoints, but for conditioned values.
            get
            {
                try
                {
                    _chartDataPoints.Clear();
                    foreach (var xValue in XValues)
                    {
                        MyDataPoint p = CreateCondDataPoint(xValue);
                        if (p != null)
                        {
                            _chartDataPoints.Add(p);
                        }
                    }
                    return _chartDataPoints;
                }
                catch (Exception e)
                {
                    _loggingService?.ErrorFormat(this.GetType(), MethodBase.GetCurrentMethod().Name + ": " + e.Message);
                    return null;
                }
            }
        }

        public BehaviourManager ChartBehaviors
        {
            get { return _chartBehaviors; }
            set { SetField(ref _chartBehaviors, value); }
        }

        public bool ChartDataExist
        {
            get { return _chartDataExist; }
            set { SetField(ref _chartDataExist, value); }
        }

        public ICommand CmdSelectedProductForDetails
        {
            get { return _cmdSelectedProductForDetails ?? (_cmdSelectedProductForDetails = new RelayCommand(CmdSelectedProductForDetails_Execute)); }
        }

        public ICommand CmdUpdateChart
        {
            // The command can run only once SelectedProperty is set.
            get { return _cmdUpdateChart ?? (_cmdUpdateChart = new RelayCommand(CmdUpdateChart_Execute, CmdUpdateChart_CanExecute)); }
        }

        public bool PanIsSelected
        {
            get { return _panIsSelected; }
            set
            {
                // Runs only on a real change. It swaps the behaviour at index 0 and leaves any
                // later behaviours untouched. ChartBehaviors is notified explicitly because the
                // same BehaviourManager instance was changed, not replaced.
                if (SetField(ref _panIsSelected, value))
                {
                    _chartBehaviors.Behaviours.RemoveAt(0);
                    if (_panIsSelected)
                    {
                        _chartBehaviors.Behaviours.Insert(0, new PanBehaviour());
                    }
                    else
                    {
                        _chartBehaviors.Behaviours.Insert(0, new ZoomBehaviour() { AnimationEnabled = false });
                    }
                    NotifyPropertyChanged(m => ChartBehaviors);
                }
            }
        }

        /// <summary>
        /// Liefert die Produkte in 'Handelsprodukte'
        /// </summary>
        public List<ItemPropertyValueViewModel> PropItemViewModels
        {
            get { return _propItemViewModels; }
        }

        public ObservableCollection<MyDataPoint> SelectedLineChartDataPoints
        {
            get { return _selectedLineChartDataPoints; }
        }

        /// <summary>
        /// Die Eigenschaft die im Diagram dargstellt wird
        /// wird von extern gesetzt
        /// </summary>
        public CampusProperty SelectedProperty { get; set; }

        public ItemPropertyValueViewModel SelectedPropItemViewModel
        {
            get { return _selectedPropItemViewModel; }
            set
            {
                // On a change, rebuilds the highlight series. It then publishes the update event
                // with OnlySelectedValue = true, unlike the null payload sent after a full reload.
                if (SetField(ref _selectedPropItemViewModel, value))
                {
                    UpdateSelectedLineChartDataPoints(_selectedPropItemViewModel);
                    _eventAggregator.GetEvent<ChartHavetoUpdateEvent>().Publish(new ChartHavetoUpdatePayload() { OnlySelectedValue = true });
                }
            }
        }

        /// <summary>
        /// Achsenbeschriftung des QuaderCharts
        /// </summary>
        public string XAxisTitle
        {
            get { return _xAxisTitle; }
            set { SetField(ref _xAxisTitle, value); }
        }

        public List<DexChartDataPoint> XValues
        {
            get { return _xValues; }
        }
        #endregion

        /// <summary>
        /// Must run before CmdUpdateChart, which relies on _interactorUi, _baseData and
        /// _nutzbareProductIDs. Exceptions are logged, so fields assigned before the failure stay
        /// set.
        /// </summary>
        public void Init(IHpModulInteractorUi interactorUi)
        {
            try
            {
                _interactorUi = interactorUi;
                _baseData = interactorUi.GetBaseData();
                XAxisTitle = Properties.Resources.Handelsprodukte;
                CreateListOfNutzbareProductIDs();
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(this.GetType(), "{0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message);
            }
        }

        /// <summary>
        /// Wählt das Produkt mit dem übergebenen Namen aus
        /// </summary>
        /// <param name="productName"></param>
        public void SelectedProduct(string productName)
        {
            // SingleOrDefault throws if two items share the HandelsName, and that exception is not
            // caught here. The backing field is written directly, so unlike the property setter no
            // highlight rebuild and no event run; only the change notification is raised.
            var itemViewModel = _propItemViewModels.SingleOrDefault(m => m.HandelsName == productName);
            _selectedPropItemViewModel = itemViewModel;
            NotifyPropertyChanged(m => SelectedPropItemViewModel);
        }

        /// <summary>
        /// Treats null as a missing value: (4, null) gives 4, (null, null) gives null, and (4, 6)
        /// gives 5.
        /// </summary>
        private double? Average(double? v1, double? v2)
        {
            if (v1 == null && v2 == null)
            {
                return null;
            } else if (v1 != null && v2 == null)
            {
                return v1;
            } else if (v1 == null)
            {
                return v2;
            }
            return (v1.Value + v2.Value) / 2;
        }

        private void CmdSelectedProductForDetails_Execute(object obj)
        {
            // Parameters that are not an ItemPropertyValueViewModel are ignored.
            var item = obj as ItemPropertyValueViewModel;
            if (item == null)
            {
                return;
            }
            _eventAggregator.GetEvent<ProductDetailsShowEvent>().Publish(item.CampusPropertyValue.Product.Id);
        }

        private bool CmdUpdateChart_CanExecute(object obj)
        {
            return SelectedProperty != null;
        }

        private async void CmdUpdateChart_Execute(object obj)
        {
            try
            {
                // A null family list becomes an empty list, so null, empty and whitespace-only
                // joined strings all lead to the hint. Answering No cancels before any data is
                // cleared.
                if (string.IsNullOrWhiteSpace(string.Join(";",_baseData?.SelectedPolymerFamilies??new List<string>())))
                {
                    if (!_dontAskAgainAboutPolymerFamilyFilter)
                    {
                        var result = MessageBoxDontAskMeAgain.Show(Properties.Resources.HinweisAnfrageDauer, Properties.Resources.Hinweis, MessageBoxButton.YesNo, Properties.Resources.HinweisAnfrageNichtErneutFragen, out _dontAskAgainAboutPolymerFamilyFilter);
                        if (result == MessageBoxResult.No)
                        {
                            return;
                        }
                    }
                }
                // Shown before the background work. The surrounding try/finally closes it even
                // when a step throws.
                var busyIndicator = BusyIndicator.Start();
                try
                {

                await System.Threading.Tasks.Task.Run(() =>
                {
                    // Both lists are cleared before the rebuild, so results from the previous
                    // property are never mixed in.
                    _propItemViewModels.Clear();
                    _xValues.Clear();
                });

                var list = await System.Threading.Tasks.Task.Run(() =>
                {
                    List<ItemPropertyValueViewModel> l = CreatePropertyItemViewModels(SelectedProperty.Name);
                    // Items without MinValue are dropped. Ascending order sets the X slots, so
                    // slot 0 is the product with the smallest MinValue.
                    l = l.Where(m => m.MinValue != null).OrderBy(m => m.MinValue).ToList();
                    RefreshChartData(l);
                    return l;
                });
                // Runs after the await, so it is back on the captured context, normally the WPF UI
                // thread.
                PropertyItemsAndChartDataRefreshed(list);
                OnPropertyChanged("PropItemViewModels");
                // When an exception occurs, the finally block below closes the busy indicator.
                busyIndicator?.Close();
                // Clearing the reference turns the finally block's Close into a no-op on the
                // normal path.
                busyIndicator = null;
                }
                finally
                {
                    busyIndicator?.Close();
                }
            }
            catch (Exception e)
            {
                // async void, so any failure must be caught here; it is only logged.
                _loggingService?.ErrorFormat(this.GetType(), MethodBase.GetCurrentMethod().Name + ": " + e.Message);
            }
        }

        private MyDataPoint CreateDryDataPoint(DexChartDataPoint xValue)
        {
            if (xValue.DryValue == null)
            {
                return null;
            }
            // Cond is left null, so the point belongs to the dry series only.
            return new MyDataPoint() { X = xValue.X, Dry = xValue.DryValue, Cond = null, Product = xValue.Product };
        }

        private MyDataPoint CreateCondDataPoint(DexChartDataPoint xValue)
        {
            if (xValue.CondValue == null)
            {
                return null;
            }
            return new MyDataPoint() { X = xValue.X, Dry = null, Cond = xValue.CondValue, Product = xValue.Product };
        }

        private void CreateListOfNutzbareProductIDs()
        {
            // Takes a snapshot of the IDs at Init time. A null UseableProducts throws here and is
            // logged by Init.
            List<CampusProduct> nutzbareProducts = _baseData.UseableProducts;
            _nutzbareProductIDs = nutzbareProducts.Select(m => m.Id).ToList();
        }

        /// <summary>
        /// Erzeugt aus dem übergebenen Eigenschaftsnamen alle PropertyItems aller Product
        /// </summary>
        private List<ItemPropertyValueViewModel> CreatePropertyItemViewModels(string propertyName)
        {
            var pvList = new List<ItemPropertyValueViewModel>();
            // These four values are declared once and passed by ref for every item, so each item
            // receives whatever they hold after its own parse call.
            double? trockenValue = null;
            double? trockenValueObererGrenzwert = null;
            double? konditioniertValue = null;
            double? konditioniertValueObererGrenzwert = null;
            try
            {
                // If the delegate is unset or returns null, no items are built and an empty list
                // is returned.
                List<CampusPropertyValue> propValues = _interactorUi.OnGetPropertyValues?.Invoke(propertyName, Language);
                propValues?.Where(m => _nutzbareProductIDs.Contains(m.Product.Id)).ToList().ForEach(propValue =>
                {
                    pvList.Add(new ItemPropertyValueViewModel(Language) { CampusPropertyValue = propValue });
                });

                foreach (var propItem in pvList)
                {
                    CampusPropertyValue.ParseTrockenUndKonditioniertValues(propItem.CampusPropertyValue.Value, ref trockenValue, ref trockenValueObererGrenzwert, ref konditioniertValue, ref konditioniertValueObererGrenzwert);
                    propItem.TrockenValue = trockenValue;
                    propItem.KonditioniertValue = konditioniertValue;

                    propItem.TrockenValueObererGrenzwert = trockenValueObererGrenzwert;
                    propItem.KonditioniertValueObererGrenzwert = konditioniertValueObererGrenzwert;
                }

                return pvList;
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(this.GetType(), MethodBase.GetCurrentMethod().Name + ": " + e.Message);
                // Returns the items built so far, some possibly not yet parsed.
                return pvList;
            }
        }

        private void PropertyItemsAndChartDataRefreshed(List<ItemPropertyValueViewModel> propertyValueItems)
        {
            // Appends to the list that was cleared at the start of the update. The title becomes
            // the count followed by the resource text, for example 12 items give "12 " plus
            // Handelsprodukte.
            _propItemViewModels.AddRange(propertyValueItems);
            XAxisTitle = $"{_propItemViewModels.Count} {Properties.Resources.Handelsprodukte}";
            _eventAggregator.GetEvent<ChartHavetoUpdateEvent>().Publish(null);
            // False when no usable product had the property, which lets the view hide the chart.
            ChartDataExist = _propItemViewModels.Any();
        }

        private void RefreshChartData(List<ItemPropertyValueViewModel> items)
        {
            try
            {
                // X positions are 0.0, 1.0, 2.0, … in the order of the given list.
                var num = 0.0;
                foreach (var item in items)
                {
                    string productName = item.CampusPropertyValue.Product.Name;
                    // Product stores the product name; UpdateSelectedLineChartDataPoints later
                    // matches it against HandelsName.
                    _xValues.Add(new DexChartDataPoint() { X = num, DryValue = item.TrockenValue, CondValue = item.KonditioniertValue, Product = productName });
                    num++;
                }
            }
            catch (Exception e)
            {
                // A failure mid-loop leaves _xValues holding only the entries added before it.
                _loggingService?.ErrorFormat(this.GetType(), MethodBase.GetCurrentMethod().Name + ": " + e.Message);
            }
        }

        private void UpdateSelectedLineChartDataPoints(ItemPropertyValueViewModel item)
        {
            try
            {
                // Clearing first means a null selection leaves the highlight empty.
                _selectedLineChartDataPoints.Clear();
                if (item != null)
                {
                    // Looks up SelectedPropItemViewModel rather than the parameter; both are the
                    // same object when called from the setter. Duplicate product names make
                    // SingleOrDefault throw, which is logged and leaves the highlight empty.
                    DexChartDataPoint xValue = _xValues.SingleOrDefault(m => m.Product == SelectedPropItemViewModel.HandelsName);
                    if (xValue != null)
                    {
                        // Only the dry value is highlighted, so a product with only a conditioned
                        // value gets no highlight point.
                        MyDataPoint p = CreateDryDataPoint(xValue);
                        if (p != null)
                        {
                            _selectedLineChartDataPoints.Add(p);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(this.GetType(), MethodBase.GetCurrentMethod().Name + ": " + e.Message);
            }
        }
    }
}
