/*
 * Pairs an application property name with a from value and a to value, both kept as strings, plus
 * a value type tag.
 */
namespace Telvibex.Datamodel.Common
{
    public class AnwendungsEigenschaftsWert : ObjBase
    {

        #region Properties

        public string Eigenschaft { get; set; }
        public ObjBase.ETypeOfValue TypeOfValue { get; set; }

        public string WertBis { get; set; }

        public string WertVon { get; set; }

        #endregion
    }
}
