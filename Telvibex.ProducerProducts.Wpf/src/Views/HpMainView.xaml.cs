/*
 * Hosts the main product catalogue view and connects its view model to one static Interactor that
 * reads and filters product data. When a LicenseCheckedEvent arrives, the view wires its delegate
 * properties to the Interactor and limits the usable product IDs by the licence. It then passes
 * families, producers and property groups to the view model and preloads number-valued properties
 * in the background. The stored licence payload decides, each time the view becomes visible,
 * whether to show a one-time notice about the products of the extended edition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telvibex.Common.Calculations;
using Telvibex.Datamodel.Campus;
using Telvibex.LoggingService;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.Interfaces;
using Telvibex.ProducerProducts.Wpf.PrismEvents;
using Telvibex.ProducerProducts.Wpf.Properties;
using Telvibex.ProducerProducts.Wpf.ViewModels;
using Prism.Events;
using Xceed.Wpf.Toolkit;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class HpMainView : UserControl, IHpModulInteractorUi
{
    readonly HpMainViewModel _viewModel;
    LicenseCheckedPayload? _licenseCheckedPayload;

    public HpMainView()
    {
        InitializeComponent();

        try
        {
            PrismServiceManager.Instance.RegisterInstance<IHpModulInteractorUi>(this);
            _viewModel = PrismServiceManager.Instance.Resolve<HpMainViewModel>();
            _viewModel.InteractorUi = this;
            DataContext = _viewModel;

            // Eventhandling ProductDetailsShow aufgrund von ProductCompare
            var eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<ProductDetailsShowEvent>().Subscribe(OnProductDetailsShow);
            eventAggregator.GetEvent<LicenseCheckedEvent>().Subscribe(OnLicenseChecked);

            IsVisibleChanged += async (_, args) =>
            {
                if ((bool)args.NewValue)
                {
                    // The notice needs a licence payload that has already been received and a
                    // note-shown callback that does not return true; a missing callback counts as
                    // not shown. It also needs an explicit false in FullVersion or PlusUsable.
                    if (_licenseCheckedPayload is not null && _viewModel.OnTheNoteWasShown?.Invoke() != true && 
                        (_licenseCheckedPayload.FullVersion == false || _licenseCheckedPayload.PlusUsable == false))
                    {
                        // ShowThePlusNotice marshals back to the UI thread, and the worker waits
                        // until the message box is closed, so the note is flagged as shown only
                        // after the user has dismissed it.
                        await Task.Run(ShowThePlusNotice);
                        _viewModel.OnSetTheNoteWasShown?.Invoke(true);
                    }
                }
            };
        }
        catch (Exception ex)
        {
            // Logged, not rethrown: MainWindow.xaml builds this view, so a throw would keep the
            // whole main window from opening.
            PrismServiceManager.Instance.Resolve<ILoggingService>()?.ErrorFormat(GetType(), "{0}: {1}", nameof(HpMainView), ex.Message);
        }
    }

    /// <summary>
    /// These are filled by RegisterForUiActions with +=. Every further LicenseCheckedEvent adds
    /// another handler, and a Func with several handlers returns the result of the last one.
    /// </summary>
    public Func<DexFilter, List<CampusProduct>>? OnFilterUpdated { get; set; }
    public Func<string, string, List<CampusImage>>? OnGetProductImagesByDescription { get; set; }
    public Func<long, bool, DexValuePair>? OnGetMinMaxOfProperty { get; set; }
    public Func<List<CampusPropertyGroup>>? OnGetPropertyGroups { get; set; }
    public Func<bool, List<CampusProperty>>? OnGetOnlyPropertiesWithNumberValues { get; set; }
    public Func<DexSeachByValues, List<CampusProduct>>? OnSearchByValues { get; set; }
    public Func<string, string, List<CampusPropertyValue>>? OnGetPropertyValues { get; set; }
    public Func<long, List<CampusPropertyGroup>>? OnGetSubPropertyGroups { get; set; }
    public Func<CampusProduct, DexProductDetails>? OnMainViewProductSelected { get; set; }
    public Action<List<string>>? OnPolymerFamiliesSelected { get; set; }

    public static void InitAsync(Telvibex.LoggingService.ILoggingService loggingService, string language, Action onFinished)
    {
        try
        {
            // Uses the first two characters of the language in lower case, for example "de-DE"
            // becomes "de". If anything throws, the error is logged and onFinished is not called.
            Interactor.Init(language[..2].ToLower());
            // The symbols help of the module's texts, for the help window.
            Interactor.SetSpezielleSymboleHelpString(Properties.Resources.HilfeSymbole);
            Interactor.ReadEigenschaftenDistinctAsync();

            onFinished?.Invoke();
        }
        catch (Exception ex)
        {
            loggingService?.ErrorFormat(typeof(HpMainView), $"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
        }
    }

    public DexBaseData GetBaseData() => Interactor.GetBaseData();

    public string GetCurrentLanguage() => Interactor.GetLanguage();

    public string GetSpezielleSymboleHelpString() => Interactor.GetSpezielleSymboleHelpString();

    List<long> ExcludeNotUseableIDs(List<long> allHerstellerProductIDs, bool allUseable)
        => allHerstellerProductIDs.Where(m => allUseable || m % 20 == 0).ToList();

    /// <summary>
    /// Static, so all instances and InitAsync share one Interactor.
    /// </summary>
    static readonly Interactor Interactor = new();

    void OnLicenseChecked(LicenseCheckedPayload payload)
    {
        // Stored for the IsVisibleChanged handler, which decides on the extended-edition notice
        // from it.
        _licenseCheckedPayload = payload;

        // Registrieren um UI über Interactor zu steuern
        RegisterForUiActions(Interactor);

        // Handelsprodukte einlesen und setzen
        var allHandelsprodukte = Interactor.ReadAllHandelsprodukte(out var allProductIDs);
        var filteredProductIDs = ExcludeNotUseableIDs(allProductIDs, payload.PlusUsable.GetValueOrDefault());

        // The usable IDs are set before families, producers and property groups are read from the
        // Interactor.
        Interactor.SetUseableProductIDs(filteredProductIDs);
        var familieNames = Interactor.GetPolymerFamilies();
        var producers = Interactor.GetProducers();
        var propertyGroups = Interactor.GetPropertyGroups();
        _viewModel.LicenseChecked(allHandelsprodukte, filteredProductIDs, familieNames, producers, propertyGroups, this);
        // Not awaited; calls GetOnlyPropertiesWithNumberValues for both values of the flag that
        // the UI passes as dry.
        Task.Run(() =>
        {
            Interactor.GetOnlyPropertiesWithNumberValues(true);
            Interactor.GetOnlyPropertiesWithNumberValues(false);
        });

        // The tabs for diagrams and for property values get their view models with the base data
        // and the licence's Plus flag.
        var searchChartsViewModel = new SearchChartsViewModel(Interactor.GetLanguage());
        searchChartsViewModel.Init(this, GetBaseData(), payload.PlusUsable);
        SearchChartsView.DataContext = searchChartsViewModel;
        var eigenschaftenUndWerteMainViewModel = new EigenschaftenUndWerteMainViewModel();
        eigenschaftenUndWerteMainViewModel.SetMembersAndCreatePossiblePropertyItems(GetBaseData(), payload.PlusUsable);
        EigenschaftenUndWerteMainView.DataContext = eigenschaftenUndWerteMainViewModel;
    }

    void OnProductDetailsShow(long productId)
    {
        MainTabControl.SelectedIndex = 0;
        _viewModel.SelectProduct(productId); 
    }

   void RegisterForUiActions(Interactor interactor)
   {
       OnMainViewProductSelected += (CampusProduct product) =>
           interactor.ReadOrGetAllDataOfProduct(product);

       OnPolymerFamiliesSelected += (List<string> polymerFamilyNames) =>
           interactor.PolymerFamiliesSelected(polymerFamilyNames);

       OnFilterUpdated += (DexFilter filter) =>
           interactor.ReadProductsByFilter(filter);

       OnGetSubPropertyGroups += (long parentGroupId) =>
           interactor.GetSubPropertyGroups(parentGroupId);

       OnGetOnlyPropertiesWithNumberValues += (bool dry) =>
           interactor.GetOnlyPropertiesWithNumberValues(dry);

       OnGetPropertyGroups += () => interactor.GetPropertyGroups();

       OnGetPropertyValues += (propertyName, language) => interactor.GetPropertyValues(propertyName, language);

       // The Interactor also gets a callback that hands a count to UiHelper.MessageManyDiagrams.
       OnGetProductImagesByDescription += (chartDescription, language) =>
           interactor.GetProductImagesByDescription(chartDescription, language, count => UiHelper.MessageManyDiagrams(count));

       OnGetMinMaxOfProperty += (idProperty, dryIsSelected) => interactor.GetMinMaxOfProperty(idProperty, dryIsSelected);

       OnSearchByValues += (dexSearchByValues) => interactor.SearchByValues(dexSearchByValues);
   }

    void ShowThePlusNotice()
    {
        // When called from the Task.Run worker, it re-invokes itself synchronously on the
        // dispatcher and returns. The message box is therefore always shown on the UI thread, with
        // the main window as owner.
        if (!Dispatcher.CheckAccess())
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)ShowThePlusNotice);
            return;
        }

        // The product count from the view model goes through Mathematic.Round with 100 before it
        // fills the placeholder of the resource message.
        var roundDown = Mathematic.Round(_viewModel.GetCountOfHerstellerProduktItems(), 100);

        var message = string.Format(Properties.Resources.Hinweis_Handelsprodukte_Plus, roundDown);
        System.Windows.MessageBox.Show(Common.Wpf.Helper.WindowsHelper.GetAppMainWindow(), message, Common.Language.Properties.Resources.Hinweis,
            MessageBoxButton.OK, MessageBoxImage.Asterisk);
    }
}
