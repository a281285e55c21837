/*
 * Holds the view state of an application main window: a flag image chosen by language, the
 * usage/license text, and the server connection state with a derived status brush. The constructor
 * picks the flag from the starting language, and LanguageChanged switches it only when the
 * attached OnLanguageChanged handler agrees. UpdateSoftwareVersionInfo builds the NutzungInfo text
 * from resource strings and sets AllCustomerProductsUseable. UpdateServiceConnectionState drives
 * VerbindungOk, whose setter also announces the brush change.
 */
using System;
using System.Windows.Media;
using Telvibex.MVVM;
using Telvibex.Common.Wpf;

namespace Telvibex.Common.App.UI.ViewModels
{
    public abstract class AppMainWindowBaseViewModel : BaseViewmodel
    {
        #region Fields
        private bool? _allCustomerProductsUseable;
        private ImageSource _flagImage;
        private string _nutzungInfo;
        private bool _verbindungOk;
        #endregion Fields

        public AppMainWindowBaseViewModel(string language) : base(language)
        {
            SetFlagImage(language);
        }

        #region Properties
        public ImageSource FlagImage
        {
            get { return _flagImage; }
            set { SetField(ref _flagImage, value); }
        }

        public string NutzungInfo
        {
            get { return _nutzungInfo; }
            set { SetField(ref _nutzungInfo, value); }
        }
        #endregion Properties

        #region Events_Delegates
        public Action OnActivateLicense { get; set; }
        public Func<string, bool> OnLanguageChanged { get; set; }
        public Action OnResetLicense { get; set; }
        #endregion Events_Delegates

        #region ViewProperties
        /// <summary>
        /// Provides the information about the customer licence
        /// </summary>
        public  bool? AllCustomerProductsUseable
        {
            get => _allCustomerProductsUseable;
            set => SetField(ref _allCustomerProductsUseable, value);
        }

        public Brush StateColorServerVerbindung
        {
            get
            {
                // Crimson when the connection flag is false and ForestGreen when it is true;
                // having no setter, it is refreshed only through the notification raised by
                // VerbindungOk.
                return  !_verbindungOk ? Brushes.Crimson : Brushes.ForestGreen;
            }
        }

        public bool VerbindungOk
        { 
            get { return _verbindungOk; }
            // StateColorServerVerbindung is notified only when SetField reports a change, so
            // setting the same value twice raises nothing for the brush.
            set { if (SetField(ref _verbindungOk, value)) NotifyPropertyChanged(m => this.StateColorServerVerbindung); } 
        }
        #endregion ViewProperties

        #region OnMethods
        public void LanguageChanged(string newValue)
        {
            // With no handler attached, the flag stays unchanged.
            if (OnLanguageChanged?.Invoke(newValue) == true) SetFlagImage(newValue);
        }
        public void UpdateServiceConnectionState(bool available)
        {
            VerbindungOk = available;
        }
        public void UpdateSoftwareVersionInfo(bool demoVersion, bool allCustomerProductsUseable, string nutzungsZeitraum, string lizenzNehmer)
        {
            if (demoVersion)
            {
                NutzungInfo = Telvibex.Common.Language.Properties.Resources.DemoVersion;
                // In the demo branch the caller's allCustomerProductsUseable value is ignored and
                // false is always stored.
                AllCustomerProductsUseable = false;
            }
            else
            {
                // Builds text of the form "<Vollversion> [L / <nutzbar_bis_> P]"; for licensee L
                // and an empty or whitespace period it is just "<Vollversion> [L]".
                string nutzungsInfo = Telvibex.Common.Language.Properties.Resources.Vollversion + " [" + lizenzNehmer; 
                if (!string.IsNullOrWhiteSpace(nutzungsZeitraum)) { nutzungsInfo += " / " + Telvibex.Common.Language.Properties.Resources.nutzbar_bis_ + " " + nutzungsZeitraum; }                
                nutzungsInfo += "]";
                NutzungInfo = nutzungsInfo;
                AllCustomerProductsUseable = allCustomerProductsUseable;
            }
        }

        private void SetFlagImage(string language)
        {
            // The prefix test ignores case, so "de", "DE" or "de-AT" all get the German flag,
            // while every other value gets the UK flag; language must not be null here.
            if (language.ToLower().StartsWith("de"))
            {
                FlagImage = Images.GetBitmapImageFromResources("/Telvibex.Common.App.UI;component/Resources/flag_germany.png");
            }
            else
            {
                FlagImage = Images.GetBitmapImageFromResources("/Telvibex.Common.App.UI;component/Resources/flag_united_kingdom.png");
            }
        }

        #endregion OnMethods
    }
}
