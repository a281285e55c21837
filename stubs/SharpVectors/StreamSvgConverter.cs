// Stand-in for SharpVectors.Converters.StreamSvgConverter (not served on NuGet): converts an SVG
// stream to a PNG image stream. A plain stand-in renderer: it reads the SVG document and writes a
// blank (transparent) PNG of the SVG's size; the drawing itself is not rendered.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using SharpVectors.Renderers.Wpf;

namespace SharpVectors.Converters
{
    public class StreamSvgConverter : IDisposable
    {
        private const double DefaultSize = 100;

        /// <summary>
        /// The plain stand-in renderer draws no text, so the settings are not used.
        /// </summary>
        public StreamSvgConverter(WpfDrawingSettings settings)
        {
        }

        /// <summary>
        /// Reads the SVG from svgStream and writes the image as PNG to imageStream. Returns false
        /// when the input is no SVG document (invalid XML throws, as a parser would).
        /// </summary>
        public bool Convert(Stream svgStream, Stream imageStream)
        {
            var svg = XDocument.Load(svgStream).Root;
            if (svg == null || svg.Name.LocalName != "svg")
            {
                return false;
            }

            var viewBox = ((string)svg.Attribute("viewBox"))?.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            var width = ReadLength((string)svg.Attribute("width"), viewBox, 2);
            var height = ReadLength((string)svg.Attribute("height"), viewBox, 3);

            var pixels = (int)Math.Ceiling(width);
            var lines = (int)Math.Ceiling(height);
            var stride = pixels * 4;
            var image = BitmapSource.Create(pixels, lines, 96, 96, PixelFormats.Bgra32, null, new byte[stride * lines], stride);

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(imageStream);
            return true;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The pixels of a width/height attribute ("300" or "300px"; other units count as unset),
        /// else the viewBox entry, else 100.
        /// </summary>
        private static double ReadLength(string attribute, string[] viewBox, int viewBoxIndex)
        {
            var match = Regex.Match(attribute ?? string.Empty, @"^\s*([0-9.]+)\s*(px)?\s*$");
            if (match.Success
                && double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var length) && length >= 1)
            {
                return length;
            }
            if (viewBox != null && viewBox.Length == 4
                && double.TryParse(viewBox[viewBoxIndex], NumberStyles.Float, CultureInfo.InvariantCulture, out length) && length >= 1)
            {
                return length;
            }
            return DefaultSize;
        }
    }
}
