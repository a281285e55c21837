/*
 * Holds a postal address: up to three name lines, up to three address lines, and an Ort that
 * supplies the postal code and place name, plus a country code through Ort.Parent. Each Get…
 * method builds display text, and its matching read-only property only calls that method, so the
 * two always give the same string.
 */
using System;

namespace Telvibex.Datamodel.Common
{
    public class Anschrift : ObjBase
    {
        private string _anschrift1;
        private string _anschrift2;
        private string _anschrift3;
        private string _name1;
        private string _name2;
        private string _name3;
        /// <summary>
        /// Must be set before GetLandPlzUndOrtAsString is called, because that method reads Ort
        /// without a null check.
        /// </summary>
        private Ort _ort;

        public Anschrift()
        {
        }

        public Ort Ort
        {
            get { return _ort; }
            set { _ort = value; }
        }

        public string Anschrift1
        {
            get { return _anschrift1; }
            set { _anschrift1 = value; }
        }

        public string Anschrift2
        {
            get { return _anschrift2; }
            set { _anschrift2 = value; }
        }

        public string Anschrift3
        {
            get { return _anschrift3; }
            set { _anschrift3 = value; }
        }


        public string Name1
        {
            get { return _name1; }
            set { _name1 = value; }
        }

        public string Name2
        {
            get { return _name2; }
            set { _name2 = value; }
        }

        public string Name3
        {
            get { return _name3; }
            set { _name3 = value; }
        }




        /// <summary>
        /// Joins Anschrift1 and Anschrift2 with "\n"; Anschrift3 takes no part. Example: "A" and
        /// "B" give "A\nB". When Anschrift2 is null or empty, the result is Anschrift1 alone, which
        /// may itself be null.
        /// </summary>
        public string GetAnschriftCompleteWithLinefeed()
        {
            string tmp = _anschrift1;

            if (!String.IsNullOrEmpty(_anschrift2))
            {
                tmp = tmp + "\n" + _anschrift2;
            }

            return tmp;
        }


        /// <summary>Returns the complete anschrift (without name, but with lineseparator as \n)</summary>
        public string AnschriftCompleteWithLinefeed
        {
            get
            {
                return GetAnschriftCompleteWithLinefeed();
            }
        }



        public string LandPlzUndOrtAsString
        {
            get
            {
                return GetLandPlzUndOrtAsString();
            }
        }


        /// <summary>
        /// Uses the Ort's Kuerzel as postal code and its Bezeichnung as place name, and puts the
        /// parent Ort's Kuerzel in front when there is a parent. Example: Kuerzel "K" and
        /// Bezeichnung "B" give "K B", or "P-K B" under a parent with Kuerzel "P". A null Ort
        /// throws NullReferenceException.
        /// </summary>
        public string GetLandPlzUndOrtAsString()
        {
            if (this.Ort.Parent == null)
            {
                return string.Format("{0} {1}", this.Ort.Kuerzel, this.Ort.Bezeichnung);
            }
            else
            {
                return string.Format("{0}-{1} {2}", this.Ort.Parent.Kuerzel, this.Ort.Kuerzel, this.Ort.Bezeichnung);
            }

        }

        /// <summary>
        /// Same scheme as GetAnschriftCompleteWithLinefeed, applied to Name1 and Name2; Name3 is
        /// not used. If Name1 is null and Name2 is "X", the result is "\nX", because string
        /// concatenation treats null as empty.
        /// </summary>
        public string GetNameCompleteWithLinefeed()
        {
            string tmp = _name1;

            if (!String.IsNullOrEmpty(_name2))
            {
                tmp = tmp + "\n" + _name2;
            }

            return tmp;
        }




        /// <summary>Returns the complete name)</summary>
        public string NameCompleteWithLinefeed
        {
            get
            {
                return GetNameCompleteWithLinefeed();
            }
        }



    }
}
