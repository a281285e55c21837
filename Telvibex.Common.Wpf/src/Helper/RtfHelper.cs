/*
 * Converts between RTF and flow documents. One method feeds RTF text to a toolkit RichTextBox and
 * hands back its document's blocks. The other saves a FlowDocument's full content range as an RTF
 * file.
 */
using System;
using System.IO;
using System.Windows.Documents;
using Xceed.Wpf.Toolkit;

namespace Telvibex.Common.Wpf.Helper
{
    public abstract class RtfHelper
    {
        /// <summary>
        /// Returns null if parsing throws. The returned blocks still belong to the temporary box's
        /// document.
        /// </summary>
        public static BlockCollection? RtfText2BlockCollection(string rtfText)
        {
            try {
                RichTextBox rtxt = new RichTextBox {
                    Text = rtfText
                };

                rtxt.BeginInit();
                rtxt.EndInit();

                return rtxt.Document.Blocks;
            }
            catch (Exception) {
                return null;
            }
        }
        public static void SaveFlowDocumentAsRtfFile(FlowDocument document, string path)
        {
            TextRange textRange = new TextRange(document.ContentStart, document.ContentEnd);

            // FileMode.Create overwrites an existing file at the path.
            using (FileStream fileStream = new FileStream(path, FileMode.Create)) {
                textRange.Save(fileStream, System.Windows.DataFormats.Rtf, true);
                fileStream.Close();
            }
        }
    }
}
