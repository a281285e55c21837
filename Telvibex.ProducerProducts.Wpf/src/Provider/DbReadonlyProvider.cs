/*
 * Wraps the ProducerProductsDS singleton in read-only query methods, so callers get products,
 * producers, polymer families, properties, groups, values and images through one object. Most
 * methods pass their arguments straight through. Two of them join a polymer-family list into one
 * semicolon-separated string. ReadPropertyGroups swaps in English group names unless the language
 * starts with "de". Only ReadPropertyGroups catches exceptions: it logs them and returns null.
 * Failures in every other method reach the caller.
 */
using Telvibex.Datamodel.Campus;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.DataService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telvibex.ProducerProducts.Wpf.Provider
{
    public class DbReadonlyProvider
    {
        private ILoggingService _loggingService;

        public DbReadonlyProvider()
        {
            // The logger is resolved once, at construction. If it is null, the null-conditional
            // call in ReadPropertyGroups simply skips logging.
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        }

        public void ReadAllDataForDataSheet(long? productId, string language,
            out CampusProduct product,
            out List<CampusImage> svgImages,
            out List<CampusMediumResistance> resistances,
            out List<CampusPropertyValue> propertyValues)
        {
            ProducerProductsDS.Instance.ReadAllDataForDataSheet(productId, language,
                out product, out svgImages, out resistances, out propertyValues);
        }

        public List<CampusProduct> ReadAllHandelsprodukte()
        {
            return ProducerProductsDS.Instance.ReadHerstellerProdukte(null);
        }

        public List<long> ReadAllHerstellerProdukteIDs()
        {
            return ProducerProductsDS.Instance.ReadHerstellerProduktIDs();
        }

        public List<CampusProducer> ReadFormmasseHersteller()
        {
            return ProducerProductsDS.Instance.ReadProducers();
        }

        public bool ReadDryAndCondOfPropertyValue(long idProperty, out object dry, out object cond)
        {
            return ProducerProductsDS.Instance.ReadDryAndCondOfPropertyValue(idProperty, out dry, out cond);
        }

        public List<string> ReadPolymerFamilies()
        {
            return ProducerProductsDS.Instance.ReadPolymerFamilies();
        }

        public List<CampusImage> ReadProductImagesByDescription(string chartPropertyDescription, List<string> polymerFamilies, string language, Func<int, bool> onGroesser200Items)
        {
            // A null or empty family list becomes null, not an empty string. For example, ["PA6",
            // "PBT"] becomes "PA6;PBT". The callback is forwarded unchanged.
            var pfs = polymerFamilies != null && polymerFamilies.Any() ? string.Join(";", polymerFamilies) : null;
            return ProducerProductsDS.Instance.ReadProductImagesByDescription(chartPropertyDescription, pfs, language, onGroesser200Items);
        }

        public List<CampusProperty> ReadPropertiesDistinctByName(string language)
        {
            return ProducerProductsDS.Instance.ReadPropertiesDistinctByName(null, language);
        }

        public List<CampusProperty> ReadPropertiesWithoutValues()
        {
            return ProducerProductsDS.Instance.ReadPropertiesWithoutValues();
        }

        public List<CampusPropertyGroup> ReadPropertyGroups(long? idParentGroup, string language)
        {
            try
            {
                var result = ProducerProductsDS.Instance.ReadPropertyGroups(idParentGroup);
                // Any language code starting with "de", in any case, keeps Name. Every other code,
                // such as "en-US", takes NameEn. A null language or a null result list throws here
                // and ends in the catch below.
                var german = language.ToLower().StartsWith("de");
                result.ForEach(pg =>
                {
                    // The group objects are renamed in place, and their parent group gets the same
                    // treatment.
                    pg.Name = german ? pg.Name : pg.NameEn;
                    if (pg.ParentGroup != null)
                    {
                        pg.ParentGroup.Name = german ? pg.ParentGroup.Name : pg.ParentGroup.NameEn;
                    }
                });
                return result;
            }
            catch (Exception ex)
            {
                // Callers get null instead of an exception, so they must check the result for
                // null.
                _loggingService?.Error(GetType(), MethodInfo.GetCurrentMethod()?.Name + ": " + ex.Message);
                return null;
            }
        }

        public List<CampusPropertyValue> ReadPropertyValues(string propertyName, List<string> polymerFamilies, string language)
        {
            // Families are joined the same way as for images, so null or empty input yields null.
            var pfs = polymerFamilies != null && polymerFamilies.Any() ? string.Join(";", polymerFamilies) : null;
            return ProducerProductsDS.Instance.ReadPropertyValues(propertyName, pfs, language);
        }

        public List<CampusPropertyValue> ReadPropertyValuesByProductId(long idProduct, string language)
        {
            return ProducerProductsDS.Instance.ReadPropertyValuesByProductId(idProduct, language);
        }

        public bool ReadMinMaxOfPropertyValue(long idProperty, bool dry, out object min, out object max, out string info)
        {
            return ProducerProductsDS.Instance.ReadMinMaxOfPropertyValue(idProperty, dry, out min, out max, out info);
        }

        public List<CampusProperty> ReadOnlyPropertiesWithNumberValues(bool dry)
        {
            return ProducerProductsDS.Instance.ReadOnlyPropertiesWithNumberValues(dry);
        }

        public List<CampusProduct> SearchByValues(IEnumerable<(CampusProperty property, double? minValue, double? maxValue)> propertyValues, bool dry)
        {
            // The tuples are copied into a list before the call. A null propertyValues throws
            // ArgumentNullException here.
            return ProducerProductsDS.Instance.SearchByValues(propertyValues.ToList(), dry);
        }
    }
}
