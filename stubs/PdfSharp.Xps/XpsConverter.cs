// Stand-in for PdfSharp.Xps (not served on NuGet): the XPS-to-PDF converter the program calls. No
// converter is available here, so Convert writes no PDF and throws, telling the caller why.
using System;

namespace PdfSharp.Xps
{
    public static class XpsConverter
    {
        /// <summary>
        /// Would convert document docIndex of the XPS file into a PDF file; here it always throws
        /// NotSupportedException and leaves pdfFilename untouched.
        /// </summary>
        public static void Convert(string xpsFilename, string pdfFilename, int docIndex)
        {
            throw new NotSupportedException(
                $"Cannot convert '{xpsFilename}' to PDF: no XPS-to-PDF converter is available (PdfSharp.Xps is not installed).");
        }
    }
}
