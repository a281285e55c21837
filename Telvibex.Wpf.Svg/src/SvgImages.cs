using System.IO;
using System.Text;
using System.Windows.Media.Imaging;
using SharpVectors.Converters;

namespace Telvibex.Wpf.Svg
{
    /// <summary>
    /// Turns SVG markup (text or UTF-8 bytes, as stored in the images of the product database)
    /// into a bitmap through the given converter.
    /// </summary>
    public static class SvgImages
    {
        /// <summary>
        /// The bitmap of the UTF-8 SVG bytes, or null when the converter does not take them.
        /// </summary>
        public static BitmapImage SvgByteArrayToBitmapImage(StreamSvgConverter converter, byte[] svgData)
        {
            return SvgTextToBitmapImageData(converter, Encoding.UTF8.GetString(svgData), out _);
        }

        /// <summary>
        /// The bitmap of the SVG markup, and in imageData the converter's image bytes; null (and
        /// no bytes) when the converter does not take the markup. The bitmap is frozen, so it can
        /// be built off the UI thread.
        /// </summary>
        public static BitmapImage SvgTextToBitmapImageData(StreamSvgConverter converter, string svgText, out byte[] imageData)
        {
            imageData = null;
            using var svgStream = new MemoryStream(Encoding.UTF8.GetBytes(svgText));
            using var imageStream = new MemoryStream();
            if (!converter.Convert(svgStream, imageStream))
            {
                return null;
            }

            imageData = imageStream.ToArray();
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = new MemoryStream(imageData);
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }
    }
}
