/*
 * Describes an application with a name, an active flag, keywords and short descriptions in German
 * and English, a platform type and an optional parent application. The static GetSoftwareKuerzel
 * turns a software name, such as those in Definitions, into a short code without needing an
 * instance.
 */
using System;

namespace Telvibex.Datamodel.Common
{
    /// <summary>Encapsulate Telvibex Application Informations</summary>
    public class TelvibexApplication : ObjBase
    {
        #region Enumerations

        /// <summary>
        /// The explicit values, 10 to 50 in steps of ten, fix the number each member maps to.
        /// </summary>
        public enum ETypeOfApplication
        {
            Desktop = 10,
            WinApp = 20,
            PhoneApp = 30,
            AndroidApp = 40,
            SilverLight = 50
        }

        #endregion
        #region Private Member

        /// <summary>
        /// False by default, so a new instance is inactive until this is set.
        /// </summary>
        private bool _active;
		private string _keyWords;
		private string _keyWordsEn;
		private string _name;
		/// <summary>
		/// Links to a parent application; null when there is none.
		/// </summary>
		private TelvibexApplication _parent;
		private string _shortDescription;
		private string _shortDescriptionEn;
		private ETypeOfApplication _typeOfApplication;
		#endregion

		#region Properties

        public bool Active
        {
            get
            {
                return _active;
            }

            set
            {
                _active = value;
            }
        }

        public string KeyWords
        {
            get
            {
                return _keyWords;
            }

            set
            {
                _keyWords = value;
            }
        }

        public string KeyWordsEn
        {
            get
            {
                return _keyWordsEn;
            }

            set
            {
                _keyWordsEn = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        public TelvibexApplication Parent
        {
            get
            {
                return _parent;
            }

            set
            {
                _parent = value;
            }
        }

        public string ShortDescription
        {
            get
            {
                return _shortDescription;
            }

            set
            {
                _shortDescription = value;
            }
        }

        public string ShortDescriptionEn
        {
            get
            {
                return _shortDescriptionEn;
            }

            set
            {
                _shortDescriptionEn = value;
            }
        }

        public ETypeOfApplication TypeOfApplication
        {
            get
            {
                return _typeOfApplication;
            }

            set
            {
                _typeOfApplication = value;
            }
        }


        #endregion

        #region Constructor

        public TelvibexApplication()
        {

        }

        #endregion

        #region Static methods

        /// <summary>
        /// Return kuerzel der Software
        /// </summary>
        /// <param name="softwareName"></param>
        /// <returns></returns>
        public static string GetSoftwareKuerzel(string softwareName)
        {
            // Null and empty names both return null, so callers need not check first.
            if(string.IsNullOrEmpty(softwareName))
            {
                return null;
            }

            // Each comparison upper-cases the input, so matching ignores case: "polselec" and
            // "PolSelec" both give "PS".
            if(softwareName.ToUpper() == "POLSELEC")
            {
                return "PS";
            }
            else if(softwareName.ToUpper() == "POLCYCLETIME")
            {
                return "PC";
            }
            else if(softwareName.ToUpper() == "POLTOLERANCES")
            {
                return "PT";
            }
            else if(softwareName.ToUpper() == "POLPARTDESIGN")
            {
                return "PPD";
            }
            else if(softwareName.ToUpper() == "POLTOLERANCES-AC")
            {
                // The hyphenated name gets its own code, "PTAC", rather than the "PT" of
                // PolTolerances, because the whole string is compared.
                return "PTAC";
            }
            else if(softwareName.ToUpper() == "POLMOULD")
            {
                return "PM";
            }
            else
            {
                // Any other name gives null. This includes names listed in Definitions that have
                // no code here, such as "PolData", "PolGear" and "PolRecyc".
                return null;
            }

        }

        #endregion
    }
}
