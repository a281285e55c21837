using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// Group of properties; a group without parent is a top-level group.
    /// </summary>
    public class CampusPropertyGroup : ObjBase
    {
        public bool IsChemikalienBestaendigkeitsGruppe { get; set; }

        public string Name { get; set; }

        public string NameEn { get; set; }

        public CampusPropertyGroup ParentGroup { get; set; }
    }
}
