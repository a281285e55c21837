/*
 * Prism pub-sub event that reports a license check result by software name.
 */
using Prism.Events;

namespace Telvibex.PrismEvents
{
    public class LicenseCheckedEvent : PubSubEvent<LicenseCheckedPayload> { }
    public class LicenseCheckedPayload
    {
        /// <summary>
        /// Both flags are nullable, so a payload can carry no value, which differs from an explicit
        /// false.
        /// </summary>
        public bool? FullVersion { get; set; }
        public bool? PlusUsable { get; set; }
        public string SoftwareName { get; set; }
    }
}
