/*
 * Backs the WPF main view for browsing producer products: it builds the product and producer
 * lists, filters the product list and shows the selected product's property rows, diagrams and
 * data sheet. LicenseChecked must run first, because it stores the interactor, the usable product
 * ids, the polymer families and the property groups that every later step reads. One shared filter
 * object collects the search text, producer, polymer families and usable-only flag; the search
 * command and the usable-only toggle pass it to the interactor and rebuild the list from its
 * answer. Selecting a product asks the interactor for details, fills the product's rows and then
 * narrows them by the ticked property groups. The compare, chart and help windows are created once
 * and hidden, not closed, so later commands reuse them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SharpVectors.Converters;
using SharpVectors.Renderers.Wpf;
using Telvibex.Common;
using Telvibex.Common.App.Interfaces;
using Telvibex.Common.Wpf;
using Telvibex.Common.Wpf.Applications;
using Telvibex.Common.Wpf.Applications.Views;
using Telvibex.Common.Wpf.Helper;
using Telvibex.Constants;
using Telvibex.Datamodel.Campus;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.DataService;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.Interfaces;
using Telvibex.ProducerProducts.Wpf.ItemViewModels;
using Telvibex.ProducerProducts.Wpf.PrismEvents;
using Telvibex.ProducerProducts.Wpf.Properties;
using Telvibex.ProducerProducts.Wpf.Provider;
using Telvibex.ProducerProducts.Wpf.Views;
using Telvibex.Standard.ProducerProducts;
using Telvibex.Wpf.Svg;
using Prism.Events;
using Telvibex.Datamodel.Common;

namespace Telvibex.ProducerProducts.Wpf.ViewModels;

public class HpMainViewModel : BaseViewmodel, IHerstellerProdukteViewModel
{
	/// <summary>
	/// Filled by LicenseChecked and offered as the choices in the polymer family dialog.
	/// </summary>
	private readonly List<string> _allPolymerFamilies = new List<string>();

	private readonly ProducerProductsDemoVersionProvider _demoVersionProvider;

	/// <summary>
	/// Shared filter state that the properties and commands write and the interactor receives as
	/// one object; its UseableProductIDs also decide the usable flag when the list is rebuilt.
	/// </summary>
	private readonly DexFilter _filter = new DexFilter();

	/// <summary>
	/// The selected product's rows after the property group selection is applied; it is cleared and
	/// refilled in place, so the bound view keeps the same collection instance.
	/// </summary>
	private readonly OptimizedObservableCollection<ItemPropertyValueViewModel> _filteredPropertyValueItemsOfSelectedProduct = new OptimizedObservableCollection<ItemPropertyValueViewModel>();

	private readonly ObservableCollection<ItemHerstellerProduktViewModel> _herstellerProduktItems = new ObservableCollection<ItemHerstellerProduktViewModel>();

	/// <summary>
	/// The same list instance is handed to the compare window's view model, so both views share
	/// these group items and their selection state.
	/// </summary>
	private List<ItemPropertyGroupViewModel> _possiblePropertyGroupItemsOhneChemBestaendigkeit = new List<ItemPropertyGroupViewModel>();

	private readonly List<ItemFormmasseHerstellerViewModel> _producerItems = new List<ItemFormmasseHerstellerViewModel>();

	private List<string> _selectedPolymerFamilies = new List<string>();

	/// <summary>
	/// Read by ReadAndCreatePropertyItems when it is called in the product details context.
	/// </summary>
	private readonly List<long> _selectedPropertyGroupIds = new List<long>();

	/// <summary>
	/// Read by ReadAndCreatePropertyItems in the compare matrix context; an empty list means no
	/// group filter.
	/// </summary>
	private readonly List<long> _selectedPropertyGroupIdsForCompareMatrix = new List<long>();

	private readonly bool _usingAsAdditionalModul;

	private ICommand _cmdCompareTable;

	private ICommand _cmdPropertieChart;

	private ICommand _cmdSearchHerstellerProdukte;

	private ICommand _cmdSelectForCompare;

	private ICommand _cmdSelectPolymerFamilies;

	private ICommand _cmdShowSymboleBezeichnungenWindow;

	private CompareProductsWindow _compareProductsWindow;

	private int _countOfSelectedPolymerFamilies;

	private EigenschaftsWerteVerteilungWindow _eigenschaftsWerteVerteilungWindow;

	private IEventAggregator _eventAggregator;

	private string _handelsNameSuchtext;

	private IHpModulInteractorUi _interactorUi;

	private ILoggingService _loggingService;

	private bool _lupeVerwenden;

	private ProductDataSheet _productDataSheet;

	private ItemHerstellerProduktViewModel _selectedHerstellerProduktItem;

	private ItemFormmasseHerstellerViewModel _selectedProducerItem;

	private bool _showOnlyUsableHandelsProdukte;

	private SvgImageTextTranslator _svgTextTranslator;

	private MarkdownHelpWindow _wndSymboleBezeichnungen;

	public HpMainViewModel(string language, bool usingAsAdditionalModul)
		: base(language)
	{
		try
		{
			_loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
			_eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
			_eventAggregator.GetEvent<LanguageChangedEvent>().Subscribe(OnLanguageChanged);
			_demoVersionProvider = PrismServiceManager.Instance.Resolve<ProducerProductsDemoVersionProvider>();
			LupeVerwenden = true;
			_usingAsAdditionalModul = usingAsAdditionalModul;
		}
		catch (Exception)
		{
		}
	}

	public List<string> AllPolymerFamilies => _allPolymerFamilies;

	public bool CanUseAllData => _demoVersionProvider.CanUseAllTheData();

	public ICommand CmdCompareTable
	{
		get
		{
			return _cmdCompareTable ?? (_cmdCompareTable = new RelayCommand(CmdCompareTable_Execute, CmdCompareTable_CanExecute));
		}
	}

	public ICommand CmdPropertieChart
	{
		get
		{
			return _cmdPropertieChart ?? (_cmdPropertieChart = new RelayCommand(CmdPropertieChart_Execute, CmdPropertieChart_CanExecute));
		}
	}

	public ICommand CmdSearchHerstellerProdukte
	{
		get
		{
			return _cmdSearchHerstellerProdukte ?? (_cmdSearchHerstellerProdukte = new RelayCommand(CmdSearchHerstellerProdukte_Execute, CmdSearchHerstellerProdukte_CanExecute));
		}
	}

	public ICommand CmdSelectForCompare
	{
		get
		{
			return _cmdSelectForCompare ?? (_cmdSelectForCompare = new RelayCommand(CmdSelectForCompare_Execute, CmdSelectForCompare_CanExecute));
		}
	}

	public ICommand CmdSelectPolymerFamilies
	{
		get
		{
			return _cmdSelectPolymerFamilies ?? (_cmdSelectPolymerFamilies = new RelayCommand(CmdSelectPolymerFamilies_Execute, CmdSelectPolymerFamilies_CanExecute));
		}
	}

	public ICommand CmdShowSymboleBezeichnungenWindow
	{
		get
		{
			return _cmdShowSymboleBezeichnungenWindow ?? (_cmdShowSymboleBezeichnungenWindow = new RelayCommand(CmdShowSymboleBezeichnungenWindow_Execute, CmdShowSymboleBezeichnungenWindow_CanExecute));
		}
	}

	public int CountOfSelectedPolymerFamilies
	{
		get
		{
			return _countOfSelectedPolymerFamilies;
		}
		set
		{
			_countOfSelectedPolymerFamilies = value;
			NotifyPropertyChanged((BaseViewmodel m) => CountOfSelectedPolymerFamilies);
		}
	}

	public OptimizedObservableCollection<ItemPropertyValueViewModel> FilteredPropertyValueItemsOfSelectedProduct => _filteredPropertyValueItemsOfSelectedProduct;

	public string HandelsNameSuchtext
	{
		get
		{
			return _handelsNameSuchtext;
		}
		set
		{
			// Only the filter is updated here; the list changes when the search command runs.
			if (SetField(ref _handelsNameSuchtext, value, "HandelsNameSuchtext"))
			{
				_filter.HandelsnameSuchtext = value;
			}
		}
	}

	public ObservableCollection<ItemHerstellerProduktViewModel> HerstellerProduktItems => _herstellerProduktItems;

	public List<ItemImageViewModel> ImageItems
	{
		get
		{
			// Without a selected product there is nothing to load, and the view receives null
			// rather than an empty list.
			if (_selectedHerstellerProduktItem == null)
			{
				return null;
			}
			try
			{
				// Images are read from the data service on every get, so each access builds new
				// image view models.
				List<CampusImage> list = ProducerProductsDS.Instance.ReadProductImagesByProductId(SelectedHerstellerProduktItem.RefObject.Id, CampusImage.ETypeOfImage.Diagramm);
				if (!list.Any())
				{
					return null;
				}
				StreamSvgConverter converter = new StreamSvgConverter(new WpfDrawingSettings
				{
					TextAsGeometry = false,
					IncludeRuntime = false
				});
				List<ItemImageViewModel> result = list.Select(delegate(CampusImage svgImg)
				{
					BitmapImage imageSource = null;
					// For any language other than German, a version with translated diagram text
					// is tried first; if that returns null, the plain conversion of the SVG bytes
					// is used.
					if (base.Language != "de")
					{
						imageSource = SvgImageHelper.CreateImageWithEnglishText(_loggingService, converter, svgImg, _svgTextTranslator);
					}
					if (imageSource == null)
					{
						imageSource = SvgImages.SvgByteArrayToBitmapImage(converter, svgImg.BinaryData);
					}
					return new ItemImageViewModel
					{
						ImageSource = imageSource
					};
				}).ToList();
				// ToList has already run the lazy Select, so every image is converted before the
				// converter is disposed.
				converter.Dispose();
				return result;
			}
			catch (Exception ex)
			{
				// A failure while reading or converting is logged, and null is returned, as when
				// there are no images.
				_loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, ex.Message);
				return null;
			}
		}
	}

	/// <summary>
	/// The same interactor as _interactorUi, so the view's assignment serves the compare, chart and
	/// help commands too, and LicenseChecked's serves the filters.
	/// </summary>
	public IHpModulInteractorUi InteractorUi { get => _interactorUi; set => _interactorUi = value; }

	public bool LupeVerwenden
	{
		get
		{
			return _lupeVerwenden;
		}
		set
		{
			_lupeVerwenden = value;
			NotifyPropertyChanged((BaseViewmodel m) => LupeVerwenden);
		}
	}

	public List<ItemPropertyGroupViewModel> PossiblePropertyGroupItemsOhneChemBestaendigkeit
	{
		get
		{
			return _possiblePropertyGroupItemsOhneChemBestaendigkeit;
		}
		set
		{
			_possiblePropertyGroupItemsOhneChemBestaendigkeit = value;
		}
	}

	public List<ItemFormmasseHerstellerViewModel> ProducerItems => _producerItems;

	public bool ProductCompareWindowIsVisible
	{
		get
		{
			if (_compareProductsWindow != null)
			{
				return _compareProductsWindow.IsVisible;
			}
			return false;
		}
	}

	public ProductDataSheet ProductDataSheet
	{
		get
		{
			return _productDataSheet;
		}
		set
		{
			_productDataSheet = value;
			NotifyPropertyChanged((BaseViewmodel m) => ProductDataSheet);
		}
	}

	public string RtfFormatedTextHilfeSymbole => Resources.HilfeSymbole;

	public ItemHerstellerProduktViewModel SelectedHerstellerProduktItem
	{
		get
		{
			return _selectedHerstellerProduktItem;
		}
		set
		{
			// An unchanged value returns here, and so does a null one after the field is set to
			// null, so clearing the selection leaves the previous rows and data sheet in place.
			if (!SetField(ref _selectedHerstellerProduktItem, value, "SelectedHerstellerProduktItem") || _selectedHerstellerProduktItem == null)
			{
				return;
			}
			// The details come from the interactor; if it is unset or returns null,
			// UpdateDetailsOfProduct builds empty rows and a data sheet with null images and
			// values.
			DexProductDetails productDetails = InteractorUi?.OnMainViewProductSelected?.Invoke(_selectedHerstellerProduktItem.RefObject);
			// Order matters: the product's rows must be filled before the filtered list is built
			// from them, and ImageItems is notified last so the view reloads the diagrams.
			UpdateDetailsOfProduct(productDetails);
			UpdatePropertyValueItemsOfSelectedProduct(_selectedHerstellerProduktItem?.PropertyValueItems);
			OnPropertyChanged("ImageItems");
			OnPropertyChanged("FilteredPropertyValueItemsOfSelectedProduct");
			OnPropertyChanged("SelectedHerstellerProduktItemNutzbar");
		}
	}

	public bool SelectedHerstellerProduktItemNutzbar
	{
		get
		{
			if (_selectedHerstellerProduktItem != null)
			{
				return _selectedHerstellerProduktItem.Nutzbar;
			}
			return false;
		}
	}

	public List<string> SelectedPolymerFamilies
	{
		get
		{
			return _selectedPolymerFamilies;
		}
		set
		{
			_selectedPolymerFamilies = value;
		}
	}

	public ItemFormmasseHerstellerViewModel SelectedProducerItem
	{
		get
		{
			return _selectedProducerItem;
		}
		set
		{
			if (SetField(ref _selectedProducerItem, value, "SelectedProducerItem"))
			{
				// Clearing the producer selection sets the filter's producer to null.
				_filter.Producer = value?.RefObject;
			}
		}
	}

	public bool ShowOnlyUsableHandelsProdukte
	{
		get
		{
			return _showOnlyUsableHandelsProdukte;
		}
		set
		{
			// SetField stores the flag before the rebuild, so CreateProductItems reads the new
			// value; unlike the search text, this change queries the interactor at once.
			if (SetField(ref _showOnlyUsableHandelsProdukte, value, "ShowOnlyUsableHandelsProdukte"))
			{
				_filter.OnlyUseable = value;
				List<CampusProduct> products = InteractorUi?.OnFilterUpdated?.Invoke(_filter);
				ClearDetails();
				ReFreshProdukteListe(products);
			}
		}
	}

	public List<long> UseableHerstellerProdukteIDs => null;

	public bool UsingAsAdditionalModul => _usingAsAdditionalModul;

	public Action<bool> OnSetTheNoteWasShown { get; set; }

	public Func<bool> OnTheNoteWasShown { get; set; }

	public bool IsDebugVersion => false;

	/// <summary>
	/// Keeps the id list in step with one group item's IsSelected flag: ticking adds its id once,
	/// unticking removes it, and view models of other types are ignored. Calls from another thread
	/// are sent to the UI dispatcher first. Example: ids [3] and group 7 ticked gives [3, 7];
	/// ticking 7 again changes nothing, and unticking 3 leaves [7].
	/// </summary>
	public static void SelectedPropertyGroupChanged(List<long> selectedPropertyGroupIds, BaseViewmodel viewModel)
	{
		Dispatcher dispatcher = Application.Current.Dispatcher;
		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(new Action<List<long>, BaseViewmodel>(SelectedPropertyGroupChanged), selectedPropertyGroupIds, viewModel);
			return;
		}
		if (!(viewModel is ItemPropertyGroupViewModel itemPropertyGroupViewModel))
		{
			return;
		}
		bool isAlreadyListed = selectedPropertyGroupIds.Any((long m) => m == itemPropertyGroupViewModel.Id);
		if (itemPropertyGroupViewModel.IsSelected)
		{
			if (!isAlreadyListed)
			{
				selectedPropertyGroupIds.Add(itemPropertyGroupViewModel.Id);
			}
		}
		else if (isAlreadyListed)
		{
			selectedPropertyGroupIds.Remove(itemPropertyGroupViewModel.Id);
		}
	}

	public int GetCountOfHerstellerProduktItems()
	{
		return _herstellerProduktItems.Count();
	}

	/// <summary>
	/// The void return means callers cannot await this; an error from any step, including the
	/// background work, is caught and logged.
	/// </summary>
	public async void LicenseChecked(List<CampusProduct> products, List<long> allUseableHerstellerProductIDs, List<string> polymerFamilies, List<CampusProducer> campusProducers, List<CampusPropertyGroup> allPropertyGroups, IHpModulInteractorUi interactorUi)
	{
		try
		{
			_interactorUi = interactorUi;
			_filter.UseableProductIDs = allUseableHerstellerProductIDs;
			NotifyPropertyChanged((BaseViewmodel m) => CanUseAllData);
			AllPolymerFamilies.Clear();
			AllPolymerFamilies.AddRange(polymerFamilies);
			_possiblePropertyGroupItemsOhneChemBestaendigkeit.Clear();
			// Sub groups are fetched lazily through the interactor, which is read when the
			// callback runs.
			List<ItemPropertyGroupViewModel> collection = UiHelper.CreatePossiblePropertyGroupItems(allPropertyGroups, ItemPropertyGroupViewModel.EContext.ProductDetails, base.Language, (long parentGroupId) => InteractorUi?.OnGetSubPropertyGroups?.Invoke(parentGroupId));
			_possiblePropertyGroupItemsOhneChemBestaendigkeit.AddRange(collection);
			// From here on, ticking or unticking any of these groups refilters the selected
			// product's rows.
			RegisterForGroupItemsSelectedChanged(_possiblePropertyGroupItemsOhneChemBestaendigkeit);
			BusyIndicator busyIndicator = BusyIndicator.Start(Resources.HandelsproduktDatenWerdenBereitgestellt);
			try
			{
				// The product list, the producer items and the diagram text translator are built
				// on a thread pool thread; CreateProductItems sends its own work back to the UI
				// dispatcher.
				await Task.Run(delegate
				{
					CreateProductItems(products, allUseableHerstellerProductIDs);
					CreateProducerItems(campusProducers);
					_svgTextTranslator = new SvgImageTextTranslator(HandelsprodukteDiagrammTexte.DiagrammTexteDeEn);
				});
			}
			finally
			{
				// The busy indicator closes even when the background work throws.
				busyIndicator?.Close();
			}
		}
		catch (Exception ex)
		{
			_loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
		}
	}

	/// <summary>
	/// Selects the item, so that its property rows for the compare matrix and the published data
	/// sheet are those of this product, then publishes the usable flag together with the sheet.
	/// </summary>
	public void SelectForCompare(ItemHerstellerProduktViewModel item)
	{
		if (item == null)
		{
			return;
		}
		SelectedHerstellerProduktItem = item;
		// The rows are replaced with the compare-matrix selection, so the details view of this
		// item now shows those rows until it is selected anew.
		item.PropertyValueItems.Clear();
		item.PropertyValueItems.AddRange(ReadAndCreatePropertyItems(ItemPropertyGroupViewModel.EContext.VergleichsMatrix));
		BusyIndicator busyIndicator = BusyIndicator.Start();
		// The busy indicator is open only while the event is published.
		_eventAggregator.GetEvent<ItemAddedForCompareEvent>().Publish(new Tuple<bool, ProductDataSheet>(item.Nutzbar, ProductDataSheet));
		busyIndicator?.Close();
	}

	public void SelectProduct(long productId)
	{
		// No match selects null, which the setter stores without clearing the shown details;
		// SingleOrDefault throws if two items share the id.
		SelectedHerstellerProduktItem = _herstellerProduktItems.SingleOrDefault((ItemHerstellerProduktViewModel m) => m.RefObject.Id == productId);
	}

	/// <summary>
	/// Cancelling the close and hiding the window keeps the one instance and its view model for the
	/// next CmdCompareTable run.
	/// </summary>
	private void _compareProductsView_Closing(object sender, CancelEventArgs e)
	{
		_compareProductsWindow.Hide();
		NotifyPropertyChanged((BaseViewmodel m) => ProductCompareWindowIsVisible);
		e.Cancel = true;
	}

	private void ClearDetails()
	{
		if (_selectedHerstellerProduktItem != null)
		{
			// Only the selected product's rows are cleared here; the filtered list the view binds
			// to is rebuilt on the next selection or group change.
			_selectedHerstellerProduktItem.PropertyValueItems.Clear();
			NotifyPropertyChanged((BaseViewmodel m) => FilteredPropertyValueItemsOfSelectedProduct);
		}
		if (ImageItems != null)
		{
			ImageItems.Clear();
			NotifyPropertyChanged((BaseViewmodel m) => ImageItems);
		}
	}

	/// <summary>
	/// Enabled only while no compare window is visible; CmdSelectForCompare_CanExecute is its
	/// opposite, so adding a product for comparison needs the window open.
	/// </summary>
	private bool CmdCompareTable_CanExecute(object obj)
	{
		if (_compareProductsWindow != null)
		{
			return !_compareProductsWindow.IsVisible;
		}
		return true;
	}

	private void CmdCompareTable_Execute(object obj)
	{
		if (_compareProductsWindow == null)
		{
			// The window, its view model and the Closing handler are set up only on the first run;
			// after that the hidden window is shown again.
			_compareProductsWindow = new CompareProductsWindow();
			_compareProductsWindow.DataContext = new CompareProductsViewModel(base.Language, _possiblePropertyGroupItemsOhneChemBestaendigkeit, _interactorUi);
			_compareProductsWindow.Closing += _compareProductsView_Closing;
			_compareProductsWindow.Owner = Application.Current.MainWindow;
		}
		_compareProductsWindow.Show();
		NotifyPropertyChanged((BaseViewmodel m) => ProductCompareWindowIsVisible);
	}

	private bool CmdPropertieChart_CanExecute(object obj)
	{
		try
		{
			if (_eigenschaftsWerteVerteilungWindow != null)
			{
				return !_eigenschaftsWerteVerteilungWindow.IsVisible;
			}
			return true;
		}
		catch
		{
			return false;
		}
	}

	private void CmdPropertieChart_Execute(object obj)
	{
		if (_eigenschaftsWerteVerteilungWindow == null)
		{
			// The chart view model gets the interactor through Init after it is set as
			// DataContext; as with the compare window, it is created once and hidden on close.
			_eigenschaftsWerteVerteilungWindow = new EigenschaftsWerteVerteilungWindow();
			EigenschaftsWerteVerteilungViewModel eigenschaftsWerteVerteilungViewModel = new EigenschaftsWerteVerteilungViewModel(base.Language);
			_eigenschaftsWerteVerteilungWindow.DataContext = eigenschaftsWerteVerteilungViewModel;
			eigenschaftsWerteVerteilungViewModel.Init(_interactorUi);
			_eigenschaftsWerteVerteilungWindow.Closing += PropertiesChartView_Closing;
			_eigenschaftsWerteVerteilungWindow.Owner = Application.Current.MainWindow;
		}
		_eigenschaftsWerteVerteilungWindow.Show();
	}

	private bool CmdSearchHerstellerProdukte_CanExecute(object obj)
	{
		return true;
	}

	private void CmdSearchHerstellerProdukte_Execute(object obj)
	{
		// The filter collected from the other properties goes to the interactor, whose product
		// list replaces the current one.
		List<CampusProduct> products = InteractorUi?.OnFilterUpdated?.Invoke(_filter);
		ClearDetails();
		ReFreshProdukteListe(products);
	}

	private bool CmdSelectForCompare_CanExecute(object obj)
	{
		if (_compareProductsWindow != null)
		{
			return _compareProductsWindow.IsVisible;
		}
		return false;
	}

	private void CmdSelectForCompare_Execute(object obj)
	{
		SelectForCompare(obj as ItemHerstellerProduktViewModel);
	}

	private bool CmdSelectPolymerFamilies_CanExecute(object obj)
	{
		return true;
	}

	private void CmdSelectPolymerFamilies_Execute(object obj)
	{
		PolymerFamilyFilterWindow polymerFamilyFilterWindow = new PolymerFamilyFilterWindow();
		// The current selection is passed in so the dialog opens with those families already
		// chosen.
		PolymerFamilyFilterViewModel polymerFamilyFilterViewModel = new PolymerFamilyFilterViewModel(AllPolymerFamilies, _selectedPolymerFamilies);
		polymerFamilyFilterWindow.DataContext = polymerFamilyFilterViewModel;
		polymerFamilyFilterWindow.Owner = Application.Current.MainWindow;
		// ShowDialog returns true only when the dialog confirms; otherwise filter, selection and
		// count stay unchanged.
		if (polymerFamilyFilterWindow.ShowDialog() == true)
		{
			List<string> polymerFamilies = polymerFamilyFilterViewModel.GetSelectedPolymerFamilyName();
			// The filter is updated without a new search; the list changes when the search runs.
			_filter.PolymerFamilyNames = polymerFamilies;
			InteractorUi.OnPolymerFamiliesSelected?.Invoke(polymerFamilies);
			UpdateSelectedPolymerFamilies(polymerFamilies);
			CountOfSelectedPolymerFamilies = polymerFamilies.Count;
		}
	}

	private bool CmdShowSymboleBezeichnungenWindow_CanExecute(object obj)
	{
		if (_wndSymboleBezeichnungen != null)
		{
			// Enabled before the window exists and while it is hidden, which is its state after it
			// has been closed once.
			return _wndSymboleBezeichnungen.Visibility == Visibility.Hidden;
		}
		return true;
	}

	private void CmdShowSymboleBezeichnungenWindow_Execute(object obj)
	{
		if (_wndSymboleBezeichnungen == null)
		{
			// The help text is fetched through the interactor when the window asks for it, not
			// when it is created.
			_wndSymboleBezeichnungen = new MarkdownHelpWindow(() => _interactorUi.GetSpezielleSymboleHelpString());
			_wndSymboleBezeichnungen.Owner = Application.Current.MainWindow;
			_wndSymboleBezeichnungen.Closing += delegate(object sender, CancelEventArgs args)
			{
				// Closing is cancelled and the window hidden, and focus goes to the first active
				// window found.
				args.Cancel = true;
				_wndSymboleBezeichnungen.Hide();
				WindowsHelper.GetCurrentFirstActiveWindow()?.Focus();
			};
		}
		_wndSymboleBezeichnungen.Show();
	}

	private void CreateProducerItems(List<CampusProducer> campusProducers)
	{
		// Items are added to the existing list without clearing it, so each call appends another
		// set.
		foreach (CampusProducer campusProducer in campusProducers)
		{
			_producerItems.Add(new ItemFormmasseHerstellerViewModel
			{
				RefObject = campusProducer,
				Language = base.Language
			});
		}
	}

	private void CreateProductItems(List<CampusProduct> products, List<long> useableProductIds)
	{
		Dispatcher dispatcher = Application.Current.Dispatcher;
		// The product list is bound to the view and is filled on the UI thread; a call from
		// another thread waits until the dispatcher has run it.
		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(delegate
			{
				CreateProductItems(products, useableProductIds);
			});
			return;
		}
		_herstellerProduktItems.Clear();
		// Either no products or no usable ids leaves the list empty after the Clear above.
		if (products?.Any() != true || !useableProductIds.Any())
		{
			return;
		}
		// Example: products 1, 2 and 3 with usable ids {2} give three items, only the second
		// marked usable; with the usable-only flag on, the removal below leaves just item 2.
		List<ItemHerstellerProduktViewModel> list = products.Select((CampusProduct m) => new ItemHerstellerProduktViewModel
		{
			RefObject = m,
			Nutzbar = useableProductIds.Contains(m.Id)
		}).ToList();
		if (list.Any())
		{
			_herstellerProduktItems.AddRange(list);
		}
		if (!_showOnlyUsableHandelsProdukte)
		{
			return;
		}
		// ToList takes a copy first, so items can be removed from the collection while going
		// through it.
		foreach (ItemHerstellerProduktViewModel item in _herstellerProduktItems.Where((ItemHerstellerProduktViewModel m) => !m.Nutzbar).ToList())
		{
			_herstellerProduktItems.Remove(item);
		}
	}

	/// <summary>
	/// Builds one row per property value, followed by one more row for each of its condition
	/// values. Example: a value with two conditions gives three rows, the first without a condition
	/// and the next two each holding one condition.
	/// </summary>
	private List<ItemPropertyValueViewModel> CreatePropertyValueItemList(string language, List<CampusPropertyValue> propertyValuesOfProduct)
	{
		List<ItemPropertyValueViewModel> list = new List<ItemPropertyValueViewModel>();
		foreach (CampusPropertyValue campusPropertyValue in propertyValuesOfProduct)
		{
			ItemPropertyValueViewModel item = new ItemPropertyValueViewModel(language)
			{
				CampusPropertyValue = campusPropertyValue
			};
			list.Add(item);
			if (!campusPropertyValue.PropertyConditionValues.Any())
			{
				continue;
			}
			foreach (CampusPropertyConditionValue propertyConditionValue in campusPropertyValue.PropertyConditionValues)
			{
				list.Add(new ItemPropertyValueViewModel(language)
				{
					CampusPropertyValue = campusPropertyValue,
					PropertyConditionValue = propertyConditionValue
				});
			}
		}
		return list;
	}

	private void OnLanguageChanged(string language)
	{
		// Keeps only the first two characters in lower case: "de-DE" becomes "de", which
		// ImageItems compares against "de".
		base.Language = language.Substring(0, 2).ToLower();
	}

	private void PropertiesChartView_Closing(object sender, CancelEventArgs e)
	{
		_eigenschaftsWerteVerteilungWindow.Hide();
		e.Cancel = true;
	}

	private void PropertyGroupItem_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// Only a change of IsSelected on a group refilters the rows of the selected product.
		if (e.PropertyName == "IsSelected")
		{
			UpdatePropertyValueItemsOfSelectedProduct(_selectedHerstellerProduktItem?.PropertyValueItems);
			OnPropertyChanged("FilteredPropertyValueItemsOfSelectedProduct");
		}
	}

	private List<ItemPropertyValueViewModel> ReadAndCreatePropertyItems(ItemPropertyGroupViewModel.EContext context)
	{
		// Without a selected product this returns null, and SelectForCompare passes that to
		// AddRange.
		if (SelectedHerstellerProduktItem == null)
		{
			return null;
		}
		// The context picks which id list filters the rows, the product details list or the
		// compare matrix list.
		List<long> propertyGroupIDs = ((context == ItemPropertyGroupViewModel.EContext.ProductDetails) ? _selectedPropertyGroupIds : _selectedPropertyGroupIdsForCompareMatrix);
		List<CampusPropertyValue> list = ProducerProductsDS.Instance.ReadPropertyValuesByProductId(SelectedHerstellerProduktItem.RefObject.Id, base.Language);
		// An empty id list keeps every value. Example: ids [4] keep only values whose property
		// belongs to group 4.
		list = (from m in list
			where !propertyGroupIDs.Any() || propertyGroupIDs.Contains(m.Property.PropertyGroup.Id)
			select m).ToList();
		return CreatePropertyValueItemList(base.Language, list);
	}

	private void ReFreshProdukteListe(List<CampusProduct> products)
	{
		BusyIndicator busyIndicator = BusyIndicator.Start(Resources.BitteWarten_PPP);
		// The rebuild runs as a continuation after a 300 ms delay; it is scheduled on the
		// synchronization context of the caller, which is the UI thread for the commands and
		// property setters here.
		Task.Run(async delegate
		{
			await Task.Delay(300);
		}).ContinueWith(delegate
		{
			// Usable flags come from the filter's ids, which LicenseChecked set.
			CreateProductItems(products, _filter.UseableProductIDs);
			busyIndicator?.Close();
		}, TaskScheduler.FromCurrentSynchronizationContext());
	}

	private void RegisterForGroupItemsSelectedChanged(List<ItemPropertyGroupViewModel> items)
	{
		items.ForEach(delegate(ItemPropertyGroupViewModel item)
		{
			item.PropertyChanged += PropertyGroupItem_OnPropertyChanged;
		});
	}

	private void UpdateDetailsOfProduct(DexProductDetails productDetails)
	{
		List<ItemPropertyValueViewModel> collection = CreatePropertyValueItemList(base.Language, productDetails?.PropertyValues ?? new List<CampusPropertyValue>());
		// Called only after the setter has checked that a product is selected, so the item is not
		// null here.
		SelectedHerstellerProduktItem.PropertyValueItems.Clear();
		SelectedHerstellerProduktItem.PropertyValueItems.AddRange(collection);
		// A new data sheet replaces the old one on every selection; SelectForCompare publishes
		// this sheet.
		ProductDataSheet = new ProductDataSheet(base.Language)
		{
			Product = SelectedHerstellerProduktItem?.RefObject,
			Images = productDetails?.SvgImages,
			MediumResistances = productDetails?.Resistances,
			PropertyValues = productDetails?.PropertyValues
		};
	}

	private void UpdatePropertyValueItemsOfSelectedProduct(OptimizedObservableCollection<ItemPropertyValueViewModel> propertyItems)
	{
		_filteredPropertyValueItemsOfSelectedProduct.Clear();
		// A null argument leaves the filtered list empty; otherwise the rows are taken from the
		// selected product.
		if (propertyItems != null)
		{
			List<long> selectedGroupIDs = (from m in _possiblePropertyGroupItemsOhneChemBestaendigkeit
				where m.IsSelected
				select m.Id).ToList();
			// With no group ticked, every row passes. Example: groups 2 and 5 ticked keep only
			// rows whose property belongs to group 2 or group 5.
			IEnumerable<ItemPropertyValueViewModel> collection = _selectedHerstellerProduktItem.PropertyValueItems.Where((ItemPropertyValueViewModel m) => selectedGroupIDs.Any() ? selectedGroupIDs.Contains(m.CampusPropertyValue.Property.PropertyGroup.Id) : true);
			_filteredPropertyValueItemsOfSelectedProduct.AddRange(collection);
		}
	}

	private void UpdateSelectedPolymerFamilies(List<string> selectedPolymerFamilies)
	{
		// The list is refilled in place, so the instance that was handed to the polymer family
		// dialog stays current.
		_selectedPolymerFamilies.Clear();
		_selectedPolymerFamilies.AddRange(selectedPolymerFamilies);
		NotifyPropertyChanged((BaseViewmodel m) => SelectedPolymerFamilies);
	}
}
