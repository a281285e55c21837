/*
 * Pairs a Registrierung with a free-text description of the client PC for a license activation;
 * both properties are get/set accessors without checks.
 */
using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.CustomerRelation
{
    public class LicenseActivationRequest : ObjBase
    {
        private Registrierung _registrierung;
        private string _clientPcInfo;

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

        public string ClientPcInfo
        {
            get
            {
                return _clientPcInfo;
            }
            set
            {
                _clientPcInfo = value;
            }
        }
    }
}
