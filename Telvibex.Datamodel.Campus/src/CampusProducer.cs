using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// Producer of trade products; the name is unique in the database.
    /// </summary>
    public class CampusProducer : ObjBase
    {
        public string Name { get; set; }
    }
}
