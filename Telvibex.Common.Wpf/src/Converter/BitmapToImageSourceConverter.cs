/*
 * Turns a System.Drawing Bitmap into a WPF ImageSource for bindings by way of a GDI bitmap handle.
 * Convert asks the Bitmap for a handle, builds a BitmapSource from it and then releases the handle
 * through the gdi32 DeleteObject import. Non-Bitmap input and any exception give null, and
 * ConvertBack also gives null.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telvibex.Common.Wpf.Converter
{
    [ValueConversion(typeof(Bitmap), typeof(ImageSource))]
    public class BitmapToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Bitmap bitmap))
            {
                return null!;
            }
            IntPtr hBitmap = default;
            try
            {
                hBitmap = bitmap.GetHbitmap();
                var returnValue = Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
                // GetHbitmap leaves the handle for the caller to free, so it is deleted here once
                // the BitmapSource exists; without this, each conversion would leave a GDI object
                // behind.
                DeleteObject(hBitmap);
                return returnValue;
            }
            catch (Exception)
            {
                DeleteObject(hBitmap);
                return null;

            }
        }

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null!;
        }
    }
}
