/*
 * Prism pub-sub event wrapping one SoftwareNutzung, with the same payload shape as the license
 * activation event.
 */
using Telvibex.Datamodel.CustomerRelation;
using Prism.Events;

namespace Telvibex.PrismEvents
{
    public class SoftwareUsingEvent : PubSubEvent<PayloadSoftwareUsing> { }
   public class PayloadSoftwareUsing
    {
     public SoftwareNutzung SwNutzung { get; set; }
    }
}
