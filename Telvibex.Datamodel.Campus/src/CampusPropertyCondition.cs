using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// Test condition of a property value (e.g. test speed), with its norm and unit.
    /// </summary>
    public class CampusPropertyCondition : ObjBase
    {
        public string Name { get; set; }

        public string NameEn { get; set; }

        public string Norm { get; set; }

        public string Unit { get; set; }
    }
}
