/*
 * Models a discount code: its percentage, provider, optional activation start and validity in
 * days, the customer it is reserved for and, once used, which Registrierung activated it and when.
 * Two helpers turn this into display text: the validity window as dates, and the reserved
 * customer's contract-partner e-mail with name.
 */
using System;
using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class RabattCode : ObjBase
    {
        public enum ERabattCodeState
        {
            Erfasst = 0,
            SendeFreigabe = 10,
            RabattAngebotEMailGesendet = 20,
        }
        public enum ETypeOfAnbieter
        {
            Telvibex = 1,
            VallatroVerlag = 10,
        }
        private string _code;
        private DateTime? _aktivierbarAb;
        private Registrierung _aktiviertDurch;
        private DateTime? _aktiviertWann;
        /// <summary>
        /// Length of the validity window counted from AktivierbarAb; null means GetVonBisAsText has
        /// no end date to show.
        /// </summary>
        private int? _gueltigkeitsDauerTage;
        private double _rabattProzent;
        private Kunde _reserviertFuer;
        private RabattCode.ETypeOfAnbieter _typeOfAnbieter;

        public DateTime? AktivierbarAb
        {
            get { return _aktivierbarAb; }
            set { _aktivierbarAb = value; }
        }

        public Registrierung AktiviertDurch
        {
            get { return _aktiviertDurch; }
            set { _aktiviertDurch = value; }
        }

        public DateTime? AktiviertWann
        {
            get { return _aktiviertWann; }
            set { _aktiviertWann = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public int? GueltigkeitsDauerTage
        {
            get { return _gueltigkeitsDauerTage; }
            set { _gueltigkeitsDauerTage = value; }
        }

        public double RabattProzent
        {
            get { return _rabattProzent; }
            set { _rabattProzent = value; }
        }

        public Kunde ReserviertFuer
        {
            get { return _reserviertFuer; }
            set { _reserviertFuer = value; }
        }

        public RabattCode.ETypeOfAnbieter TypeOfAnbieter
        {
            get
            {
                return _typeOfAnbieter;
            }

            set
            {
                _typeOfAnbieter = value;
            }
        }

        public String GetVonBisAsText()
        {
            try
            {
                if (!AktivierbarAb.HasValue || !GueltigkeitsDauerTage.HasValue)
                    return null;
                // End is start plus the day count, both in the current culture's short date
                // format; e.g. 30 days from the 1st of a 31-day month ends on the 31st.
                return AktivierbarAb.Value.ToShortDateString() + " ... " + AktivierbarAb.Value.AddDays(GueltigkeitsDauerTage.Value).ToShortDateString();
            }
            catch (Exception e)
            {
                // Also covers AddDays leaving the DateTime range; the caller then sees null, as
                // for missing input.
                return null;
            }
        }
        public String ReceiverInfo()
        {
            // Null-conditional calls let a missing customer or contact pass through; the
            // concatenation then renders the nulls as empty, giving just " ()".
            var x = _reserviertFuer?.GetKontaktinfoByKontext(KontaktInfo.ETypKontext.Vertragspartner);
            return x?.EMail + " (" + x?.Person?.FullName + ")";
        }
    }
}
