/*
 * Wraps a CampusProduct for display in a list, deriving colours for availability and usability and
 * a flag telling whether the product has producer images. RefObject and Nutzbar are the only
 * properties here that raise change notifications, and each re-raises its dependent computed
 * properties so bindings re-read them. AvailabilityBrush and HasImages read the wrapped product,
 * so RefObject must be set before a view binds them.
 */
namespace Telvibex.ProducerProducts.Wpf.ItemViewModels
{
    using Telvibex.Common;
    using Telvibex.Datamodel.Campus;
    using Telvibex.Datamodel.Common;
    using Telvibex.MVVM;
    using Telvibex.ProducerProducts.DataService;
    using System.Windows.Media;

    /// <summary>
    /// The item product viewmodel with vendor datas.
    /// </summary>
    public class ItemHerstellerProduktViewModel :
        BaseViewmodel
    {
        #region Fields

        /// <summary>
        /// Shared frozen brushes from the Brushes class, returned as they are rather than allocated
        /// on each read.
        /// </summary>
        private Brush _availableBrush = Brushes.LimeGreen;
        private Brush _noMoreAvailableBrush = Brushes.LightCoral;

        private bool _nutzbar;
        private CampusProduct _refObject;
        private OptimizedObservableCollection<ItemPropertyValueViewModel> _propertyValueItems = new OptimizedObservableCollection<ItemPropertyValueViewModel>();

        #endregion Fields

        #region Properties

        public Brush AvailabilityBrush
        {
            get
            {
                // Any State other than WasInProductionOrIsNew gives the green brush; only that one
                // state gives the coral brush.
                if (this._refObject.State != (int)CampusProduct.EState.WasInProductionOrIsNew)
                {
                    return this._availableBrush;
                }

                return this._noMoreAvailableBrush;
            }
        }

        public Brush ForegroundAuswahlInfo
        {
            get
            {
                // A new half-transparent brush (alpha 127) is built on each read: green when
                // Nutzbar is true, orange otherwise.
                if (this.Nutzbar)
                    return new SolidColorBrush(Color.FromArgb(127, 50, 205, 50));

                return new SolidColorBrush(Color.FromArgb(127, 255, 165, 0));
            }
        }

        public bool HasImages
        {
            get
            {
                // Queries the data service on every read, so each binding refresh costs one count
                // lookup.
                return ProducerProductsDS.Instance.ReadProducerImageCountByProductId(this._refObject.Id) > 0;
            }
        }

        public bool Nutzbar
        {
            get { return _nutzbar; }
            set
            {
                if (this.SetField(ref _nutzbar, value, "Nutzbar"))
                {
                    this.OnPropertyChanged("ForegroundAuswahlInfo");
                }
            }
        }

        /// <summary>
        /// Properties und Werte eines Produktes.
        /// </summary>
        public OptimizedObservableCollection<ItemPropertyValueViewModel> PropertyValueItems
        {
            get { return this._propertyValueItems; }
            set { SetField(ref _propertyValueItems, value, "PropertyValueItems"); }
        }

        public CampusProduct RefObject
        {
            get { return this._refObject; }
            set
            {
                if (this.SetField(ref _refObject, value, "RefObject"))
                {
                    this.OnPropertyChanged("AvailabilityBrush");
                    this.OnPropertyChanged("HasImages");
                }
            }
        }

        #endregion Properties
    }
}
