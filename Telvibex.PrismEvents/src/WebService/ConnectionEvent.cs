using Prism.Events;

namespace Telvibex.PrismEvents.WebService
{
    /// <summary>
    /// Reports web-service connection state; Sender identifies which service raised it, since
    /// several listen.
    /// </summary>
    public class ConnectionEvent : PubSubEvent<PayloadConnection> { }
    public class PayloadConnection
    {
        public bool Connected { get; set; }
        public string Url { get; set; }
        public object Sender { get; set; }  // Referenz auf den Service der aufruft. Wird bennotigt wenn verschiedene Services auf diese Events hören
    }
}
