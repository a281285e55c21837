/*
 * Bundles filter inputs: the HandelsnameSuchtext text, an OnlyUseable flag, polymer family names,
 * a producer and useable product IDs. Each one is null or false until set.
 */
using Telvibex.Datamodel.Campus;
using System.Collections.Generic;

namespace Telvibex.ProducerProducts.Wpf.DataExchange
{
    public class DexFilter
    {
        public string HandelsnameSuchtext { get; set; }
        public bool OnlyUseable { get; set; }
        public List<string> PolymerFamilyNames { get; set; }
        public CampusProducer Producer { get; set; }
        public List<long> UseableProductIDs { get; set; }
    }
}
