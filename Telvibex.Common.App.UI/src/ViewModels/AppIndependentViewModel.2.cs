/*
 * Abstract base view model for app-wide display state: a flag image picked from a language string,
 * a usage text built from licence data, a server-connection flag with a derived brush, and
 * callback slots that the host assigns. The constructor hands the language to the base class and
 * picks the flag. Later switches come through LanguageChanged, which changes the flag only when
 * the host callback accepts the new language. UpdateServiceConnectionState and
 * UpdateSoftwareVersionInfo are the entry points that push new state into the bound properties.
 */
using Telvibex.Common.Language.Properties;
using Telvibex.MVVM;
using System;
using Telvibex.Common.Wpf;
using System.Windows.Media;

namespace Telvibex.Common.App.UI.ViewModels
{
    public abstract class AppIndependentViewModel : BaseViewmodel
    {
        protected readonly string _softwareName;
        private ImageSource _flagImage;
        private string _nutzungInfo;
        private bool _allCustomerProductsUseable;
        private bool _verbindungOk;

        public AppIndependentViewModel(string softwareName, string language)
            :base(language)
        {
            // SetFlagImage calls ToLower on the language, so a null language throws here.
            SetFlagImage(language);
            _softwareName = softwareName;
        }

        public ImageSource FlagImage
        {
            get { return _flagImage; }
            set
            {
                _flagImage = value;
                NotifyPropertyChanged(m => FlagImage);
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so a binding only picks up the value
        /// present when it first reads it.
        /// </summary>
        public bool IsUserLicense { get; set; }

        public string NutzungInfo
        {
            get { return _nutzungInfo; }
            set
            {
                _nutzungInfo = value;
                NotifyPropertyChanged(m => NutzungInfo);
            }
        }

        public Action OnActivateLicense { get; set; }

        public Func<bool?> OnIsLicenseActivated { get; set; }

        public Func<string, bool> OnLanguageChanged { get; set; }

        public Action OnResetLicense { get; set; }

        public bool AllCustomerProductsUseable
        {
            get { return _allCustomerProductsUseable; }
            set
            {
                _allCustomerProductsUseable = value;
                NotifyPropertyChanged(m => AllCustomerProductsUseable);
            }
        }

        public string SoftwareName
        {
            get { return _softwareName; }
        }

        /// <summary>
        /// Has no backing field and no setter, so it only refreshes through the extra notification
        /// in VerbindungOk's setter. It is Crimson while the flag is false, which includes the
        /// default before any update, and ForestGreen once it is true.
        /// </summary>
        public Brush StateColorServerVerbindung
        {
            get
            {
                if(!_verbindungOk)
                {
                    return Brushes.Crimson;
                }

                return Brushes.ForestGreen;
            }
        }

        public string UserFullName { get; set; }

        public bool VerbindungOk
        {
            get { return _verbindungOk; }
            set
            {
                _verbindungOk = value;
                NotifyPropertyChanged(m => VerbindungOk);
                // Without this second notification, a bound indicator would keep its old colour,
                // because nothing else announces the brush.
                NotifyPropertyChanged(m => StateColorServerVerbindung);
            }
        }

        public void LanguageChanged(string newValue)
        {
            // With no callback assigned, the comparison is null == true, which is false. Only an
            // explicit true from the host switches the flag image.
            if (OnLanguageChanged?.Invoke(newValue) == true)
            {
                SetFlagImage(newValue);
            }
        }

        public void UpdateServiceConnectionState(bool available)
        {
            VerbindungOk = available;
        }

        public void UpdateSoftwareVersionInfo(bool demoVersion, bool allCustomerProductsUseable, string nutzungsZeitraum, string lizenzNehmer)
        {
            // Demo mode ignores the licensee, the period and the passed useable flag. It always
            // forces AllCustomerProductsUseable to false.
            if (demoVersion)
            {
                NutzungInfo =  Resources.DemoVersion;
                AllCustomerProductsUseable = false;
                return;
            }

            // Example: licensee X with period P gives "<Vollversion> [X / <nutzbar_bis_> P]". With
            // a blank or null period the result is "<Vollversion> [X]".
            var info = Resources.Vollversion + " [" + lizenzNehmer;
            if (!string.IsNullOrWhiteSpace(nutzungsZeitraum))
            {
                info = info + " / " + Resources.nutzbar_bis_ + " " + nutzungsZeitraum;
            }

            info = info + "]";
            NutzungInfo = info;                     

            AllCustomerProductsUseable = allCustomerProductsUseable;
        }

        private void SetFlagImage(string language)
        {
            // This is a case-insensitive prefix test, so "de-DE" and "DE" both get the German
            // flag. Every other language value, "en-GB" for example, gets the UK flag.
            if (language.ToLower().StartsWith("de"))
            {
                FlagImage = Images.GetBitmapImageFromResources("/Telvibex.Common.App.UI;component/Resources/flag_germany.png");
            }
            else
            {
                FlagImage = Images.GetBitmapImageFromResources("/Telvibex.Common.App.UI;component/Resources/flag_united_kingdom.png");
            }
        }
    }
}
