/*
 * Bundles a user's local license settings: a generated license key with its state, one InstallInfo
 * key/value pair and the SoftwareNutzung that decides demo mode. The two helper methods read the
 * stored InstallInfo and SoftwareNutzung and map a missing object to null or to demo mode.
 */
using System;
using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class AppUserSettings
    {
        public enum ELicenseKeyState
        {
            Erzeugt = 0,
            Bestaetigt = 1,
        }
        private InstallInfo _installInfos;
        private SoftwareNutzung _softwareNutzung;
        private string _generatedLicenseKey;
        /// <summary>
        /// Null means no key state has been recorded; Erzeugt and Bestaetigt are the only defined
        /// values.
        /// </summary>
        private ELicenseKeyState? _licenseKeyState;

        public string GeneratedLicenseKey
        {
            get
            {
                return _generatedLicenseKey;
            }

            set
            {
                _generatedLicenseKey = value;
            }
        }

        public InstallInfo InstallInfos
        {
            get
            {
                return _installInfos;
            }

            set
            {
                _installInfos = value;
            }
        }

        public ELicenseKeyState? LicenseKeyState
        {
            get
            {
                return _licenseKeyState;
            }

            set
            {
                _licenseKeyState = value;
            }
        }

        public SoftwareNutzung SoftwareNutzung
        {
            get
            {
                return _softwareNutzung;
            }

            set
            {
                _softwareNutzung = value;
            }
        }

        public string GetUniqueSystemInfo(String key)
        {
            // Only a single InstallInfo is held, so a lookup succeeds just when its Key equals the
            // argument (case-sensitive ==); a null holder or any other key returns null.
            if (_installInfos == null)
                return null;
            if (_installInfos.Key == key)
                return _installInfos.Value;
            return null;
        }

        public bool SoftwareUsingAsDemoversion()
        {
            // A missing SoftwareNutzung counts as demo, as do both demo variants; only other usage
            // types return false.
            return
                (_softwareNutzung == null) ||
                (_softwareNutzung.TypeOfUsing == SoftwareNutzung.ETypeOfUsing.DemoVersionUnbegrenzt) ||
                (_softwareNutzung.TypeOfUsing == SoftwareNutzung.ETypeOfUsing.DemoVersionZeitlichBegrenzt);
        }
    }
}
