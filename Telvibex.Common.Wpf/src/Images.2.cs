using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telvibex.Common.Wpf;

public class Images
{
    #region Public Methods ====================================================

    public static BitmapImage ConvertBitmapToBitmapImage(System.Drawing.Bitmap bitmap)
    {
        // The stream is not disposed: a BitmapImage without OnLoad caching reads it lazily and
        // needs it kept alive.
        MemoryStream memStream = new();
        bitmap.Save(memStream, System.Drawing.Imaging.ImageFormat.Bmp);
        BitmapImage bitmapImage = new();
        bitmapImage.BeginInit();
        memStream.Seek(0, System.IO.SeekOrigin.Begin);
        bitmapImage.StreamSource = memStream;
        bitmapImage.EndInit();

        return bitmapImage;
    }

    public static byte[] GetPngBytesFromImageSource(RenderTargetBitmap? bitmap)
    {
        // A null bitmap gives null, not an empty array.
        if (bitmap is null) return null;
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(bitmap));

        using MemoryStream memoryStream = new();
        encoder.Save(memoryStream);
        return memoryStream.ToArray();
    }

    public static RenderTargetBitmap CreateRenderTargetBitmapFromImageSource(ImageSource imageSource)
    {
        // Width and Height are in device-independent units, and the cast truncates. The output is
        // sized in those units at 96 DPI.
        var width = (int)imageSource.Width;
        var height = (int)imageSource.Height;
        var dpi = 96d; // Standard-DPI für Screenshots

        var rtb = new RenderTargetBitmap(width, height, dpi, dpi, System.Windows.Media.PixelFormats.Pbgra32);

        // Visual-Element erstellen
        var drawingVisual = new System.Windows.Media.DrawingVisual();
        using (var drawingContext = drawingVisual.RenderOpen())
        {
            // ImageSource auf Visual zeichnen
            drawingContext.DrawImage(imageSource, new Rect(0, 0, width, height));
        }

        // Visual in RenderTargetBitmap rendern
        rtb.Render(drawingVisual);

        return rtb;
    }

    /// <summary>
    /// Erzeugt aus einer Byte-Array
    /// eine WPF-BitmapSource, die direkt an ein WPF-Image gebunden werden kann.
    /// </summary>
    /// <param name="imageData">Byte-Array mit Bilddaten (JPEG, PNG, BMP, etc.)</param>
    /// <returns>WPF-BitmapSource oder null falls imageData null/empty ist</returns>
    public static ImageSource CreateImageFromBytes(byte[] imageData)
    {
        // Null or empty input returns null before any decoding.
        if (imageData == null || imageData.Length == 0) return null;

        using var ms = new MemoryStream(imageData);

        // Einfache Nutzung von WPF-Decoder, um ImageData als BitmapSource anzuzeigen:
        var bitmapImage = new BitmapImage();
        bitmapImage.BeginInit();
        // OnLoad decodes the image during EndInit. That lets the using block dispose the stream
        // right after, and lets Freeze succeed.
        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
        bitmapImage.StreamSource = ms;
        bitmapImage.EndInit();
        bitmapImage.Freeze(); // Optimiert für Threading (sicher für Binding)

        return bitmapImage;
    }


    public static BitmapImage GetBitmapImageFromFile(string path)
    {
        try
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
            // Loading may be deferred. Errors that show up after EndInit are not caught here.
            bitmap.EndInit();

            return bitmap;
        }
        catch (Exception ex)
        {
            // Any failure while building the image (for example an invalid path) returns null.
            return null;
        }
    }

    /// <summary>
    /// Rendert ein FrameworkElement (z. B. UserControl) als PNG in ein BitmapImage.
    /// </summary>
    /// <param name="element">Das zu rendernde Element (z. B. UserControl)</param>
    /// <param name="width">Breite in Pixel der Ausgabe</param>
    /// <param name="height">Höhe in Pixel der Ausgabe</param>
    /// <returns>PNG-Bild als BitmapImage</returns>
    public static BitmapImage RenderAsPngBitmapImage(FrameworkElement element, int width, int height)
    {
        // Stelle sicher, dass das Element im Layout ist
        element.Width = width;
        // Fixes the element's size and runs layout by hand, so elements that are not in a visible
        // tree still render at the requested size.
        element.Height = height;
        element.Measure(new Size(width, height));
        element.Arrange(new Rect(0, 0, width, height));
        element.UpdateLayout();

        RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
        rtb.Render(element);

        BitmapImage image = new BitmapImage();
        PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
        pngEncoder.Frames.Add(BitmapFrame.Create(rtb));

        using (MemoryStream ms = new MemoryStream())
        {
            pngEncoder.Save(ms);
            ms.Seek(0, System.IO.SeekOrigin.Begin);

            image.BeginInit();
            // Required here because the memory stream is disposed when the using block ends.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = ms;
            image.EndInit();
        }

        return image;
    }

    public static void SaveAsPngBitmapImage(FrameworkElement element, string filePath, int width, int height)
    {
        // Stelle sicher, dass das Element im Layout ist
        element.Width = width;
        element.Height = height;
        element.Measure(new Size(width, height));
        element.Arrange(new Rect(0, 0, width, height));
        element.UpdateLayout();

        RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
        rtb.Render(element);

        PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
        pngEncoder.Frames.Add(BitmapFrame.Create(rtb));

        // FileMode.Create overwrites any existing file.
        using (FileStream fs = new FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
        {
            pngEncoder.Save(fs);
        }
    }

    public static BitmapImage GetBitmapImageFromResources(string uri)
    {
        BitmapImage bitmap = new BitmapImage();
        bitmap.BeginInit();
        bitmap.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
        // No caching option is set, so the resource may be loaded lazily.
        bitmap.EndInit();

        return bitmap;
    }

    /// <summary>
    /// Speichert das angegebene BitmapImage als PNG-Datei auf der Festplatte.
    /// </summary>
    /// <param name="image">Zu speicherndes BitmapImage – darf nicht null sein</param>
    /// <param name="filePath">Absoluter Pfad für die Zieldatei, einschließlich Namen und Endung (.png)</param>
    public static int SaveBitmapImageAsPngImage(BitmapImage image, string filePath)
    {
        try
        {
            // 2. PNG-Encoder instanziieren und Frame hinzufügen
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));

            // 3. in Datei schreiben
            using (FileStream fs = new FileStream(filePath, FileMode.Create))
            {
                encoder.Save(fs);
                // Flushes through to disk before returning success.
                fs.Flush(true);
            }

            // Returns 0 on success and -1 on any failure; the exception is not passed on.
            return 0;
        }
        catch (Exception ex)
        {
            return -1;
        }
    }

    #endregion Public Methods ====================================================
}
