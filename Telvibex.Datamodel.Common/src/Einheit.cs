/*
 * Describes a unit by key, short symbol and unit type (quantity, time or currency), and can copy
 * itself.
 */
namespace Telvibex.Datamodel.Common
{
    public class Einheit : ObjBase
    {

        #region Enumerations
        public enum ETypEinheit
        {
            Undef = 0,
            MengenEinheit = 10,
            Zeiteinheit = 20,
            Waehrung = 30

        }
        #endregion
        #region private members

        private string _kuerzel;
        private string _key;
        private ETypEinheit typeOfEinheit;
        #endregion

        #region properties

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string Kuerzel
        {
            get { return _kuerzel; }
            set { _kuerzel = value; }
        }

        public ETypEinheit TypeOfEinheit
        {
            get { return typeOfEinheit; }
            set { typeOfEinheit = value; }
        }

        #endregion

        /// <summary>
        /// MemberwiseClone makes a shallow copy that keeps the ObjBase fields too. The clone
        /// therefore has the same Id and EntityState as the original.
        /// </summary>
        public Einheit Clone()
        {
            return this.MemberwiseClone() as Einheit;
        }
    }
}
