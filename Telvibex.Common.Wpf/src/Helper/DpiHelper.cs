/*
 * Returns the main window's DPI, derived from its device transform. Example: at 150% scaling M11
 * is 1.5, so 96 × 1.5 = 144. Without a main window or presentation source it returns 96, 96.
 */
using System.Windows;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Helper;

public class DpiHelper
{
    public static (double dpiX, double dpiY) GetDpi()
    {
        var mainWindow = Application.Current.MainWindow;
        var source = mainWindow is not null ? PresentationSource.FromVisual(mainWindow) : null;
        if (source is not null) {
            var dpiX = 96d * source.CompositionTarget.TransformToDevice.M11;
            var dpiY = 96d * source.CompositionTarget.TransformToDevice.M22;
            return (dpiX, dpiY);
        } else {
            return (96, 96); // Standardwerte
        }
    }
}
