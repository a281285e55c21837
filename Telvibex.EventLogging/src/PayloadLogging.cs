using System;

namespace Telvibex.EventLogging
{
    /// <summary>
    /// One log entry: Context names where it happened (the method), Value is the message.
    /// A null TypeOfLog is logged as Info by the subscriber.
    /// </summary>
    public class PayloadLogging
    {
        public string Context { get; set; }

        public object Value { get; set; }

        public string Namespace { get; set; }

        public DateTime TimeStamp { get; set; }

        public ETypeOfLog? TypeOfLog { get; set; }
    }
}
