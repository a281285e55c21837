using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Prism.Events;
using Telvibex.Datamodel.Campus;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.Interfaces;
using Telvibex.ProducerProducts.Wpf.Provider;
using Xunit;

namespace ProducerProducts.Tests
{
    /// <summary>
    /// The module as HpMainView joins it, without its WPF parts: one Interactor, started as
    /// HpMainView.InitAsync does, the delegates wired as in HpMainView.RegisterForUiActions, and on
    /// the licence result the usable products limited as in HpMainView.OnLicenseChecked; started
    /// with the demo result. Registered under IHpModulInteractorUi as HpMainView registers itself,
    /// with a fresh event aggregator as the program's bootstrapper registers one.
    /// </summary>
    public class ModuleHost : IHpModulInteractorUi
    {
        public readonly Interactor Interactor = new Interactor();

        public ModuleHost()
        {
            PrismServiceManager.Instance.RegisterInstance<IEventAggregator>(new EventAggregator());
            PrismServiceManager.Instance.RegisterInstance<IHpModulInteractorUi>(this);

            // HpMainView.InitAsync, German
            Interactor.Init("de");
            Interactor.SetSpezielleSymboleHelpString(Telvibex.ProducerProducts.Wpf.Properties.Resources.HilfeSymbole);
            Interactor.ReadEigenschaftenDistinctAsync();

            // HpMainView.RegisterForUiActions
            OnMainViewProductSelected += product => Interactor.ReadOrGetAllDataOfProduct(product);
            OnPolymerFamiliesSelected += names => Interactor.PolymerFamiliesSelected(names);
            OnFilterUpdated += filter => Interactor.ReadProductsByFilter(filter);
            OnGetSubPropertyGroups += parentGroupId => Interactor.GetSubPropertyGroups(parentGroupId);
            OnGetOnlyPropertiesWithNumberValues += dry => Interactor.GetOnlyPropertiesWithNumberValues(dry);
            OnGetPropertyGroups += () => Interactor.GetPropertyGroups();
            OnGetPropertyValues += (propertyName, lang) => Interactor.GetPropertyValues(propertyName, lang);
            OnGetProductImagesByDescription += (description, lang) => Interactor.GetProductImagesByDescription(description, lang, count => AnswerManyDiagrams(count));
            OnGetMinMaxOfProperty += (idProperty, dry) => Interactor.GetMinMaxOfProperty(idProperty, dry);
            OnSearchByValues += search => Interactor.SearchByValues(search);

            LicenseChecked(Demo);
        }

        /// <summary>
        /// The answer to the over-200-diagrams question (UiHelper.MessageManyDiagrams in the program).
        /// </summary>
        public Func<int, bool> AnswerManyDiagrams { get; set; } = _ => true;

        public List<CampusProduct> AllProducts { get; private set; }

        public List<long> UseableProductIDs { get; private set; }

        /// <summary>
        /// HpMainView.OnLicenseChecked without its view model part; then waits for the property
        /// lists the start reads in the background (the program waits for them before publishing
        /// the licence result).
        /// </summary>
        public void LicenseChecked(LicenseCheckedPayload payload)
        {
            AllProducts = Interactor.ReadAllHandelsprodukte(out var allProductIDs);
            // HpMainView.ExcludeNotUseableIDs
            UseableProductIDs = allProductIDs.Where(m => payload.PlusUsable.GetValueOrDefault() || m % 20 == 0).ToList();
            Interactor.SetUseableProductIDs(UseableProductIDs);
            Assert.True(SpinWait.SpinUntil(() =>
            {
                try
                {
                    return GetBaseData().PropertiesWithoutValues != null;
                }
                catch (NullReferenceException)
                {
                    return false;
                }
            }, TimeSpan.FromSeconds(30)));
        }

        public static LicenseCheckedPayload Demo => new LicenseCheckedPayload { FullVersion = false, PlusUsable = false };

        public Func<DexFilter, List<CampusProduct>> OnFilterUpdated { get; set; }
        public Func<long, bool, DexValuePair> OnGetMinMaxOfProperty { get; set; }
        public Func<bool, List<CampusProperty>> OnGetOnlyPropertiesWithNumberValues { get; set; }
        public Func<string, string, List<CampusImage>> OnGetProductImagesByDescription { get; set; }
        public Func<List<CampusPropertyGroup>> OnGetPropertyGroups { get; set; }
        public Func<string, string, List<CampusPropertyValue>> OnGetPropertyValues { get; set; }
        public Func<long, List<CampusPropertyGroup>> OnGetSubPropertyGroups { get; set; }
        public Func<CampusProduct, DexProductDetails> OnMainViewProductSelected { get; set; }
        public Action<List<string>> OnPolymerFamiliesSelected { get; set; }
        public Func<DexSeachByValues, List<CampusProduct>> OnSearchByValues { get; set; }

        public DexBaseData GetBaseData() => Interactor.GetBaseData();

        public string GetCurrentLanguage() => Interactor.GetLanguage();

        public string GetSpezielleSymboleHelpString() => Interactor.GetSpezielleSymboleHelpString();
    }
}
