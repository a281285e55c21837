/*
 * Adds no members to Ort; it differs from Ort only in its run-time type.
 */
namespace Telvibex.Datamodel.Common
{
    public class OrtWohnung : Ort
    {
        #region private members

        #endregion

        #region propertis

        #endregion
    }
}
