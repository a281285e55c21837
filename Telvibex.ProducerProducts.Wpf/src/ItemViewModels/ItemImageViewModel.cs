namespace Telvibex.ProducerProducts.Wpf.ItemViewModels
{
    using Telvibex.Datamodel.Campus;
    using Telvibex.MVVM;
    using System.Windows.Media;

    /// <summary>
    /// The item product viewmodel with campus_product_image datas.
    /// </summary>
    public class ItemImageViewModel :
        BaseViewmodel
    {
        private ImageSource _imageSource;
        private string _polymerFamilyAndName;
        private CampusProduct _product;
        private bool _selected;


        /// <summary>
        /// Context image.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return this._imageSource; }
            // These setters raise no change notification. Assign them before the item is bound.
            set { this._imageSource = value; }
        }

        /// <summary>
        /// The binded product family and name.
        /// </summary>
        public string PolymerFamilyAndName
        {
            get { return this._polymerFamilyAndName; }
            set { this._polymerFamilyAndName = value; }
        }

        /// <summary>
        /// The corresponding campus_Product.
        /// </summary>
        public CampusProduct Product
        {
            get { return this._product; }
            set { this._product = value; }
        }

        /// <summary>
        /// Is the image selected in controller.
        /// </summary>
        public bool Selected
        {
            get { return this._selected; }
            // Only Selected notifies, so toggling it updates the view while bound.
            set { SetField(ref _selected, value, "Selected"); }
        }
    }
}
