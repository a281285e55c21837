using System.IO;
using System.Text;
using Telvibex.Common;
using Xunit;

namespace Common.Tests
{
    public class TextFileHelperTests
    {
        [Fact]
        public void ReadsTheLinesOfALogFile_OrOnlyTheCompleteLinesOfItsTail()
        {
            // The program reads its log with code page 1252, which .NET 10 serves only once registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding encoding = Encoding.GetEncoding(1252);
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, encoding.GetBytes("erste Zeile\r\nzweite Zeile mit ä\r\ndritte\r\n"));
                string info = null;

                Assert.Equal(new[] { "erste Zeile", "zweite Zeile mit ä", "dritte" }, TextFileHelper.ReadCurrentLinesFromTextfile(path, null, encoding, ref info));
                // The last 12 bytes start inside the second line; that part is dropped.
                Assert.Equal(new[] { "dritte" }, TextFileHelper.ReadCurrentLinesFromTextfile(path, 12, encoding, ref info));
                Assert.Null(info);
            }
            finally
            {
                File.Delete(path);
            }

            string error = null;
            Assert.Null(TextFileHelper.ReadCurrentLinesFromTextfile(path, null, encoding, ref error));
            Assert.Contains(path, error);
        }
    }
}
