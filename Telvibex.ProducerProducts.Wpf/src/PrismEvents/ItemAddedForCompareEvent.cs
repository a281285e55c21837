/*
 * Declares Prism pub/sub events for three things: a data sheet added for comparison together with
 * a bool, a product ID whose details should be shown, and a chart update carrying an
 * OnlySelectedValue flag.
 */
using Telvibex.Datamodel.Campus;
using System;

namespace Telvibex.ProducerProducts.Wpf.PrismEvents
{
    public class ItemAddedForCompareEvent : Prism.Events.PubSubEvent<Tuple<bool, ProductDataSheet>>
    {

    }

    public class ProductDetailsShowEvent : Prism.Events.PubSubEvent<long>
    {
    }

    public class ChartHavetoUpdateEvent : Prism.Events.PubSubEvent<ChartHavetoUpdatePayload>
    {

    }

    public class ChartHavetoUpdatePayload
    {
        public bool OnlySelectedValue { get; set; }
    }

}
