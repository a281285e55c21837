/*
 * Converts SVG images held as UTF-8 bytes in a campus image into WPF bitmaps, either after passing
 * the markup through a text translator or unchanged. Both methods share one failure path: any
 * exception is logged with the method name and message, and null is returned.
 */
using Telvibex.LoggingService;
using Telvibex.Datamodel.Campus;
using Telvibex.Standard.ProducerProducts;
using SharpVectors.Converters;
using System;
using System.Reflection;
using System.Windows.Media.Imaging;
using Telvibex.Wpf.Svg;

namespace Telvibex.Common.Wpf.Applications
{
    public abstract class SvgImageHelper
    {
        #region Publik methods

        /// <summary>
        /// Returns the bitmap image of the SVG data with the texts replaced by english ones
        /// </summary>
        /// <param name="loggingService"></param>
        /// <param name="campusImage"></param>
        /// <param name="svgTextTranslator"></param>
        /// <returns>Bitmap image, or null on error</returns>
        public static BitmapImage CreateImageWithEnglishText(ILoggingService loggingService,
            StreamSvgConverter conv,
            CampusImage campusImage,
            SvgImageTextTranslator svgTextTranslator)
        {
            try
            {
                // The bytes are read as UTF-8 SVG markup; a null image or null BinaryData throws
                // here and ends in the catch.
                var sourceText = System.Text.Encoding.UTF8.GetString(campusImage.BinaryData);
                sourceText = svgTextTranslator.ReplaceWithEnglishText(sourceText, null);
                // Only the bitmap is returned; the byte output of the conversion is discarded.
                return SvgImages.SvgTextToBitmapImageData(conv, sourceText, out byte[] _);
            }
            catch (Exception ex)
            {
                // logging ausgeben...
                loggingService?.ErrorFormat(typeof(SvgImageHelper), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, ex.Message);
                // Callers must check for null; a null logging service only skips the log entry.
                return null;
            }
        }

        /// <summary>
        /// Returns the bitmap image of the SVG data
        /// </summary>
        /// <param name="loggingService"></param>
        /// <param name="campusImage"></param>
        /// <returns>Bitmap image, unchanged version in german language, or null on error</returns>
        public static BitmapImage CreateImageWithOriginGermanText(ILoggingService loggingService,
            StreamSvgConverter conv,
            CampusImage campusImage)
        {
            try
            {
                var sourceText = System.Text.Encoding.UTF8.GetString(campusImage.BinaryData);
                // The markup goes to the converter untouched, so the image shows the text as
                // stored.
                return SvgImages.SvgTextToBitmapImageData(conv, sourceText, out byte[] _);
            }
            catch (Exception ex)
            {
                // logging ausgeben...
                loggingService?.ErrorFormat(typeof(SvgImageHelper), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, ex.Message);
                return null;
            }
        }

        #endregion Publik methods
    }
}
