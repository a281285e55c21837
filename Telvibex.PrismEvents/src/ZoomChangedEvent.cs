/*
 * Prism pub-sub event carrying a zoom level in percent and a reset request.
 */
using Prism.Events;

namespace Telvibex.PrismEvents
{
    public class ZoomChangedEvent : PubSubEvent<PayloadZoomChanged> { }
    public class PayloadZoomChanged
    {
        public double ZoomInPercent { get; set; }
        /// <summary>
        /// Defaults to false when the publisher does not set it.
        /// </summary>
        public bool ResetTo100Percent { get; set; } = false;
    }
}
