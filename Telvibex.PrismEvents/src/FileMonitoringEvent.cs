/*
 * Prism pub-sub event whose payload carries a single new file path string to subscribers.
 */
using Prism.Events;

namespace Telvibex.PrismEvents
{
    public class FileMonitoringEvent : PubSubEvent<PayloadFileMonitoring> { }
    public class PayloadFileMonitoring
    {
        public string NewFilePath { get; set; }
    }


}
