/*
 * Maps a licence's AppUserSettings to edition flags and display details. Null settings mean demo,
 * with unlimited and plus reported as true. Otherwise the licensee, unlimited use, plus component
 * and end date come from the settings.
 */
using Telvibex.Datamodel.CustomerRelation;

namespace Telvibex.Common.App.Interaction.Provider
{
    public abstract class SoftwareVersionProviderBase
    {
        public bool IsDemoVersion { get; set; }
        public bool? PlusUsable { get; set; }
        public bool Unlimited { get; set; }

        /// <summary>
        /// Every out value starts as null or false. For example, a limited licence returns
        /// unlimited false and its end date as a short date; with no end date, nutzungsZeitraum
        /// stays null.
        /// </summary>
        public void SetUsingDetails(AppUserSettings appUserSettings, out string lizenzNehmer, out string nutzungsZeitraum, out bool unlimited, out bool plusUseable)
        {
            lizenzNehmer = null;
            unlimited = false;
            plusUseable = false;
            nutzungsZeitraum = null;
            
            if (appUserSettings == null)
            {
                IsDemoVersion = true;
                unlimited = Unlimited = true;
                plusUseable = true;
            }
            else
            {
                IsDemoVersion = false;
                lizenzNehmer = appUserSettings.InstallInfos.Value;

                unlimited = Unlimited = appUserSettings.SoftwareNutzung.IsForUnlimitedUsing();
                
                // A null result from ContainsHandelsproduktKomponente counts as false.
                plusUseable = appUserSettings.SoftwareNutzung.ContainsHandelsproduktKomponente() ?? false;
                PlusUsable = plusUseable;

                nutzungsZeitraum = appUserSettings.SoftwareNutzung.BegrenztBis?.ToShortDateString();
            }
        }
    }
}
