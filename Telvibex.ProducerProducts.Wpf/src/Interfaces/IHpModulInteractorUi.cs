/*
 * Declares a contract of settable delegate properties and three plain methods, letting outside
 * code supply the handlers for product filtering, value searches, property groups and values,
 * min/max lookups and images. Each handler maps request data to campus or data-exchange results.
 */
using Telvibex.Datamodel.Campus;
using System;
using System.Collections.Generic;

namespace Telvibex.ProducerProducts.Wpf.Interfaces
{
    public interface IHpModulInteractorUi
    {
        Func<DataExchange.DexFilter, List<CampusProduct>> OnFilterUpdated { get; set; }
        Func<Int64, Boolean, DataExchange.DexValuePair> OnGetMinMaxOfProperty { get; set; }
        Func<Boolean, List<CampusProperty>> OnGetOnlyPropertiesWithNumberValues { get; set; }
        Func<String, string, List<CampusImage>> OnGetProductImagesByDescription { get; set; }
        Func<List<CampusPropertyGroup>> OnGetPropertyGroups { get; set; }
        Func<string, string, List<CampusPropertyValue>> OnGetPropertyValues { get; set; }
        Func<Int64, List<CampusPropertyGroup>> OnGetSubPropertyGroups { get; set; }
        Func<CampusProduct, DataExchange.DexProductDetails> OnMainViewProductSelected { get; set; }
        /// <summary>
        /// Unlike the other delegates this one returns nothing, so selected polymer families are
        /// only passed on.
        /// </summary>
        Action<List<string>> OnPolymerFamiliesSelected { get; set; }
        Func<DataExchange.DexSeachByValues, List<CampusProduct>> OnSearchByValues { get; set; }

        DataExchange.DexBaseData GetBaseData();
        String GetCurrentLanguage();
        string GetSpezielleSymboleHelpString();
    }
}
