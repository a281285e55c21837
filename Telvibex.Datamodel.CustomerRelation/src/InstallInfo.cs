/*
 * A single key/value string pair belonging to a Registrierung; AppUserSettings.GetUniqueSystemInfo
 * returns Value when its Key matches the requested one. All members are get/set properties without
 * checks.
 */
using System;
using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class InstallInfo : ObjBase
    {
        private Registrierung _registrierung;
        private String _key;
        /// <summary>
        /// May be null; the lookup passes it through unchanged.
        /// </summary>
        private String _value;

        public string Key
        {
            get
            {
                return _key;
            }

            set
            {
                _key = value;
            }
        }

        public Registrierung Registrierung
        {
            get
            {
                return _registrierung;
            }

            set
            {
                _registrierung = value;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }
    }
}
