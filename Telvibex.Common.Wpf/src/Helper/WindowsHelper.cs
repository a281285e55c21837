using System;
using System.Linq;
using System.Windows;

namespace Telvibex.Common.Wpf.Helper;

/// <summary>
/// Token für reine statische Klassen
/// </summary>
public abstract class WindowsHelper
{
    /// <summary>
    /// Index of the window style for GetWindowLong and SetWindowLong.
    /// </summary>
    public const int GWL_STYLE = -16;
    public const int WS_SYSMENU = 0x80000; //System menu, deaktiviert close button

    /// <summary>
    /// 32-bit style calls; the style flags used here fit in an int.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
    public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    /// <summary>
    /// Schließt alle dependency windows, auf das das als parameter angegebene fenster zugreift.
    /// </summary>
    /// <param name="ui"></param>
    public static void CloseOwnedWindows(Window? ui)
    {
        if (ui?.OwnedWindows == null)
            return;

        foreach (Window childWindow in ui.OwnedWindows) {
            childWindow.Close();
        }
    }
    public static Window? GetAppMainWindow()
    {
        // Throws when there is no Application object.
        if (Application.Current.MainWindow is not null)
            return Application.Current.MainWindow;
        return null;
    }

    /// <summary>
    /// // gibt das erste aktive fenster zurück
    /// !!! achtung !!! bei mehreren aktiven fenstern wird nur das erste zurückgegeben
    /// </summary>
    /// <returns></returns>
    public static Window? GetCurrentFirstActiveWindow()
    {
        try {
            // Any exception, including a missing Application, gives null.
            return Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);
        }
        catch (Exception) {
            return null;
        }
    }

    /// <summary>
    /// // gibt das einzige aktive fenster zurück
    /// !!! achtung !!! bei mehreren aktiven fenstern wird null zurückgegeben
    /// </summary>
    /// <returns></returns>
    public static Window? GetCurrentSingleActiveWindow()
    {
        try {
            // SingleOrDefault throws when more than one window is active. The catch turns that
            // into null.
            return Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
        }
        catch (Exception) {
            return null;
        }
    }

    /// <summary>
    /// Gibt null zurück wenn kein fenster vom Typ T vorhanden ist
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool? IsOwnedWindowVisible<TWindow>() where TWindow : Window
    {
        try {
            // Matches any open window of that type, owned or not. Null means none exists, or more
            // than one, since SingleOrDefault throws and is caught.
            return Application.Current.Windows.OfType<TWindow>().SingleOrDefault()?.IsVisible;
        }
        catch (Exception) {
            return null;
        }
    }
}
