using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// Value of a test condition, linked to the property values measured under it.
    /// </summary>
    public class CampusPropertyConditionValue : ObjBase
    {
        public CampusPropertyCondition PropertyCondition { get; set; }

        public string Value { get; set; }
    }
}
