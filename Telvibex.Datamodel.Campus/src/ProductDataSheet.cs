using System.Collections.Generic;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// Everything shown on a product's data sheet, in the language it was read in.
    /// </summary>
    public class ProductDataSheet
    {
        public ProductDataSheet(string language)
        {
            Language = language;
        }

        public List<CampusImage> Images { get; set; }

        public string Language { get; }

        public List<CampusMediumResistance> MediumResistances { get; set; }

        public CampusProduct Product { get; set; }

        public List<CampusPropertyValue> PropertyValues { get; set; }
    }
}
