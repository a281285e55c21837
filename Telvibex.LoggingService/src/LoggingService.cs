using System;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Telvibex.LoggingService
{
    /// <summary>
    /// The program's single logging service: log4net writing to one log file in the user's local
    /// application-data folder, one line per message with its level in brackets ("[ERROR]", "[WARN ]").
    /// </summary>
    public class LoggingService : ILoggingService
    {
        private const string RepositoryName = "Telvibex";
        private static readonly object Sync = new object();
        private static LoggingService _instance;

        private LoggingService()
        {
            var hierarchy = (Hierarchy)LogManager.CreateRepository(RepositoryName);
            var layout = new PatternLayout("%date [%-5level] %logger - %message%newline");
            layout.ActivateOptions();
            var appender = new FileAppender
            {
                Name = "LogFile",
                File = LogFilePath(),
                AppendToFile = true,
                Encoding = System.Text.Encoding.UTF8,
                Layout = layout,
                LockingModel = new FileAppender.MinimalLock()
            };
            appender.ActivateOptions();
            hierarchy.Root.AddAppender(appender);
            hierarchy.Root.Level = log4net.Core.Level.Info;
            hierarchy.Configured = true;
        }

        public static LoggingService Instance
        {
            get
            {
                lock (Sync)
                    return _instance ??= new LoggingService();
            }
        }

        /// <summary>
        /// Path of the log file the file appender writes, or null before the service has started.
        /// </summary>
        public static string GetFileAppenderFilePath()
        {
            if (_instance == null)
                return null;
            return LogManager.GetRepository(RepositoryName).GetAppenders().OfType<FileAppender>().FirstOrDefault()?.File;
        }

        private static string LogFilePath()
        {
            string name = Assembly.GetEntryAssembly()?.GetName().Name ?? "Telvibex";
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Telvibex", "Logs");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name + ".log");
        }

        private static ILog Log(Type type) => LogManager.GetLogger(RepositoryName, type ?? typeof(LoggingService));

        public void Error(Type type, string message) => Log(type).Error(message);

        public void Info(Type type, string message) => Log(type).Info(message);

        public void ErrorFormat(Type type, string format, params object[] args) => Log(type).Error(Format(format, args));

        public void WarnFormat(Type type, string format, params object[] args) => Log(type).Warn(Format(format, args));

        public void InfoFormat(Type type, string format, params object[] args) => Log(type).Info(Format(format, args));

        // Messages without arguments are logged as given, so braces in exception texts do no harm.
        private static string Format(string format, object[] args) =>
            args == null || args.Length == 0 ? format : string.Format(format, args);
    }
}
