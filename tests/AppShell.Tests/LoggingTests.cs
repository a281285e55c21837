/*
 * Tests two Logging helpers: one picks the first and last lines of a list, and one looks for
 * errors in the current log file. The second test points the log4net file appender at a temp file
 * and writes through the logging service. It then asks Logging about that file, so Logging must
 * read the file the appender writes.
 */
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using Telvibex.Common.App.Startup;
using Xunit;

namespace AppShell.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void First_lines_in_order_then_last_lines_newest_first_each_line_once()
        {
            var lines = new[] { "a", "b", "c", "d", "b", "f" };

            var result = Logging.GetFirstAndLastLines(2, 3, lines);

            // first two (a, b), last three newest first (f, b, d); the second "b" collapses
            Assert.Equal(new[] { "a", "b", "f", "d" }, result);
        }

        [Fact]
        public void Log_file_contains_errors_only_after_an_error_was_logged()
        {
            var loggingService = Telvibex.LoggingService.LoggingService.Instance;
            // The program's log file, pointed at a file of this test's own.
            var appender = LogManager.GetRepository("Telvibex").GetAppenders().OfType<FileAppender>().Single();
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".log");
            appender.File = path;
            appender.ActivateOptions();
            try
            {
                loggingService.InfoFormat(typeof(LoggingTests), "started");
                loggingService.WarnFormat(typeof(LoggingTests), "no connection");

                // A warning alone does not count as an error, but the out list still receives the
                // logged items.
                Assert.False(Logging.ContainsErrors(out var items));
                Assert.NotEmpty(items);

                loggingService.ErrorFormat(typeof(LoggingTests), "{0}: {1}", "Start", "failed");

                // A single ErrorFormat entry is enough to turn the answer to true.
                Assert.True(Logging.ContainsErrors(out _));
            }
            finally
            {
                // The appender is closed before the delete so its handle on the file is released.
                appender.Close();
                File.Delete(path);
            }
        }
    }
}
