/*
 * Defines four Prism pub-sub events, each paired with its own payload class: a download target,
 * IPC client registration, progress counts and IPC connection state. Publishers and subscribers
 * share only these payload objects, so a field added to a payload is visible on both sides.
 */
using Prism.Events;

namespace Telvibex.PrismEvents
{
    public class DownloadEvent : PubSubEvent<PayloadDownload> { }
    public class PayloadDownload
    {
        public string DestinationPath { get; set; }
        public string SoftwareName { get; set; }
    }
    public class IpcRegisterEvent : PubSubEvent<PayloadIpcRegister> { }
    public class PayloadIpcRegister
    {
        public string HostNameOrIpAddress { get; set; }
        public string ClientName { get; set; }
        public bool IsRegistered { get; set; }
    }
    public class ProgressEvent : PubSubEvent<PayloadProgress> { }
    public class PayloadProgress
    {
        /// <summary>
        /// A double that is not clamped here, so its range is up to the publisher.
        /// </summary>
        public double Percent { get; set; }
        public int CountOfDevices { get; set; }
        public int CountOfFiles { get; set; }
    }
    public class IpcConnectEvent : PubSubEvent<PayloadIpcConnect> { }
    public class PayloadIpcConnect
    {
        public bool Connected { get; set; }
        public string Url { get; set; }
        public object Sender { get; set; }  // Referenz auf den Service der aufruft. Wird benötigt wenn verschiedene Services auf diese Events hören
        /// <summary>
        /// WCF endpoint description from System.ServiceModel, carried alongside Url.
        /// </summary>
        public System.ServiceModel.Description.ServiceEndpoint EndPoint { get; set; }
    }
}
