/*
 * Holds state that callers set from outside: products, product IDs, properties, groups, producers,
 * polymer families and the language. It also caches product details by product ID, and keeps
 * separate number-valued property lists for dry and cond.
 */
using Telvibex.Datamodel.Campus;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.ProducerProducts.Wpf.Provider
{
    public class StateProvider
    {
        private List<Tuple<long, DexProductDetails>> _tuples = new List<Tuple<long, DexProductDetails>>();

        public List<CampusProduct> AllHandelsprodukte { get; set; }
        public List<long> AllHerstellerProductIDs { get; set; }
        public List<CampusProperty> AllProperties { get; set; }
        public List<CampusPropertyGroup> AllPropertyGroups { get; set; }
        public List<long> AllUseableProductIDs { get; set; }
        public string Language { get; set; }
        public List<string> PolymerFamilies { get; set; }
        public List<CampusProducer> Producers { get; set; }
        public List<string> SelectedPolymerFamilies { get; set; }
        public List<CampusProperty> PropertiesWithoutValues { get; set; }
        private List<CampusProperty> _propertiesOnlyWithNumberValuesDry;
        private List<CampusProperty> _propertiesOnlyWithNumberValuesCond;



        public void AddToThePropertyValues2ProductList(DexProductDetails productDetails, long productId)
        {
            // Entries are only appended. If the same product ID is added twice,
            // GetDetailsOfProduct throws for that product, because SingleOrDefault rejects a
            // second match.
            _tuples.Add(new Tuple<long, DexProductDetails>(productId, productDetails));
        }

        public List<CampusProduct> GetAllUseableProducts()
        {
            // A null or empty AllUseableProductIDs means no restriction. Otherwise only listed IDs
            // pass: IDs [3, 7] with products 1, 3 and 5 yields only product 3. AllHandelsprodukte
            // must be set first.
            return AllHandelsprodukte.Where(m => AllUseableProductIDs == null || !AllUseableProductIDs.Any() || AllUseableProductIDs.Contains(m.Id)).ToList();
        }

        public DexProductDetails GetDetailsOfProduct(CampusProduct product)
        {
            // Returns null when no details were added for the product's ID.
            return _tuples.SingleOrDefault(m => m.Item1 == product.Id)?.Item2;
        }

        public bool IsGermanLanguage()
        {
            // The check is a case-insensitive prefix test, so "de-AT" counts as German. Language
            // must be set before calling.
            return Language.ToLower().StartsWith("de");
        }

        public List<CampusProperty> GetOnlyPropertiesWithNumberValues(bool dry)
        {
            // Returns null for a state that was never stored through
            // SetOnlyPropertiesWithNumberValues.
            return dry ? _propertiesOnlyWithNumberValuesDry : _propertiesOnlyWithNumberValuesCond;
        }

        public void SetOnlyPropertiesWithNumberValues(List<CampusProperty> properties, bool dry)
        {
            if (dry)
            {
                _propertiesOnlyWithNumberValuesDry = properties;
            }
            else
            {
                _propertiesOnlyWithNumberValuesCond = properties;
            }
        }
    }
}
