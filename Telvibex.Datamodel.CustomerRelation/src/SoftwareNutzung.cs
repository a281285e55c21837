/*
 * Records one licensed use of a software version tied to a Registrierung: user and usage types, an
 * optional validity window, the licence key and when that key and the last expiry reminder were
 * sent. Methods derive from the window whether the use is unlimited or expired and how many days
 * remain. They also turn the usage type into a German or English label.
 */
using System;
using System.Linq;
using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class SoftwareNutzung : ObjBase
    {
        public enum ETypeOfUser : int
        {
            TelvibexSuperAdmin = 10,
            TelvibexAdmin = 15,
            TelvibexDeveloper = 20,
            BezahlUser = 30,
            DemoUser = 40,
            EndUserCurrentVersion = 50,
            EndUserUpToDate = 60,
            Support = 70,
            TemporärerTestnutzer = 80,
        }
        /// <summary>
        /// Demo is an alias for DemoVersionUnbegrenzt, so both names share the value 40 and both
        /// count as unlimited in IsForUnlimitedUsing.
        /// </summary>
        public enum ETypeOfUsing : int
        {
            VollVersionZeitlichBegrenzt = 10,
            VollVersionUnbegrenzt = 20,
            DemoVersionZeitlichBegrenzt = 30,
            DemoVersionUnbegrenzt = 40,
            OnlineLizenz = 50,
            OfflineLizenz = 60,
            Demo = DemoVersionUnbegrenzt,
        }

        private DateTime? _begrenztBis;
        public DateTime? BegrenztBis
        {
            get { return _begrenztBis; }
            set { _begrenztBis = value; }
        }
        private DateTime? _begrenztVon;
        public DateTime? BegrenztVon
        {
            get { return _begrenztVon; }
            set { _begrenztVon = value; }
        }

        private DateTime? _letzteAblaufErinnerungsMailGesendet;
        public DateTime? LetzteAblaufErinnerungsMailGesendet
        {
            get { return _letzteAblaufErinnerungsMailGesendet; }
            set { _letzteAblaufErinnerungsMailGesendet = value; }
        }
        private string _licenseKey;
        public string LicenseKey
        {
            get { return _licenseKey; }
            set { _licenseKey = value; }
        }
        private DateTime? _lizenzKeyGesendet;
        public DateTime? LizenzKeyGesendet
        {
            get { return _lizenzKeyGesendet; }
            set { _lizenzKeyGesendet = value; }
        }
        private string _notizen;
        public string Notizen
        {
            get { return _notizen; }
            set { _notizen = value; }
        }
        private Registrierung _registrierung;
        public Registrierung Registrierung
        {
            get { return _registrierung; }
            set { _registrierung = value; }
        }
        private ETypeOfUser _typeOfUser;
        public ETypeOfUser TypeOfUser
        {
            get { return _typeOfUser; }
            set { _typeOfUser = value; }
        }

        private ETypeOfUsing _typeOfUsing;
        public ETypeOfUsing TypeOfUsing
        {
            get { return _typeOfUsing; }
            set { _typeOfUsing = value; }
        }
        private SoftwareVersion _versionOfSoftware;
        public SoftwareVersion VersionOfSoftware
        {
            get { return _versionOfSoftware; }
            set { _versionOfSoftware = value; }
        }
        /// <summary>
        /// Uses local time and TimeSpan.Days, which drops the partial day toward zero: an end 36
        /// hours ahead gives 1, 12 hours past gives 0 and 36 hours past gives -1. Returns null when
        /// there is no end date.
        /// </summary>
        public int? AblaufNutzungInTagen()
        {
            try
            {
                if (!_begrenztBis.HasValue) { return null; }
                TimeSpan diff = _begrenztBis.Value.Subtract(DateTime.Now);
                return diff.Days;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Null when the version or its component list is missing; otherwise true if any component
        /// carries that short designation.
        /// </summary>
        public bool? ContainsHandelsproduktKomponente()
        {
            return VersionOfSoftware?.SoftwareKomponenten?.Any(m => m.ShortDesignation == "Kunststoff-Formassedaten");
        }
        /// <summary>
        /// &amp;&amp; binds tighter than ||: a full version counts as unlimited only with both
        /// dates unset, while an unlimited demo counts regardless of its dates.
        /// </summary>
        public bool IsForUnlimitedUsing()
        {
            return _typeOfUsing == ETypeOfUsing.VollVersionUnbegrenzt && _begrenztVon == null && _begrenztBis == null
                || _typeOfUsing == ETypeOfUsing.DemoVersionUnbegrenzt;
        }
        /// <summary>
        /// Without an end date a use never expires; the caller supplies the reference time, and an
        /// end equal to now is not yet expired.
        /// </summary>
        public bool IstAbgelaufen(DateTime now)
        {
            if (!_begrenztBis.HasValue) { return false; }
            return _begrenztBis.Value < now;
        }
        /// <summary>
        /// OnlineLizenz and OfflineLizenz, like any other unnamed value, fall to the default and
        /// return ERROR in both languages.
        /// </summary>
        public string NutzungsInfo(bool deCulture)
        {
            try
            {
                switch (_typeOfUsing)
                {
                    case ETypeOfUsing.DemoVersionUnbegrenzt: return deCulture ? "Demo-Version (unbegrenzt)" : "Trial version (unlimited)";
                    case ETypeOfUsing.DemoVersionZeitlichBegrenzt: return deCulture ? "Demo-Version (zeitlich begrenzt)" : "Trial version (time limited)";
                    case ETypeOfUsing.VollVersionUnbegrenzt: return deCulture ? "Vollversion (unbegrenzt)" : "Full version (unlimited)";
                    case ETypeOfUsing.VollVersionZeitlichBegrenzt: return deCulture ? "Vollversion (zeitlich begrenzt)" : "Full version (time limited)";
                    default: return "ERROR";
                }
            }
            catch (Exception) { }
            return "ERROR";
        }
    }
}
