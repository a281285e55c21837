using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// Medium (e.g. an acid) of a chemical-resistance property group.
    /// </summary>
    public class CampusMedium : ObjBase
    {
        public string Medium { get; set; }

        public string MediumEn { get; set; }

        public CampusPropertyGroup PropertyGroup { get; set; }
    }
}
