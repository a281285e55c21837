/*
 * Prism pub-sub event whose payload wraps one SoftwareNutzung object from the customer-relation
 * data model.
 */
using Telvibex.Datamodel.CustomerRelation;
using Prism.Events;

namespace Telvibex.PrismEvents
{
    public class LicenseActivationEvent : PubSubEvent<PayloadLicensActivation>
    {
    }

   public class PayloadLicensActivation
    {
     public SoftwareNutzung SwNutzung { get; set; }
    }
}
