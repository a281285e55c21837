using System;

namespace Telvibex.LoggingService
{
    /// <summary>
    /// Logging of the program: every message is written with the type it comes from.
    /// </summary>
    public interface ILoggingService
    {
        void Error(Type type, string message);
        void Info(Type type, string message);
        void ErrorFormat(Type type, string format, params object[] args);
        void WarnFormat(Type type, string format, params object[] args);
        void InfoFormat(Type type, string format, params object[] args);
    }
}
