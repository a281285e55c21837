/*
 * Represents a customer with a number, short name, billing currency and a list of KontaktInfo
 * entries. Most methods search that list by contact context (Vertragspartner, RechnungsEMpfaenger)
 * or by contact type and return the first match, each with its own fallback: the e-mail lookup
 * falls back to the Vertragspartner, the invoice e-mail helper to the first contact, and the plain
 * KontaktInfo lookup has none. Every lookup returns null when the list is empty.
 */
using Telvibex.Datamodel.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class Kunde : ObjBase
    {
        public enum EState { Undef = 0, TransferedToWebApp = 20 }

        private Einheit _abrechnungsWaehrung;
        private string _kundenNummer;
        private string _kurzbezeichnung;
        /// <summary>
        /// Starts as an empty list, so the lookups can call Any() on a new Kunde without a null
        /// check.
        /// </summary>
        private List<KontaktInfo> _kontaktInformationen = new List<KontaktInfo>();

        public Kunde()
        {
        }

        public Einheit AbrechnungsWaehrung
        {
            get
            {
                return _abrechnungsWaehrung;
            }

            set
            {
                _abrechnungsWaehrung = value;
            }
        }

        public virtual List<KontaktInfo> KontaktInformationen
        {
            get
            {
                return _kontaktInformationen;
            }
            set
            {
                _kontaktInformationen = value;
            }
        }

        public string KundenNummer
        {
            get
            {
                return _kundenNummer;
            }

            set
            {
                _kundenNummer = value;
            }
        }

        public string Kurzbezeichnung
        {
            get
            {
                return _kurzbezeichnung;
            }

            set
            {
                _kurzbezeichnung = value;
            }
        }


        public String EMailUser
        {
            get
            {
                return GetEMailByKontaktinfoKontext(KontaktInfo.ETypKontext.Vertragspartner);
            }
        }
        public String EMailRechnung
        {
            get
            {
                return GetEMailByKontaktinfoKontext(KontaktInfo.ETypKontext.RechnungsEMpfaenger);
            }
        }

        /// <summary>
        /// Search order: the requested context (RechnungsEMpfaenger when null is passed), then the
        /// first Vertragspartner. E.g. a customer with only a Vertragspartner contact gets that
        /// address from EMailRechnung too. A found contact whose EMail is null still returns null
        /// without trying further.
        /// </summary>
        public String GetEMailByKontaktinfoKontext(KontaktInfo.ETypKontext? eTypKontext)
        {
            if (!_kontaktInformationen.Any())
                return null;
            if (!eTypKontext.HasValue)
                eTypKontext = KontaktInfo.ETypKontext.RechnungsEMpfaenger;
            var kiRechnungen =
                _kontaktInformationen.FirstOrDefault(m => m.TypeOfKontext == eTypKontext);
            if (kiRechnungen == null)
                kiRechnungen = _kontaktInformationen.FirstOrDefault(m => m.TypeOfKontext == KontaktInfo.ETypKontext.Vertragspartner);
            if (kiRechnungen != null)
                return kiRechnungen.EMail;
            return null;
        }

        public String GetEmailOfRechnungAlternativOfFirstContact()
        {
            if (!_kontaktInformationen.Any())
                return null;
            var kiRechnungen =
                _kontaktInformationen.FirstOrDefault(m => m.TypeOfKontext == KontaktInfo.ETypKontext.RechnungsEMpfaenger);
            if (kiRechnungen != null)
                return kiRechnungen.EMail;
            // No invoice recipient: take the first contact in list order, whatever its context.
            return _kontaktInformationen.First().EMail;
        }

        public String GetFirmName()
        {
            try
            {
                if (!_kontaktInformationen.Any())
                    return null;
                var kiRechnungen =
                    _kontaktInformationen.FirstOrDefault(m => m.TypeOfKontakt == KontaktInfo.ETypKontakt.Firma && m.WohnOrtOderFirmenAnschrift != null);
                if (kiRechnungen != null)
                    return kiRechnungen.WohnOrtOderFirmenAnschrift.GetNameCompleteWithLinefeed().Split('\n')[0];
                return null;
            }
            catch (Exception e)
            {
                // Any exception thrown while reading or splitting the name gives null, the same
                // result as no match.
                return null;
            }
        }

        public void UpdateAtKontaktInfo(KontaktInfo kiRechnungen)
        {
            // Replaces the first entry that has the same TypeOfKontext; if none exists the list is
            // left unchanged, so this never adds a contact.
            var n = _kontaktInformationen.FindIndex(m => m.TypeOfKontext == kiRechnungen.TypeOfKontext);
            if (n == -1)
                return;
            _kontaktInformationen[n] = kiRechnungen;
        }

        /// <summary>
        /// Defaults to RechnungsEMpfaenger both when the argument is omitted and when null is
        /// passed explicitly; unlike GetEMailByKontaktinfoKontext it does not fall back to the
        /// Vertragspartner.
        /// </summary>
        public KontaktInfo GetKontaktinfoByKontext(KontaktInfo.ETypKontext? eTypKontext = KontaktInfo.ETypKontext.RechnungsEMpfaenger)
        {
            if (!_kontaktInformationen.Any())
                return null;
            if (!eTypKontext.HasValue)
                eTypKontext = KontaktInfo.ETypKontext.RechnungsEMpfaenger;
            return _kontaktInformationen.FirstOrDefault(m => m.TypeOfKontext == eTypKontext);
        }
    }
}
