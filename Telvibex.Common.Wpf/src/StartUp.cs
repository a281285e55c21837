/*
 * Creates and shows a borderless, transparent 1×1 window at the top-left corner, kept off the
 * taskbar, and returns it. Any failure during creation or Show yields null instead of an
 * exception.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Telvibex.Common.Wpf
{
  public abstract class StartUp
  {
    public static Window CreateAndShowHiddenWindow()
    {
      try
      {
        var ret = new Window
        {
          AllowsTransparency = true,
          Background = Brushes.Transparent,
          WindowStyle = WindowStyle.None,
          Top = 0,
          Left = 0,
          Width = 1,
          Height = 1,
          ShowInTaskbar = false,
        };
        ret.Show();
        return ret;
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
