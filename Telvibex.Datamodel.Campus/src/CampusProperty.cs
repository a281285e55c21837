using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// A measured property (name, unit, test standard) in a property group.
    /// </summary>
    public class CampusProperty : ObjBase
    {
        public enum ETypeOfProperty
        {
            Value = 10,
            Number = 20
        }

        public string Name { get; set; }

        public string NameEn { get; set; }

        /// <summary>
        /// Read-only, so it is not mapped to a column.
        /// </summary>
        public string PropertyName => Name;

        public CampusPropertyGroup PropertyGroup { get; set; }

        public string StandardTest { get; set; }

        public string StandardTestEn { get; set; }

        public ETypeOfProperty TypeOfProperty { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// German name for a language starting with "de", otherwise the English one.
        /// </summary>
        public string GetName(string language)
        {
            return language.ToLower().StartsWith("de") ? Name : NameEn;
        }

        /// <summary>
        /// "Parent group / Group / Property" in the given language, e.g. "Mechanik / Zugversuch /
        /// Zugfestigkeit"; levels that are not loaded are left out.
        /// </summary>
        public string GetPropertyPath(string language)
        {
            var german = language.ToLower().StartsWith("de");
            var path = GetName(language);
            var group = PropertyGroup;
            while (group != null)
            {
                path = (german ? group.Name : group.NameEn) + " / " + path;
                group = group.ParentGroup;
            }

            return path;
        }
    }
}
