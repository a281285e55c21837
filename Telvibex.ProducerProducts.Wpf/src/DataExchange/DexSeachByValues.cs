/*
 * Describes a value search as a Dry flag plus optional min and max bounds for each property.
 */
using Telvibex.Datamodel.Campus;
using System.Collections.Generic;

namespace Telvibex.ProducerProducts.Wpf.DataExchange
{
    public class DexSeachByValues
    {
        public bool Dry { get; set; }
        public IEnumerable<(CampusProperty property, double? minValue, double? maxValue)> PropertyValues { get; set; }
    }
}
