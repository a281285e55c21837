/*
 * Static helpers that move images between GDI+ bitmaps, WPF bitmap sources, byte arrays and PNG
 * files, and that render a FrameworkElement off-screen. Rendering always uses 96 dpi and a Pbgra32
 * RenderTargetBitmap, so the sizes passed in become pixel sizes. PNG output always goes through a
 * single-frame PngBitmapEncoder. The methods handle failure differently: GetBitmapImageFromFile
 * returns null, SaveBitmapImageAsPngImage returns -1, and the rest let exceptions reach the
 * caller.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telvibex.Common.Wpf;

public class Images
{
    /// <summary>
    /// Method to convert a Bitmap into a BitmapImage
    /// </summary>
    /// <param name="bitmap">The Bitmap that will be converted</param>
    /// <returns>The converted BitMap</returns>
    public static BitmapImage ConvertBitmapToBitmapImage(Bitmap bitmap)
    {
        MemoryStream memoryStream = new MemoryStream();
        // The memory stream is not disposed, because the BitmapImage keeps it as its StreamSource.
        bitmap.Save(memoryStream, ImageFormat.Bmp);
        BitmapImage bitmapImage = new BitmapImage();
        bitmapImage.BeginInit();
        // Save leaves the position at the end of the data, so the stream is rewound before
        // decoding.
        memoryStream.Seek(0, SeekOrigin.Begin);
        bitmapImage.StreamSource = memoryStream;
        bitmapImage.EndInit();

        return bitmapImage;
    }


    public static byte[] GetPngBytesFromImageSource(RenderTargetBitmap bitmap)
    {
        // A null input gives null rather than an exception.
        if (bitmap == null)
        {
            return null;
        }

        PngBitmapEncoder encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(bitmap));
        using (var stream = new MemoryStream())
        {
            encoder.Save(stream);
            return stream.ToArray();
        }
    }

    public static RenderTargetBitmap CreateRenderTargetBitmapFromImageSource(ImageSource imageSource)
    {
        // Width and Height are in device-independent units and are truncated. At 96 dpi one unit
        // is one pixel, so an image 200.7 units wide renders 200 pixels wide.
        int width = (int)imageSource.Width;
        int height = (int)imageSource.Height;

        double dpi = 96;
        RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(width, height, dpi, dpi, PixelFormats.Pbgra32);

        DrawingVisual drawingVisual = new DrawingVisual();
        using (DrawingContext drawingContext = drawingVisual.RenderOpen())
        {
            drawingContext.DrawImage(imageSource, new Rect(0, 0, width, height));
        }

        renderTargetBitmap.Render(drawingVisual);

        return renderTargetBitmap;
    }

    public static ImageSource CreateImageFromBytes(byte[] imageData)
    {
        using (var ms = new MemoryStream(imageData))
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad; // cache, um das MemoryStream freigeben zu können.
            image.StreamSource = ms;
            image.EndInit();
            // Freezing makes the image read-only, so it can be used from other threads.
            image.Freeze();

            return image;
        }
    }


    /// <summary>
    /// Returns null if the uri cannot be built or initialisation throws. The path may be relative
    /// or absolute.
    /// </summary>
    public static BitmapImage GetBitmapImageFromFile(string path)
    {
        try
        {
            BitmapImage retVal = new BitmapImage();
            retVal.BeginInit();
            retVal.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
            retVal.EndInit();

            return retVal;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// liefert im Memorystream einen Png gerenderten BItmap zurück
    /// </summary>
    /// <param name="element"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public static BitmapImage RenderAsPngBitmapImage(FrameworkElement element, int width, int height)
    {
        // Setting Width and Height and running Measure, Arrange and UpdateLayout gives the element
        // a layout even when it is not displayed. These sizes stay on the element afterwards.
        element.Width = width;
        element.Height = height;
        element.Measure(new System.Windows.Size(width, height));
        element.Arrange(new Rect(0, 0, width, height));
        element.UpdateLayout();

        // At 96 dpi the bitmap has exactly width by height pixels.
        RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
        rtb.Render(element);

        BitmapImage retVal = new();

        PngBitmapEncoder encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(rtb));

        using (var ms = new MemoryStream())
        {
            encoder.Save(ms);

            ms.Seek(0, SeekOrigin.Begin);
            retVal.BeginInit();
            // OnLoad decodes during EndInit, so the image stays valid after the stream is disposed
            // at the end of the using block.
            retVal.CacheOption = BitmapCacheOption.OnLoad;
            retVal.StreamSource = ms;
            retVal.EndInit();
        }

        return retVal;
    }

    /// <summary>
    /// speichert im BitmapFormat Png
    /// </summary>
    /// <param name="element"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="filePath">Der Dateipfad, muss den Png angezeigt haben</param>
    public static void SaveAsPngBitmapImage(FrameworkElement element, string filePath, int width, int height)
    {
        element.Width = width;
        element.Height = height;
        element.Measure(new System.Windows.Size(width, height));
        element.Arrange(new Rect(0, 0, width, height));
        element.UpdateLayout();

        RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
        rtb.Render(element);

        PngBitmapEncoder encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(rtb));

        // FileMode.Create overwrites an existing file, and FileShare.None keeps others from
        // opening it during the write.
        using (var ms = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            encoder.Save(ms);
        }
    }

    /// <summary>
    /// Lädt ein Bild aus der Resource in ein BitmapImage
    /// </summary>
    /// <param name="uri"></param>
    /// <returns></returns>
    public static BitmapImage GetBitmapImageFromResources(string uri)
    {
        // There is no exception handling here. A failing uri throws to the caller, and
        // ImageLanguageExtension uses this to fall back to the plain image.
        BitmapImage bmp = new BitmapImage();
        bmp.BeginInit();
        bmp.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
        bmp.EndInit();

        return bmp;
    }

    /// <summary>
    /// speichert ein BimapImage im Format Png
    /// </summary>
    /// <param name="image">Das zu Speichernde Bild (als BitmapImage)</param>
    /// <param name="filePath">Der Pfad, vom Typye: *.png, wobei der Pfad schon angelegt sein muss</param>
    /// <returns>0 wenn gespeichert wurde, ansonsten -1</returns>
    public static int SaveBitmapImageAsPngImage(BitmapImage image, string filePath)
    {
        try
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));

            using (var fileStream = new FileStream(filePath, FileMode.Create))
            {
                encoder.Save(fileStream);
                // Flush(true) also pushes the operating system's buffers to disk before the file
                // is closed.
                fileStream.Flush(true);
            }

            return 0;
        }
        catch (Exception)
        {
            // Any failure, including a directory that does not exist, gives -1.
            return -1;
        }
    }
}
