/*
 * Holds one contact: e-mail, phone, fax, web address, a Person, an Anschrift, and two tags for the
 * kind of contact and the context it serves. IsEqual compares the contact against separate field
 * values, reading the address through the Anschrift and its Ort.
 */
using System;

namespace Telvibex.Datamodel.Common
{
    /// <summary>Kontakt information</summary>
    public class KontaktInfo : ObjBase
    {
        #region Enumerations
        /// <summary>
        /// Firma is an alias of geschaeftlich: both are 1, so the two cannot be told apart at run
        /// time.
        /// </summary>
        public enum ETypKontakt
        {
            Undef=0,
            geschaeftlich=1,
            Firma = geschaeftlich,
        }

        /// <summary>
        /// RechnungsEMpfaenger, ERechnungsempfaenger and RechnungsAnschrift all equal Rechnung (1),
        /// and Software equals SoftwareUser (10). A stored 1 therefore compares equal to every one
        /// of the Rechnung names.
        /// </summary>
        public enum ETypKontext
        {
            Undef=0,
            Rechnung=1,
            Lieferung=2,
            SoftwareUser=10,
            MaschinenHersteller=20,
            RechnungsEMpfaenger = Rechnung,
            ERechnungsempfaenger = Rechnung,
            RechnungsAnschrift = Rechnung,
            Software = SoftwareUser,
            Vertragspartner = 30,
            Arbeit = 40
        }
        #endregion

        #region Private Members

        private string _eMail;
        private string _fax;
        private string _internetUrl;
        private Person _person;
        private string _telefon;
        private ETypKontakt _typeOfKontakt;
        private ETypKontext _typeOfKontext;
        private Anschrift _wohnOrtOderFirmenAnschrift;

        #endregion

        public KontaktInfo()
        {
        
        }

    
	#region Properties

    public string EMail
    {
        get { return _eMail; }
        set { _eMail = value; }
    }

    public string Fax
    {
        get { return _fax; }
        set { _fax = value; }
    }

    public string InternetUrl
    {
        get { return _internetUrl; }
        set { _internetUrl = value; }
    }

    public Person Person
    {
        get { return _person; }
        set { _person = value; }
    }

    public string Telefon
    {
        get { return _telefon; }
        set { _telefon = value; }
    }

    public ETypKontakt TypeOfKontakt
    {
        get { return _typeOfKontakt; }
        set { _typeOfKontakt = value; }
    }

    public ETypKontext TypeOfKontext
    {
        get { return _typeOfKontext; }
        set { _typeOfKontext = value; }
    }

    public Anschrift WohnOrtOderFirmenAnschrift
    {
        get { return _wohnOrtOderFirmenAnschrift; }
        set { _wohnOrtOderFirmenAnschrift = value; }
    }

	#endregion

        /// <summary>
        /// The e-mail is compared ignoring case and every other field exactly. firmenName is
        /// checked against Name1, land against the parent Ort's Bezeichnung, and plz against the
        /// Ort's Kuerzel. Any exception, such as a null e-mail on either side or a missing address,
        /// Ort or parent Ort, makes the result null instead of false. Because &amp;&amp; stops at
        /// the first false, an earlier mismatch returns false before a later null is reached:
        /// differing e-mails give false even when the address is null.
        /// </summary>
        public bool? IsEqual(string eMail, string firmenName, string anschrift1, string anschrift2, string land, string ort, string plz, ETypKontext    typKontext)
        {
            try
            {
                return (eMail.ToLower() == this._eMail.ToLower() &&
                        firmenName == this._wohnOrtOderFirmenAnschrift.Name1 &&
                        anschrift1 == this._wohnOrtOderFirmenAnschrift.Anschrift1 &&
                        anschrift2 == this._wohnOrtOderFirmenAnschrift.Anschrift2 &&
                        land == this._wohnOrtOderFirmenAnschrift.Ort.Parent.Bezeichnung &&
                        ort == this._wohnOrtOderFirmenAnschrift.Ort.Bezeichnung &&
                        plz == this._wohnOrtOderFirmenAnschrift.Ort.Kuerzel &&
                        typKontext == this._typeOfKontext);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
