/*
 * Prism pub/sub event that carries PayloadLogging entries; EventLog.PublishIt publishes it.
 */
using Prism.Events;

namespace Telvibex.EventLogging
{
    public class LoggingEvent : PubSubEvent<PayloadLogging> { }
}
