/*
 * Answers license questions from the payload that Init stores. Before Init, or with a null
 * payload, both checks return false. All data is usable only when FullVersion and PlusUsable are
 * both true. The plus notice is possible when either one is false.
 */
using Telvibex.PrismEvents;
using System;

namespace Telvibex.ProducerProducts.Wpf.Provider
{
    public class ProducerProductsDemoVersionProvider
    {
        private LicenseCheckedPayload _payload;

        public void Init(LicenseCheckedPayload payload)
        {
            this._payload = payload;
        }

        public bool ShowThePlusNoticeIsPossible()
        {
            if (_payload != null)
            {
                return _payload.FullVersion == false || _payload.PlusUsable == false;
            }
            return false;
        }

        public bool CanUseAllTheData()
        {
            try
            {
                return _payload?.FullVersion == true && _payload.PlusUsable == true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
