/*
 * Row model for a product's property value in a tree of properties and conditions, combining a dry
 * value and a conditioned value into minimum and average figures. A row wraps either a plain
 * CampusPropertyValue or, when PropertyConditionValue is set, a condition of it, and the
 * PropertyOrCondition properties switch on that field. Names of properties and groups come in
 * German when Language starts with "de" and in English otherwise. Setters are plain assignments
 * with no change notification, so values must be filled in before the row is bound.
 */
namespace Telvibex.ProducerProducts.Wpf.ItemViewModels
{
    using Telvibex.Datamodel.Campus;
    using Telvibex.MVVM;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ItemPropertyValueViewModel :
        BaseViewmodel
    {
        #region Fields

        private CampusPropertyValue _campusPropertyValue;
        private double? _konditioniertValue;
        private CampusPropertyConditionValue _propertyConditionValue;
        private double? _trockenValue;
        /// <summary>
        /// Starts empty, so AddChildItem works without the list being assigned first.
        /// </summary>
        private List<ItemPropertyValueViewModel> _childItems = new List<ItemPropertyValueViewModel>();

        #endregion Fields

        #region Constructors

        public ItemPropertyValueViewModel(string language)
            : base(language)
        {
        }

        #endregion Constructors

        #region Properties

        public double? Average
        {
            get
            {
                // Null only when both values are missing; with one value that value is returned,
                // with both their mean, e.g. dry 10 and conditioned 20 give 15.
                if (!this._trockenValue.HasValue && !this._konditioniertValue.HasValue)
                {
                    return null;
                }

                if (this._trockenValue.HasValue && !this._konditioniertValue.HasValue)
                {
                    return this._trockenValue;
                }

                if (this._konditioniertValue.HasValue && !this._trockenValue.HasValue)
                {
                    return this._konditioniertValue;
                }

                return (this._konditioniertValue + this._trockenValue) / 2.0;
            }
        }

        public CampusPropertyValue CampusPropertyValue
        {
            get { return this._campusPropertyValue; }
            set { this._campusPropertyValue = value; }
        }

        public List<ItemPropertyValueViewModel> ChildItems
        {
            get { return this._childItems; }
            set { this._childItems = value; }
        }

        public string Family
        {
            get
            {
                return this._campusPropertyValue?.Product?.Family;
            }
        }

        public string HandelsName
        {
            get
            {
                return this._campusPropertyValue?.Product?.Name;
            }
        }

        public double? KonditioniertValue
        {
            get
            {
                return this._konditioniertValue;
            }
            set
            {
                this._konditioniertValue = value;
            }
        }

        public double? KonditioniertValueObererGrenzwert { get; set; }

        public string KonditioniertValuePrefix
        {
            get
            {
                // Gives ">" only when a conditioned value exists and no upper limit is set, e.g.
                // value 5 with KonditioniertValueObererGrenzwert null; a set upper limit or a
                // missing value gives null.
                if (!this._konditioniertValue.HasValue || this.KonditioniertValueObererGrenzwert != null)
                {
                    return null;
                }

                return ">";
            }
        }

        public double? MinValue
        {
            get
            {
                // Same case split as Average but takes the smaller value, e.g. dry 10 and
                // conditioned 20 give 10.
                if (!this._trockenValue.HasValue && !this._konditioniertValue.HasValue)
                {
                    return null;
                }

                if (this._trockenValue.HasValue && !this._konditioniertValue.HasValue)
                {
                    return this._trockenValue;
                }

                if (this._konditioniertValue.HasValue && !this._trockenValue.HasValue)
                {
                    return this._konditioniertValue;
                }

                // The HasValue checks above guarantee that .Value cannot throw here.
                return Math.Min(this._konditioniertValue.Value, this._trockenValue.Value);
            }
        }

        public ItemPropertyValueViewModel Parent { get; set; }

        public string ProducerName
        {
            get
            {
                return this._campusPropertyValue?.Product?.Producer?.Name;
            }
        }

        public string PropertyOrConditionName
        {
            get
            {
                // Condition rows are indented by four spaces so they read as nested under their
                // property row; with no condition value the property's own name is used.
                if (this.Language.ToLower().StartsWith("de"))
                {
                    if (this._propertyConditionValue == null)
                        return this._campusPropertyValue.Property?.Name;
                    return "    " + this._propertyConditionValue?.PropertyCondition?.Name;
                }
                else
                {
                    if (this._propertyConditionValue == null)
                        return this._campusPropertyValue.Property?.NameEn;
                    return "    " + this._propertyConditionValue?.PropertyCondition?.NameEn;
                }
            }
        }

        public string PropertyOrConditionValue
        {
            get
            {
                // Without a condition the value comes from the wrapped property value, which must
                // then be set or the read throws.
                if (this._propertyConditionValue == null)
                    return this._campusPropertyValue.Value;

                return this._propertyConditionValue?.Value;
            }
        }

        public string PropertyOrConditionUnit
        {
            get
            {
                // The unit follows the same switch: the property's unit for plain rows, the
                // condition's unit for condition rows.
                if (this._propertyConditionValue == null)
                    return this._campusPropertyValue.Property?.Unit;

                return this._propertyConditionValue?.PropertyCondition?.Unit;
            }
        }

        public CampusPropertyConditionValue PropertyConditionValue
        {
            get
            {
                return this._propertyConditionValue;
            }
            set { this._propertyConditionValue = value; }
        }

        public string PropertyGroupName
        {
            get
            {
                // Top-level groups show their own name; subgroups show the parent's name and their
                // own joined by " / ", e.g. parent "A" and group "B" give "A / B".
                if (this._campusPropertyValue.Property.PropertyGroup.ParentGroup == null)
                {
                    if (!this.Language.ToLower().StartsWith("de"))
                    {
                        return this._campusPropertyValue.Property.PropertyGroup.NameEn;
                    }
                    else
                    {
                        return this._campusPropertyValue.Property.PropertyGroup.Name;
                    }
                }
                return
                    (this.Language.ToLower().StartsWith("de") ? this._campusPropertyValue.Property.PropertyGroup.ParentGroup.Name : this._campusPropertyValue.Property.PropertyGroup.ParentGroup.NameEn) +
                    " / " +
                    (this.Language.ToLower().StartsWith("de") ? this._campusPropertyValue.Property.PropertyGroup.Name : this._campusPropertyValue.Property.PropertyGroup.NameEn);
            }
        }

        public string PropertyName
        {
            get
            {
                if (!this.Language.ToLower().StartsWith("de"))
                {
                    return this._campusPropertyValue.Property.NameEn;
                }

                return this._campusPropertyValue.Property.Name;
            }
        }

        public string SubPropertyGroupName
        {
            get
            {
                // Returns the parent group's German name whatever Language is, and null for a
                // top-level group.
                return this._campusPropertyValue.Property.PropertyGroup.ParentGroup?.Name;
            }
        }

        public double? TrockenValue
        {
            get
            {
                return this._trockenValue;
            }
            set
            {
                this._trockenValue = value;
            }
        }

        public double? TrockenValueObererGrenzwert { get; set; }

        public string TrockenValuePrefix
        {
            get
            {
                // Same rule as KonditioniertValuePrefix, applied to the dry value and its upper
                // limit.
                if (!this._trockenValue.HasValue || this.TrockenValueObererGrenzwert != null)
                {
                    return null;
                }

                return ">";
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Only appends to the list; the item's Parent is not set here, so callers link it
        /// themselves where needed.
        /// </summary>
        public void AddChildItem(ItemPropertyValueViewModel item)
        {
            this._childItems.Add(item);
        }

        #endregion Methods
    }
}
