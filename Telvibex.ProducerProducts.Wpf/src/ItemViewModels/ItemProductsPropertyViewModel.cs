/*
 * Represents one property row of a product comparison grid, supplying a localised name, a name
 * with unit and a path, plus an indexer that yields this property's value for the product at a
 * given column. The indexer reads the product and property-value lists from
 * CompareProductsViewModel, which must be assigned before the row is bound.
 */
namespace Telvibex.ProducerProducts.Wpf.ItemViewModels
{
    using Telvibex.Datamodel.Campus;
    using Telvibex.MVVM;
    using Telvibex.ProducerProducts.Wpf.ViewModels;
    using System;
    using System.Linq;

    /// <summary>
    /// The item product viewmodel with produkt datas.
    /// </summary>
    public class ItemProductsPropertyViewModel :
        BaseViewmodel
    {
        public ItemProductsPropertyViewModel(string language)
            : base(language)
        {
        }

        public CompareProductsViewModel CompareProductsViewModel { get; set; }

        /// <summary>
        /// Thr corresponding campus_property.
        /// </summary>
        public CampusProperty Property { get; set; }

        public string PropertyName
        {
            get
            {
                // Any language starting with "de" in any letter case, such as "de-DE", gives the
                // German name; every other language gives the English one.
                if (!this.Language.ToLower().StartsWith("de"))
                {
                    return Property.NameEn.Trim();
                }
                else
                {
                    return Property.Name.Trim();
                }
            }
        }

        public string PropertyNameAndUnit
        {
            get
            {
                return this.PropertyName + " [" + this.Property.Unit.Trim() + "]";
            }
        }

        public string PropertyPath
        {
            get
            {
                return this.Property.GetPropertyPath(this.Language);
            }
        }

        /// <summary>
        /// Enalbes indexed binding
        /// </summary>
        public string this[int index]
        {
            get
            {
                try
                {
                    // The index is the product's position in the list from GetAllProducts, e.g.
                    // index 2 picks the third product.
                    var productId = this.CompareProductsViewModel.GetAllProducts()[index].Id;
                    // A value matches only on property name, group id, product id and unit
                    // together; SingleOrDefault yields null when none match and throws when more
                    // than one does.
                    var pv = this.CompareProductsViewModel.GetAllPropertyValues()
                         .SingleOrDefault(m => m.Property.Name == this.Property.Name &&
                                               m.Property.PropertyGroup.Id == this.Property.PropertyGroup.Id &&
                                               m.Product.Id == productId &&
                                               m.Property.Unit == this.Property.Unit);
                    return pv?.Value;
                }
                catch (Exception)
                {
                    // Any failure, such as an index outside the product list, an unset
                    // CompareProductsViewModel or several matches, shows as an empty cell instead
                    // of an exception.
                    return null;
                }
            }
        }
    }
}
