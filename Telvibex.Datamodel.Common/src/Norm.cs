/*
 * Describes a standard with short names and descriptions in German and English, a type of
 * standard, and the ObjBase creation context recording how the entry came into being. It holds
 * data only.
 */
namespace Telvibex.Datamodel.Common
{
    public class Norm : ObjBase
    {
        #region Enumerations

        /// <summary>
        /// The values 1, 10 and 100 fix each member's number, so an integer cast maps directly to a
        /// member.
        /// </summary>
        public enum ETypeOfNorm 
        {
            PruefNorm=1,
            KunststoffFormmassen = 10,
            Sonstige=100
        }
        #endregion

        #region Private members

        private string _beschreibung;
        private string _beschreibungEn;
        /// <summary>
        /// A new Norm carries Undef (0), the enum default, until this is set.
        /// </summary>
        private ECreationContext _creationContext;
        private string _kurzbezeichnung;
        private string _kurzbezeichnungEn;
        private ETypeOfNorm _typeOfNorm;

        #endregion Private members

	public Norm()
	{
    }


		#region Properties

        public string Beschreibung
        {
            get { return _beschreibung; }
            set { _beschreibung = value; }
        }

        public string BeschreibungEn
        {
            get { return _beschreibungEn; }
            set { _beschreibungEn = value; }
        }

        public ECreationContext CreationContext
        {
            get { return _creationContext; }
            set { _creationContext = value; }
        }

        public string Kurzbezeichnung
        {
            get { return _kurzbezeichnung; }
            set { _kurzbezeichnung = value; }
        }
        public string KurzbezeichnungEn
        {
            get { return _kurzbezeichnungEn; }
            set { _kurzbezeichnungEn = value; }
        }

        public ETypeOfNorm TypeOfNorm
        {
            get { return _typeOfNorm; }
            set { _typeOfNorm = value; }
        }

        #endregion
    }
}
