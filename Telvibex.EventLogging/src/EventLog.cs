using System;
using Prism.Events;
using Telvibex.PrismServices;

namespace Telvibex.EventLogging
{
    /// <summary>
    /// Logs through the event aggregator: the application (Telvibex.Common.App.Startup BaseApp) subscribes to
    /// LoggingEvent and writes the entries to the log file.
    /// </summary>
    public static class EventLog
    {
        /// <summary>
        /// Publishes a LoggingEvent with the method as Context and the message as Value. The
        /// callers publish from their catch blocks, so a missing aggregator is not an error here.
        /// </summary>
        public static void PublishIt(string method, string message, string nameSpace, ETypeOfLog? typeOfLog = null)
        {
            try
            {
                PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LoggingEvent>().Publish(new PayloadLogging
                {
                    Context = method,
                    Value = message,
                    Namespace = nameSpace,
                    TimeStamp = DateTime.Now,
                    TypeOfLog = typeOfLog
                });
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
