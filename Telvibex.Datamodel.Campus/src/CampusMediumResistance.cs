/*
 * Records whether a product resists a medium: it links a CampusProduct to a CampusMedium and holds
 * one of two resistance values.
 */
using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// Whether a product resists a medium.
    /// </summary>
    public class CampusMediumResistance : ObjBase
    {
        public enum ETypeOfResistance
        {
            Resistance = 10,
            NotResistance = 20
        }

        public CampusMedium Medium { get; set; }

        public CampusProduct Product { get; set; }

        public ETypeOfResistance TypeOfResistance { get; set; }
    }
}
