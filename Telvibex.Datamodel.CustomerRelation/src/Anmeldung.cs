/*
 * Holds one login record of a Registrierung: the start time, an optional end time, and the
 * client's software version, host name and IP address as plain strings. All members are get/set
 * properties that store values without checks.
 */
using System;
using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class Anmeldung : ObjBase
    {
        private DateTime _angemeldet;
        /// <summary>
        /// Nullable, unlike the start time, so a record can exist with no logout time set.
        /// </summary>
        private DateTime? _abgemeldet;
        private Registrierung _Registrierung;
        /// <summary>
        /// Kept as free text and never parsed or compared here.
        /// </summary>
        private String _softwareVersion;
        private String _clientHostName;
        private String _clientIpAdresse;

        public Registrierung Registrierung
        {
            get { return _Registrierung; }
            set { _Registrierung = value; }
        }

        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set { _softwareVersion = value; }
        }

        public DateTime Angemeldet
        {
            get { return _angemeldet; }
            set { _angemeldet = value; }
        }

        public DateTime? Abgemeldet
        {
            get { return _abgemeldet; }
            set { _abgemeldet = value; }
        }

        public string ClientHostName
        {
            get
            {
                return _clientHostName;
            }

            set
            {
                _clientHostName = value;
            }
        }

        public string ClientIpAdresse
        {
            get
            {
                return _clientIpAdresse;
            }

            set
            {
                _clientIpAdresse = value;
            }
        }
    }
}
