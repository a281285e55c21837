/*
 * Abstract base of the data model classes. It supplies an id, creation and update times, a
 * comment, an integer state and a client-side entity state, plus shared enums. ConvertToDouble
 * parses numbers written with either a decimal comma or a decimal point.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Telvibex.Datamodel.Common
{
    public abstract class ObjBase
    {
        #region Enumerations

        /// <summary>Summary for major creation context for a object</summary>
        public enum ECreationContext
        {
            Undef = 0,
            ImportCampus = 100,
            ImportDatabasePolTolerances = 200,
            ManualInput = 300,
            SeedMethode = 400,
            ImportPolRecyc = 500,
            ImportDatabasePolCycleTime = 600,
            ImportPolSelec = 700
        }

        /// <summary>Object entity state at client side</summary>
        public enum EEntityObjectState
        {
            Unchanged = 0,
            Added = 1,
            Modified = 2,
            Deleted = 3
        }

        public enum ETypeOfValue
        {
            Text = 10,
            Decimal = 20,
            Integer = 30,
            Enum = 40,
            Boolean = 50
        }

        #endregion

        #region Private Member

        private int _state;
        private DateTime? _created;
        private long _id;
        private string _kommentar;
        private DateTime? _updated;

        /// <summary>
        /// Starts as Unchanged (0) on every new object, since it is an enum field with no
        /// initializer.
        /// </summary>
        private EEntityObjectState entityState;
        #endregion

        #region Propertries

        public DateTime? Created
        {
            get { return _created; }
            set { _created = value; }
        }

        public EEntityObjectState EntityState
        {
            get { return entityState; }
            set { entityState = value; }
        }

        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Kommentar
        {
            get { return _kommentar; }
            set { _kommentar = value; }
        }

        public int State
        {
            get { return _state; }
            set { _state = value; }
        }

        public DateTime? Updated
        {
            get { return _updated; }
            set { _updated = value; }
        }
        #endregion

        #region Static Methods

        public static double ConvertToDouble(string value, CultureInfo cultureInfo = null)
        {
            if (cultureInfo != null)
                return Convert.ToDouble(value, cultureInfo);

            //Workaround: wenn "," ==> de-DE, sonst ==> en-GB
            if (value.Contains(","))
                return Convert.ToDouble(value, new CultureInfo("de-DE"));
            else return Convert.ToDouble(value, new CultureInfo("en-GB")); //Double mit Dezimalpunkt
        }
        #endregion
    }
}
