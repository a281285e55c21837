/*
 * Holds a CampusProducer as a bindable item; RefObject is a plain get/set that raises no change
 * notification, so bound views don't see later reassignments.
 */
namespace Telvibex.ProducerProducts.Wpf.ItemViewModels
{
    using Telvibex.Datamodel.Campus;
    using Telvibex.MVVM;

    public class ItemFormmasseHerstellerViewModel :
        BaseViewmodel
    {
        #region Fields

        private CampusProducer _refObject;

        #endregion Fields

        #region Properties

        public CampusProducer RefObject
        {
            get { return _refObject; }
            set { _refObject = value; }
        }

        #endregion Properties
    }
}
