/*
 * Checks LogContentViewModel. PrepareAndFilterTraces keeps separator lines and lines that contain
 * the filter text, and returns 0 on a match or 1 when nothing is left. GetTraceLinesFromFiles
 * reads each file and puts a separator line before its lines.
 */
using System.IO;
using System.Text;
using Telvibex.Common.Wpf;
using Xunit;

namespace CommonWpf.Tests
{
    public class LogContentViewModelTests
    {
        [Fact]
        public void Filter_keeps_matching_lines_and_file_separators()
        {
            var viewModel = new LogContentViewModel { CurrentFilterText = "[ERROR]" };
            var lines = new[]
            {
                "<SEPARATOR> --------------------- app.log",
                "10:00 [INFO ] started",
                "10:01 [ERROR] no connection",
                "10:02 [error] lower case is another text",
            };

            // The expected lines show that the match is case-sensitive and that the separator
            // survives the filter.
            Assert.Equal(0, viewModel.PrepareAndFilterTraces(lines));
            Assert.Equal(new[] { lines[0], lines[2] }, viewModel.FilteredLines);

            // Nothing matches (and no separator): 1, and nothing is left to show.
            viewModel.CurrentFilterText = "[WARN ]";
            // The range lines[1..] drops the separator line.
            Assert.Equal(1, viewModel.PrepareAndFilterTraces(lines[1..]));
            Assert.Null(viewModel.FilteredLines);
        }

        [Fact]
        public void Log_files_are_read_as_code_page_1252_each_after_a_separator()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".log");
            // "Größe" in code page 1252: ö = 0xF6, ß = 0xDF.
            var bytes = new byte[] { (byte)'G', (byte)'r', 0xF6, 0xDF, (byte)'e', (byte)'\r', (byte)'\n', (byte)'o', (byte)'k', (byte)'\r', (byte)'\n' };
            File.WriteAllBytes(fileName, bytes);
            try
            {
                var lines = new LogContentViewModel().GetTraceLinesFromFiles(new[] { fileName });

                // The separator is followed by the full path. The bytes 0xF6 and 0xDF come back as
                // ö and ß, CRLF splits the lines, and no empty line follows the last one.
                Assert.Equal(new[] { "<SEPARATOR> --------------------- " + fileName, "Größe", "ok" }, lines);
            }
            finally
            {
                File.Delete(fileName);
            }
        }
    }
}
