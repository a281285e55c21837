using System;
using Telvibex.Datamodel.CustomerRelation;

namespace Telvibex.Common.App.Interfaces
{
    /// <summary>
    /// Demo or full version of a software, as the licence check decides it.
    /// </summary>
    public interface ISoftwareVersionProviderBase
    {
        bool IsDemoVersion { get; set; }

        bool? AllCustomerProductsUseable { get; set; }

        Action<bool> OnIsDemoVersionChanged { get; set; }

        void SetUsingDetails(AppUserSettings appUserSettings, out string lizenzNehmer, out string nutzungsZeitraum, out bool allCustomerproductsUseable);
    }
}
