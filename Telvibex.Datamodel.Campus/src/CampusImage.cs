using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// SVG image of a product; BinaryData holds the UTF-8 SVG markup.
    /// </summary>
    public class CampusImage : ObjBase
    {
        public enum ETypeOfImage
        {
            Diagramm = 20,
            ChartPropertyImageSvg = 30,
            // The data sheet's SVG images are the property chart images the data service reads.
            Svg = ChartPropertyImageSvg
        }

        public byte[] BinaryData { get; set; }

        public string Description { get; set; }

        public string DescriptionEn { get; set; }

        public string Designation { get; set; }

        public string DesignationEn { get; set; }

        public CampusProduct Product { get; set; }

        public ETypeOfImage TypeOfImage { get; set; }
    }
}
