/*
 * Groups the lists that go together as base data: polymer families, properties distinct by name,
 * selected families, useable products and properties without values. Any list is null until it is
 * set.
 */
using Telvibex.Datamodel.Campus;
using System.Collections.Generic;

namespace Telvibex.ProducerProducts.Wpf.DataExchange
{
    public class DexBaseData
    {
        public List<string> PolymerFamilies { get; set; }
        public List<CampusProperty> PropertiesDistinctByName { get; set; }
        public List<string> SelectedPolymerFamilies { get; set; }
        public List<CampusProduct> UseableProducts { get; set; }
        public List<CampusProperty> PropertiesWithoutValues { get; set; }
    }
}
