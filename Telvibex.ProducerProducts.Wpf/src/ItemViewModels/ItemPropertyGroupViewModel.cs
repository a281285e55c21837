/*
 * Node of a property-group tree used either in the comparison matrix or in the product details, as
 * chosen by the context passed in. Each node links to its Parent and ChildItems, shows the group
 * name in German or English, and publishes a PropGroupFiltersChangedEvent through the Prism event
 * aggregator whenever its selection changes.
 */
namespace Telvibex.ProducerProducts.Wpf.ItemViewModels
{
    using Telvibex.Datamodel.Campus;
    using Telvibex.MVVM;
    using Telvibex.PrismEvents;
    using Telvibex.PrismServices;
    using Prism.Events;
    using System.Collections.Generic;

    public class ItemPropertyGroupViewModel
        : BaseViewmodel
    {
        public enum EContext
        {
            VergleichsMatrix = 1,
            ProductDetails = 2
        }

        private EContext _context;
        private IEventAggregator _eventAggregator;

        private bool _isSelected;

        private CampusPropertyGroup _propertyGroup;

        public ItemPropertyGroupViewModel(EContext context, string language)
            : base(language)
        {
            // Resolved once per instance from the shared service manager, so the aggregator must
            // be registered before any node is built.
            this._eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();

            this._context = context;
            this.Language = language;
            this.ChildItems = new List<ItemPropertyGroupViewModel>();
        }

        public List<ItemPropertyGroupViewModel> ChildItems { get; set; }

        public long Id
        {
            get { return this._propertyGroup.Id; }
        }

        public bool IsSelected
        {
            get
            { return this._isSelected; }
            set
            {
                // Publishes only when SetField reports an actual change, so assigning the same
                // value again sends no event; subscribers receive this node.
                if (SetField<bool>(ref this._isSelected, value, "IsSelected"))
                {
                    this._eventAggregator.GetEvent<PropGroupFiltersChangedEvent>().Publish(this);
                }
            }
        }

        public string Name
        {
            get
            {
                if (!this.Language.ToLower().StartsWith("de"))
                {
                    return this._propertyGroup.NameEn;
                }

                return this._propertyGroup.Name;
            }
        }

        public ItemPropertyGroupViewModel Parent { get; set; }

        public CampusPropertyGroup PropertyGroup
        {
            get { return this._propertyGroup; }
            set { this._propertyGroup = value; }
        }
    }
}
