/*
 * Serialises WPF flow and fixed documents to uncompressed XPS, as a byte array or as a file, and
 * turns an XPS file on disk into a PDF with PdfSharp's XpsConverter. Each XPS method fills an
 * XpsDocument inside a Package inside a MemoryStream from the document's paginator, after setting
 * the paginator's page size. FixedDocumentToPdfFile writes the XPS file first and then converts
 * it. The XPS methods return null or -1 on failure, while CreateClone and
 * SaveExistXpsFileAsPdfFile let exceptions propagate.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using Telvibex.LoggingService;
using PdfSharp.Xps;

namespace Telvibex.Common.Wpf.Printing
{
    /// <summary>
    /// Holds only static members; because it is abstract, it can't be instantiated.
    /// </summary>
    public abstract class Documents
    {
        /// <summary>
        /// Width and height are in device-independent units (1/96 inch) and become the page size.
        /// Returns null if any step throws, after writing the exception to the console.
        /// </summary>
        public static byte[] FlowDocumentToXPS(FlowDocument flowDocument, int width, int height)
        {
            try
            {
                using (var stream = new MemoryStream())
                {
                    using (Package package = Package.Open(stream, FileMode.Create))
                    {
                        using (var doc = new XpsDocument(package, CompressionOption.NotCompressed))
                        {
                            var xsm = new XpsSerializationManager(new XpsPackagingPolicy(doc), false);
                            // The paginator belongs to the passed document, so the page size set
                            // next stays on it after this call returns.
                            DocumentPaginator paginator = ((IDocumentPaginatorSource)flowDocument).DocumentPaginator;
                            paginator.PageSize = new Size(width, height);

                            xsm.SaveAsXaml(paginator);
                            // Commit completes the serialisation, and it must run before the using
                            // blocks dispose the document and the package.
                            xsm.Commit();
                        }

                    }

                    // The bytes are read only after the Package is closed, so the
                    // package content has been written into the stream.
                    return stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// Runs the same sequence as FlowDocumentToXPS on a FixedDocument's paginator.
        /// </summary>
        public static byte[] FixedDocumentToXPS(FixedDocument fixedDocument, int width, int height)
        {
            try
            {
                using (var stream = new MemoryStream())
                {
                    using (Package package = Package.Open(stream, FileMode.Create))
                    {
                        using (var doc = new XpsDocument(package, CompressionOption.NotCompressed))
                        {
                            var xsm = new XpsSerializationManager(new XpsPackagingPolicy(doc), false);

                            DocumentPaginator paginator = ((IDocumentPaginatorSource)fixedDocument).DocumentPaginator;

                            paginator.PageSize = new Size(width, height);

                            xsm.SaveAsXaml(paginator);

                            xsm.Commit();
                        }
                    }

                    return stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns 0 after writing the XPS file, creating or overwriting filePath. Returns -1 if
        /// anything throws, including file access errors.
        /// </summary>
        public static int FixedDocumentToXpsFile(FixedDocument fixedDocument, int width, int height, string filePath)
        {
            try
            {
                using (var stream = new MemoryStream())
                {
                    using (Package package = Package.Open(stream, FileMode.Create))
                    {
                        using (var doc = new XpsDocument(package, CompressionOption.NotCompressed))
                        {
                            var xsm = new XpsSerializationManager(new XpsPackagingPolicy(doc), false);

                            DocumentPaginator paginator = ((IDocumentPaginatorSource)fixedDocument).DocumentPaginator;

                            paginator.PageSize = new Size(width, height);

                            xsm.SaveAsXaml(paginator);

                            xsm.Commit();
                        }
                    }

                    stream.Flush();
                    using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        // WriteTo copies the stream's whole content regardless of its position, so
                        // no rewind is needed.
                        stream.WriteTo(fileStream);
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return -1;
            }
        }

        /// <summary>
        /// Returns 0 when the PDF is written and -1 when the XPS step fails or the conversion
        /// throws. Returns -2 when the conversion returns false.
        /// </summary>
        public static int FixedDocumentToPdfFile(ILoggingService loggingService,
            FixedDocument fixedDocument, int width, int height, string filePathXps, string filePathPdf)
        {
            try
            {
                int result = FixedDocumentToXpsFile(fixedDocument, width, height, filePathXps);

                if (result == 0)
                {
                    // Passing true deletes the intermediate XPS file after conversion, leaving
                    // only the PDF.
                    bool isSucceed = SaveExistXpsFileAsPdfFile(filePathXps, filePathPdf, true);
                    return isSucceed? 0 : -2;
                }

                return result;
            }
            catch (Exception ex)
            {
                // FixedDocumentToXpsFile catches its own exceptions, so errors logged here come
                // from the PDF step.
                loggingService.ErrorFormat(typeof(Documents), "{0}: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                return -1;
            }


        }

        /// <summary>
        /// Deep-copies the document by saving it as XAML and parsing it back. Only what XamlWriter
        /// serialises survives, and exceptions reach the caller.
        /// </summary>
        public static FlowDocument CreateClone(FlowDocument flowDocument)
        {
            using (var stream = new MemoryStream())
            {
                XamlWriter.Save(flowDocument, stream);
                // Rewinds the stream so XamlReader reads the XAML from its start.
                stream.Seek(0, SeekOrigin.Begin);
                return (FlowDocument)XamlReader.Load(stream);
            }
        }

        /// <summary>
        /// The XPS file is deleted only after the conversion returns. If the conversion throws, the
        /// file stays and the exception propagates.
        /// </summary>
        public static bool SaveExistXpsFileAsPdfFile(string filePathXps, string filePathPdf, bool deleteTemporaryXps = true)
        {
            XpsConverter.Convert(filePathXps, filePathPdf, 0);

            if (deleteTemporaryXps)
            {
                File.Delete(filePathXps);
            }

            return true;
        }

    }
}
