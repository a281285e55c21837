/*
 * Groups one product's SVG images, property values and medium resistances. StateProvider caches
 * these objects by product ID.
 */
using Telvibex.Datamodel.Campus;
using System.Collections.Generic;

namespace Telvibex.ProducerProducts.Wpf.DataExchange
{
    public class DexProductDetails
    {
        public List<CampusImage> SvgImages { get; set; }
        public List<CampusPropertyValue> PropertyValues { get; set; }
        public List<CampusMediumResistance> Resistances { get; set; }
    }
}
