/*
 * Severity of a log entry; PayloadLogging carries it as a nullable value.
 */
namespace Telvibex.EventLogging
{
    public enum ETypeOfLog
    {
        Info,
        Warn,
        Error
    }
}
