/*
 * Shows a single borderless, semi-transparent "please wait" window over the active window and
 * disables that owner until the indicator is closed. All state is static: one Window is built on
 * first use and afterwards only hidden and shown again, while the boxed isStarted flag marks an
 * open indicator so further Start calls return null. Start and StartWithDelegate go through
 * CreateAndShow, which runs the private constructor to build the window or re-own and reposition
 * it, then sets the text and shows it. Close and CloseEarly re-enable the owner and hide the
 * window. Every method logs exceptions through EventLog and does not rethrow them.
 */
using System;
namespace Telvibex.Common.Wpf;

using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Telvibex.Common.Wpf.Helper;
using Telvibex.EventLogging;

public class BusyIndicator
{
    #region Privat Felder

    /// <summary>
    /// Shared by all instances. It is set to null when its owner closes, which makes the next
    /// constructor call build a new window.
    /// </summary>
    private static Window _window;

    #endregion


    #region Konstruktoren und Destruktoren

    private BusyIndicator()
    {
        try
        {
            if (_window == null)
            {
                // The text colour depends on whether the app defines App.Brush.Accent: white text
                // on the accent brush, or black text on a white background when the resource is
                // missing.
                var stdBrush = Application.Current.TryFindResource("App.Brush.Accent");
                var textBrush = stdBrush == null ? Brushes.Black : Brushes.White;

                _window = new Window();
                _window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                _window.ShowInTaskbar = false;
                _window.Width = 400;
                _window.MinHeight = 64;
                // A NaN height lets SizeToContent fit the window to the wrapped message text.
                _window.Height = Double.NaN;
                _window.SizeToContent = SizeToContent.Height;
                _window.WindowStyle = WindowStyle.None;
                _window.Background = Brushes.Transparent;
                _window.Foreground = textBrush;
                _window.AllowsTransparency = true;
                // This has to happen before Show, because Show does nothing while the window has
                // no owner.
                SetWindowOwner(WindowsHelper.GetCurrentFirstActiveWindow());

                Grid grdBase = new Grid();
                grdBase.Background = (Brush)stdBrush ?? Brushes.White;
                grdBase.Opacity = .9d;


                Border border = new Border();
                border.BorderBrush = textBrush;
                border.BorderThickness = new Thickness(.8d);
                border.Margin = new Thickness(2);

                // This initial German text is replaced by UpdateMessageText in CreateAndShow.
                TextBlock txb = CreateTextBlock("... bitte warten ...");
                border.Child = txb;
                grdBase.Children.Add(border);

                _window.Content = grdBase;
                _window.InvalidateVisual();
            }
            else
            {
                // When the window is reused, the owner changes only if the currently active window
                // differs from the stored owner.
                var newOwner = WindowsHelper.GetCurrentFirstActiveWindow();

                if (
                    (_window.Owner == null && newOwner != null)
                    || (_window.Owner != null && _window.Owner != newOwner)
                   )
                {
                    SetWindowOwner(newOwner);
                }

                RepositionMe(_window.Owner);
            }
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, this.GetType().Namespace);
        }
    }

    #endregion

    /// <summary>
    /// Chooses the default message when none is given: empty, null or a value starting with "de"
    /// gives the German text, and anything else gives the English one.
    /// </summary>
    public static string Language { get; set; }


    /// <summary>
    /// A static close for callers that hold no instance, for example after Start returned null. It
    /// does nothing when the window has no owner and leaves isStarted as it is in that case.
    /// </summary>
    public static void CloseEarly()
    {
        try
        {
            lock (syncRoot)
            {
                if (_window?.Owner == null)
                {
                    return;
                }

                _window.Owner.IsEnabled = true;
                _window.Owner.Focus();
                _window.Hide();

                isStarted = false;
            }
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, typeof(BusyIndicator).Namespace);
        }
    }


    /// <summary>
    /// A boxed bool that serves as the started flag in Start, StartWithDelegate, Close and
    /// CloseEarly.
    /// </summary>
    private static object isStarted = false;

    /// <summary>
    /// The lock object guarding isStarted in Start, StartWithDelegate, Close and CloseEarly.
    /// </summary>
    private static readonly object syncRoot = new object();

    /// <summary>
    /// Returns null when an indicator is already open or when creation fails, so callers must check
    /// the result before calling Close or UpdateMessageText.
    /// </summary>
    public static BusyIndicator Start(string message = null)
    {
        try
        {
            lock (syncRoot)
            {
                if ((bool)isStarted)
                {
                    return null;
                }

                if (string.IsNullOrWhiteSpace(message))
                {
                    message = (string.IsNullOrEmpty(Language) || Language.StartsWith("de"))
                        ? "... bitte warten ..."
                        : "... please wait ...";
                }

                var busyIndicatorInstance = CreateAndShow(message);
                isStarted = true;

                return busyIndicatorInstance;
            }
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, typeof(BusyIndicator).Namespace);
            return null;
        }
    }


    /// <summary>
    /// Shows the indicator, then after about 150 ms runs onAction and closes the indicator. The
    /// wait runs on a pool thread, and the continuation is scheduled on the calling thread's
    /// synchronization context. This method must therefore be called from a thread that has one,
    /// such as the UI thread.
    /// </summary>
    public static void StartWithDelegate(string message, Action onAction, string context = null)
    {
        try
        {
            BusyIndicator busyIndicatorInstance = null;

            lock (syncRoot)
            {
                if ((bool)isStarted)
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(message))
                {
                    message = (string.IsNullOrEmpty(Language) || Language.StartsWith("de"))
                        ? "... bitte warten ..."
                        : "... please wait ...";
                }

                busyIndicatorInstance = CreateAndShow(message);
                isStarted = true;
            }

            Task.Run(() => { Task.Delay(150).Wait(); }).ContinueWith((t) =>
            {
                // This runs on the context captured when the continuation was scheduled, so
                // onAction may work with UI elements.
                try
                {
                    onAction?.Invoke();
                }
                catch (Exception ex)
                {
                    EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, typeof(BusyIndicator).Namespace);
                }
                finally
                {
                    busyIndicatorInstance?.Close();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        catch (Exception ex)
        {
            
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message,typeof(BusyIndicator).Namespace);
        }
    }


    public void Close()
    {
        try
        {
            var dispatcher = _window?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(DispatcherPriority.Normal, new Action(Close));
                return;
            }

            lock (syncRoot)
            {
                CloseIt();
            }
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, this.GetType().Namespace);
        }
    }

    /// <summary>
    /// When called from another thread, this re-enters itself through the window's dispatcher, so
    /// the owner and the window are only touched on their own thread.
    /// </summary>
    private void CloseIt()
    {
        var dispatcher = _window?.Dispatcher;
        if (dispatcher != null && !dispatcher.CheckAccess())
        {
            dispatcher.Invoke(DispatcherPriority.Normal, new Action(CloseIt));
            return;
        }

        // Without an owner nothing was shown, so only the flag is reset.
        if (_window?.Owner == null)
        {
            isStarted = false;
            return;
        }

        _window.Owner.IsEnabled = true;
        _window.Owner.Focus();
        // The window is hidden rather than closed so that the constructor can reuse it next time.
        _window.Hide();
        isStarted = false;
    }

    public void UpdateMessageText(string message)
    {
        try
        {
            // Expects the layout built by the constructor: a Grid whose first child is the Border.
            // Otherwise the text is left unchanged. A null _window ends in the catch block and is
            // only logged.
            if (!(_window.Content is Grid grdBase && grdBase.Children[0] is Border border))
            {
                return;
            }

            var txb = CreateTextBlock(message);
            // A new TextBlock replaces the old one; the old TextBlock's Text is not changed.
            border.Child = txb;
            _window.InvalidateVisual();
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, this.GetType().Namespace);
        }
    }

    /// <summary>
    /// Returns null if any step throws, after the exception is logged.
    /// </summary>
    private static BusyIndicator CreateAndShow(string message)
    {
        try
        {
            BusyIndicator busyIndicatorInstance = new BusyIndicator();
            busyIndicatorInstance.UpdateMessageText(message);
            busyIndicatorInstance.Show();

            var disp = new DispatcherHelper();
            disp.DoEvents();

            return busyIndicatorInstance;
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, typeof(BusyIndicator).Namespace);
            return null;
        }
    }

    private TextBlock CreateTextBlock(string message)
    {
        try
        {
            var txb = new TextBlock()
            {
                TextAlignment = TextAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                Text = message,
            };

            return txb;
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, this.GetType().Namespace);
            return null;
        }
    }

    private void RepositionMe(Window owner)
    {
        try
        {
            if (owner == null || _window == null)
            {
                return;
            }

            // Offsets the window by half the size difference. For example, an owner at Left 100
            // with Width 1000 and the 400-wide indicator gives Left 100 + 600 / 2 = 400.
            var left = owner.Left + (owner.Width - _window.Width) / 2;
            var top = owner.Top + (owner.Height - _window.ActualHeight) / 2;

            _window.Left = left;
            _window.Top = top;
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, this.GetType().Namespace);
        }
    }

    private void SetWindowOwner(Window owner)
    {
        try
        {
            // A window cannot own itself, so when the active window is the indicator itself the
            // owner is left unchanged.
            if (owner != null && owner == _window)
            {
                return;
            }

            // Falls back to the application's main window when no active window is found.
            _window.Owner = owner ?? Application.Current.MainWindow;

            if (_window.Owner == null)
            {
                return;
            }

            // When the owner closes, the indicator window is closed and the static reference is
            // cleared, so the next indicator gets a fresh window.
            _window.Owner.Closing += (sender, args) =>
            {
                // falls der Owner geschlossen wird, dann sind nach unabgschlossene BusyWindows auch zu schließen.
                _window?.Close();
                _window = null;
            };
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, this.GetType().Namespace);
        }
    }

    private void Show()
    {
        try
        {
            if (_window?.Owner == null)
            {
                return;
            }

            // The owner is disabled instead of using ShowDialog. Show therefore returns at once
            // and the caller keeps running while input to the owner is blocked.
            _window.Owner.IsEnabled = false;
            _window.Show();
        }
        catch (Exception ex)
        {
            if (_window?.Owner != null)
            {
                // Re-enables the owner if showing failed, so it is not left disabled.
                _window.Owner.IsEnabled = true;
            }

            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, this.GetType().Namespace);
        }
    }
}
