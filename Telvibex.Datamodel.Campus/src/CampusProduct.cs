using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// Trade product of a producer, with its polymer family (e.g. "PA"). The base State holds an
    /// EState number.
    /// </summary>
    public class CampusProduct : ObjBase
    {
        public enum EState
        {
            WasInProductionOrIsNew = 1
        }

        public string Family { get; set; }

        public string Name { get; set; }

        public CampusProducer Producer { get; set; }
    }
}
