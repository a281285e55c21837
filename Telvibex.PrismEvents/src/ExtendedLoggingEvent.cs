/*
 * Prism pub-sub event whose payload carries a single flag for switching extended logging.
 */
using Prism.Events;

namespace Telvibex.PrismEvents
{
    public class ExtendedLoggingEvent : PubSubEvent<PayloadExtendedLogging> { }
    public class PayloadExtendedLogging
    {
        public bool Activate { get; set; }
    }
}
