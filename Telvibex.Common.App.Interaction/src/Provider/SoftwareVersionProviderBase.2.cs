/*
 * Holds an application's version state: its name, a demo flag, whether all customer products are
 * usable and an unlimited flag. SetUsingDetails derives the displayed licence details from licence
 * settings and updates the demo and product flags.
 */
using Telvibex.Common.App.Interfaces;
using Telvibex.Common.Language.Properties;
using Telvibex.Datamodel.CustomerRelation;
using System;

namespace Telvibex.Common.App.Interaction.Provider;
public abstract class SoftwareVersionProviderBase : ISoftwareVersionProviderBase
{
    private readonly string _softwareName;
    private bool? _allCustomerProductsUseable;
    private bool _isDemoVersion;
    private bool _unlimited = false;
    protected SoftwareVersionProviderBase(bool? allCustomerProductsUseable, string softwareName)
    {
        _allCustomerProductsUseable = allCustomerProductsUseable;
        _softwareName = softwareName;
    }
    public string SoftwareName => _softwareName;
    public bool IsDemoVersion
    {
        get { return _isDemoVersion; }
        set
        {
            _isDemoVersion = value;
        }
    }

    public bool? AllCustomerProductsUseable
    {
        get { return _allCustomerProductsUseable; }
        set
        {
            _allCustomerProductsUseable = value;
        }
    }
    public bool Unlimited
    {
        get { return _unlimited; }
        set
        {
            _unlimited = value;
        }
    }
    public Action<bool> OnIsDemoVersionChanged { get; set; }

    /// <summary>
    /// A null input gives the demo version with null texts and false, and leaves
    /// AllCustomerProductsUseable unchanged. Otherwise product usability is true when the usage
    /// contains the producer-product component, with a null answer counting as false, or when the
    /// registered application has one particular name. The period is the end date as a short date
    /// in the current culture, or null when there is no end date.
    /// </summary>
    public void SetUsingDetails(AppUserSettings appUserSettings, out string lizenzNehmer, out string nutzungsZeitraum, out bool allCustomerproductsUseable)
    {
        lizenzNehmer = null;
        allCustomerproductsUseable = false;
        nutzungsZeitraum = null;
        if (appUserSettings == null)
        {
            IsDemoVersion = true;
            allCustomerproductsUseable = false;
        }
        else
        {
            IsDemoVersion = false;
            lizenzNehmer = appUserSettings.InstallInfos.Value;
            allCustomerproductsUseable = appUserSettings.SoftwareNutzung.ContainsHandelsproduktKomponente() == true;
            if (!allCustomerproductsUseable)
            {
                if (appUserSettings.SoftwareNutzung.Registrierung.Application.Name == "PolPlastics")
                { allCustomerproductsUseable = true; }
            }
            AllCustomerProductsUseable = allCustomerproductsUseable;
            var end = appUserSettings.SoftwareNutzung.BegrenztBis;
            nutzungsZeitraum = end?.ToShortDateString();
        }
    }
}
