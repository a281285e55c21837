/*
 * Models a place of any kind, from continent or country down to a storage slot, linked into a
 * hierarchy through Parent. Anschrift formats an address from an Ort's Kuerzel and Bezeichnung
 * plus its parent's Kuerzel. KontaktInfo compares a country against the parent's Bezeichnung, so
 * in those uses the parent is the country level.
 */
namespace Telvibex.Datamodel.Common
{
    public class Ort : ObjBase
    {
        #region Enumerations

        public enum ETypOrt
        {
            Undef=0,
            Lager=10,
            LagerStellplatz=20,
            Land=30,
            StadtOrt=40,
            Firma=50,
            Kontinent=100,
        }

        /// <summary>
        /// Marks the coordinates X, Y, Z and Winkel as global or local values. Nothing in this
        /// class converts between the two.
        /// </summary>
        public enum ETypeOfLocation
        {
            GlobalAbsolute=10,
            LocalRelative=20,
        }

        #endregion

        #region private members

        private string _bezeichnung;
        private double? _breiteX;
        private double? _breiteY;
        private double? _hoehe;
        /// <summary>
        /// Protected rather than private, so OrtFirma and OrtWohnung can read it directly; the
        /// Kuerzel property is the public access.
        /// </summary>
        protected string _kuerzel;
        /// <summary>
        /// Null at the top of a chain. Anschrift and KontaktInfo read only one level up.
        /// </summary>
        private Ort _parent;
        private bool _rechnungMitMehrwertSteuer;
        private ETypOrt _typ;
        private ETypeOfLocation _typeOfLocation;

        /// <summary>
        /// All geometric values are nullable: null means "not given", which is different from 0.
        /// </summary>
        private double? _winkel;
        private double? _x;
        private double? _y;
        private double? _z;

        #endregion

        #region properties

        public string Bezeichnung
        {
            get { return _bezeichnung; }
            set { _bezeichnung = value; }
        }

        public double? BreiteX
        {
            get { return _breiteX; }
            set { _breiteX = value; }
        }

        public double? BreiteY
        {
            get { return _breiteY; }
            set { _breiteY = value; }
        }

        public double? Hoehe
        {
            get { return _hoehe; }
            set { _hoehe = value; }
        }

        public string Kuerzel
        {
            get { return _kuerzel; }
            set { _kuerzel = value; }
        }

        public Ort Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public bool RechnungMitMehrwertSteuer
        {
            get { return _rechnungMitMehrwertSteuer; }
            set { _rechnungMitMehrwertSteuer = value; }
        }

        public ETypOrt Typ
        {
            get { return _typ; }
            set { _typ = value; }
        }

        public ETypeOfLocation TypeOfLocation
        {
            get { return _typeOfLocation; }
            set { _typeOfLocation = value; }
        }

        public double? Winkel
        {
            get { return _winkel; }
            set { _winkel = value; }
        }

        public double? X
        {
            get { return _x; }
            set { _x = value; }
        }

        public double? Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public double? Z
        {
            get { return _z; }
            set { _z = value; }
        }

        #endregion

    }
}
