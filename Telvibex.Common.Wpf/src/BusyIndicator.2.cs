/*
 * Shows a single shared "please wait" overlay: a borderless, partly transparent window centred on
 * the active window, which is disabled while the overlay is visible. Start and StartWithDelegate
 * check and set isStarted under syncLock, so only one indicator runs at a time. Each one goes
 * through CreateAndShow, which calls the private constructor to build or reuse the window and set
 * its owner, then sets the text and shows it. Close, CloseEarly and the owner's Closing handler
 * clear isStarted again. UI work goes through ExecuteOnDispatcher, and exceptions are logged with
 * EventLog.PublishIt and not rethrown.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telvibex.Common.Wpf.Helper;
using Telvibex.EventLogging;

namespace Telvibex.Common.Wpf;

public class BusyIndicator
{
    #region Properties ====================================================

    /// <summary>
    /// Picks the default message when none is passed: null, empty or anything starting with "de"
    /// gives the German text, and any other value such as "en-US" gives "... please wait ...".
    /// </summary>
    public static string Language { get; set; }

    #endregion Properties ====================================================

    #region Fields ====================================================

    /// <summary>
    /// True from a Start until Close, CloseEarly or the owner's Closing handler clears it. While it
    /// is true, Start returns null and StartWithDelegate does nothing.
    /// </summary>
    private static bool isStarted = false;
    /// <summary>
    /// Guards isStarted and the window fields, because Start, Close and the Closing handler can run
    /// on different threads.
    /// </summary>
    private static readonly object syncLock = new object();

    #endregion Fields ====================================================

    #region Static Fields ====================================================

    /// <summary>
    /// Tracks whether OwnerOnClosing is attached to the current owner. It is reset whenever the
    /// owner changes or the window is discarded, so the next owner gets the handler.
    /// </summary>
    private static bool isClosingEventRegistered = false;
    /// <summary>
    /// The one overlay window shared by every instance. Instances hold no state of their own, so
    /// any instance's Close or UpdateMessageText acts on this window.
    /// </summary>
    private static Window _window;

    #endregion Static Fields ====================================================

    #region Constructors ====================================================

    /// <summary>
    /// Private, so instances only come from CreateAndShow. It either builds a new overlay window or
    /// refreshes the owner and position of the existing one.
    /// </summary>
    private BusyIndicator()
    {
        try
        {
            if (_window != null)
            {
                // A window with no presentation source has no native window behind it, for example
                // after it was closed. It is then discarded and rebuilt below, and the handler
                // flag is cleared so the new owner gets the Closing handler.
                var src = PresentationSource.FromVisual(_window);
                if (src == null)
                {
                    _window = null;
                    isClosingEventRegistered = false;
                }
            }

            if (_window == null)
            {
                // If the accent brush resource exists, it becomes the background and the text is
                // white. Without it the background is white and the text black, so the text stays
                // readable either way.
                var resrc = Application.Current.TryFindResource("App.Brush.Accent");
                var foreColor = resrc == null ? Brushes.Black : Brushes.White;

                // The width is fixed at 400, and SizeToContent.Height with a NaN Height lets the
                // height grow with wrapped text from a minimum of 64. WPF requires
                // WindowStyle.None when AllowsTransparency is true.
                _window = new()
                {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    ShowInTaskbar = false,
                    Width = 400,
                    MinHeight = 64,
                    Height = double.NaN,
                    SizeToContent = SizeToContent.Height,
                    WindowStyle = WindowStyle.None,
                    Background = Brushes.Transparent,
                    Foreground = foreColor,
                    AllowsTransparency = true
                };

                // SetWindowOwner falls back to Application.Current.MainWindow when no active
                // window is found. A new window is placed by CenterOwner, so RepositionMe is only
                // needed on the reuse path.
                var owner = WindowsHelper.GetCurrentFirstActiveWindow();
                SetWindowOwner(owner);

                var grid = new Grid();
                grid.Background = (Brush)resrc ?? Brushes.White;
                grid.Opacity = 0.9;

                var border = new Border
                {
                    BorderBrush = foreColor,
                    BorderThickness = new Thickness(0.8),
                    Margin = new Thickness(2)
                };

                // Placeholder only: CreateAndShow replaces it at once through UpdateMessageText.
                var textBlock = CreateTextBlock("... bitte warten ...");

                border.Child = textBlock;
                grid.Children.Add(border);

                _window.Content = grid;
                _window.InvalidateVisual();
            }
            else
            {
                var owner = WindowsHelper.GetCurrentFirstActiveWindow();
                // The owner is reassigned when there was none and an active window exists, or when
                // the active window differs from the current owner; a null active window then
                // falls back to the main window.
                if (_window.Owner == null && owner != null || (_window.Owner != null && _window.Owner != owner))
                {
                    SetWindowOwner(owner);
                }
                // The reused window keeps its old position, so it is centred again over the owner,
                // which may have moved or changed.
                RepositionMe(_window.Owner);
            }
        }
        catch (Exception ex)
        {
            // The instance is still returned after a logged failure, with the window in whatever
            // state was reached.
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, GetType().Namespace, ETypeOfLog.Error);
        }
    }

    #endregion Constructors ====================================================

    #region Public Methods ====================================================

    /// <summary>
    /// Static, so it can end the indicator even when no instance was kept, for example when Start
    /// returned null. It hides the window instead of closing it, so the next Start reuses it.
    /// </summary>
    public static void CloseEarly()
    {
        try
        {
            lock (syncLock)
            {
                // When there is no owner, only isStarted is cleared.
                if (_window?.Owner is not { } owner) { isStarted = false; return; }
                // Runs synchronously on the UI thread. The owner is re-enabled before Focus,
                // because a disabled element does not take focus.
                ExecuteOnDispatcher(() =>
                {
                    if (_window?.Owner != null)
                    {
                        _window.Owner.IsEnabled = true;
                        _window.Owner.Focus();
                    }

                    _window?.Hide();
                });
                isStarted = false;
            }
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, typeof(BusyIndicator).Namespace, ETypeOfLog.Error);
        }
    }

    /// <summary>
    /// Returns null both when an indicator is already running and when it fails, so a null result
    /// does not mean nothing is shown. The returned instance must be closed with Close, or with
    /// CloseEarly.
    /// </summary>
    public static BusyIndicator Start(string message = null)
    {
        try
        {
            lock (syncLock)
            {
                if (isStarted)
                    return null;

                if (string.IsNullOrWhiteSpace(message))
                {
                    message = string.IsNullOrEmpty(Language) || Language.StartsWith("de")
                                                    ? "... bitte warten ..."
                                                    : "... please wait ...";
                }

                // isStarted is set only after the window is shown, and the lock is still held, so
                // a second caller cannot slip in between.
                var instance = CreateAndShow(message);

                isStarted = true;

                return instance;
            }
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, typeof(BusyIndicator).Namespace, ETypeOfLog.Error);

            return null;
        }
    }

    /// <summary>
    /// Shows the overlay, waits 150 ms, then runs onAction and Close on the caller's
    /// synchronization context. The method returns immediately without waiting for onAction.
    /// FromCurrentSynchronizationContext throws when the caller has no synchronization context, for
    /// example a plain thread-pool thread; that exception is logged here.
    /// </summary>
    public static void StartWithDelegate(string message, Action onAction, string context = null)
    {
        try
        {
            BusyIndicator instance = null;

            // The lock covers only the check and the show, so it is not held during the delay or
            // while onAction runs.
            lock (syncLock)
            {
                if (isStarted)
                    return;

                if (string.IsNullOrWhiteSpace(message))
                {
                    message = string.IsNullOrEmpty(Language) || Language.StartsWith("de")
                                                    ? "... bitte warten ..."
                                                    : "... please wait ...";
                }

                instance = CreateAndShow(message);
                isStarted = true;
            }

            // The delay gives the dispatcher time to render the overlay before onAction runs on
            // the UI thread and blocks it.
            _ = Task.Run(async () => await Task.Delay(150))
                      .ContinueWith(t =>
                      {
                          try
                          {
                              onAction?.Invoke();
                          }
                          finally
                          {
                              instance?.Close();
                          }
                      }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, typeof(BusyIndicator).Namespace, ETypeOfLog.Error);
        }
    }

    /// <summary>
    /// Marshals to the UI thread first, then takes the lock. CloseIt's own ExecuteOnDispatcher call
    /// then runs inline, because it is already on the right thread.
    /// </summary>
    public void Close()
    {
        try
        {
            ExecuteOnDispatcher(() =>
            {
                lock (syncLock)
                {
                    CloseIt();
                }
            });
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, GetType().Namespace, ETypeOfLog.Error);
        }
    }

    /// <summary>
    /// The text is replaced by swapping in a new TextBlock inside the Border, the first child of
    /// the Grid. The height then follows the new text through SizeToContent. If the window content
    /// does not have that Grid and Border shape, nothing changes.
    /// </summary>
    public void UpdateMessageText(string message)
    {
        try
        {
            ExecuteOnDispatcher(() =>
            {
                if (_window?.Content is not Grid grid || grid.Children[0] is not Border border) return;

                var textBlock = CreateTextBlock(message);
                border.Child = textBlock;
                _window.InvalidateVisual();       
             });
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, GetType().Namespace, ETypeOfLog.Error);
        }
    }

    #endregion Public Methods ====================================================

    #region Private Methods ====================================================

    /// <summary>
    /// Hides rather than closes, so the window can be reused. It re-enables the owner before Focus
    /// so that focus can return to it.
    /// </summary>
    private void CloseIt()
    {
        ExecuteOnDispatcher(() =>
        {
            if (_window?.Owner == null)
            {
                isStarted = false; return;
            }
            _window.Owner.IsEnabled = true;
            _window.Owner.Focus();
            _window.Hide();
            isStarted = false;
        });
    }

    /// <summary>
    /// The order matters: the constructor must set the window and owner before UpdateMessageText
    /// can find the Border, and before Show, which does nothing without an owner. Returns null when
    /// a step throws.
    /// </summary>
    private static BusyIndicator CreateAndShow(string message)
    {
        try
        {
            var bi = new BusyIndicator();
            bi.UpdateMessageText(message);
            bi.Show();
            // bissl Dispatcher-Magic – hilft beim UI-Update
            var helper = new DispatcherHelper();
            helper.DoEvents();

            return bi;
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, typeof(BusyIndicator).Namespace, ETypeOfLog.Error);

            return null;
        }
    }

    /// <summary>
    /// Führt die übergebene Action auf dem passenden Dispatcher aus.
    /// Falls _window noch nicht erstellt wurde, nutzt es den Application.Current.Dispatcher.
    /// Ist bereits der richtige Thread aktiv, wird die Action direkt ausgeführt.
    /// </summary>
    private static void ExecuteOnDispatcher(Action action)
    {
        // Dispatcher aus dem Fenster oder – falls noch nicht vorhanden –
        // aus der Application beziehen.
        var dispatcher = _window?.Dispatcher
                   ?? Application.Current?.Dispatcher;

        // Kein Dispatcher? Dann versuchen wir die Action direkt zu invoken.
        if (dispatcher == null)
        {
            action();
            return;
        }

        // Prüfen, ob wir bereits auf dem gewünschten Thread sind.
        if (dispatcher.CheckAccess())
        {
            action();
        }
        else
        {
            // Invoke is synchronous: the caller blocks until the action has run on the UI thread,
            // and an exception from the action is rethrown here.
            dispatcher.Invoke(action, System.Windows.Threading.DispatcherPriority.Normal);
        }
    }

    /// <summary>
    /// Centred and wrapping, so a long message wraps within the 400-wide window and adds lines
    /// instead of being cut off.
    /// </summary>
    private TextBlock CreateTextBlock(string message)
    {
        try
        {
            return new TextBlock
            {
                TextAlignment = TextAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                Text = message
            };
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, GetType().Namespace, ETypeOfLog.Error);

            return null;
        }
    }

    /// <summary>
    /// Example: owner Left 100, Width 1000 and overlay Width 400 give left = 100 + (1000 − 400) / 2
    /// = 400. Owner Top 50, Height 600 and ActualHeight 64 give top = 50 + 268 = 318.
    /// </summary>
    private void RepositionMe(Window owner)
    {
        try
        {
            if (owner == null || _window == null) return;
            var windowWidth = _window.Width;
            var windowHeight = _window.ActualHeight;
            // Uses ActualHeight for the overlay, because its Height is NaN (it sizes to content).
            var left = owner.Left + (owner.Width - windowWidth) / 2;
            var top = owner.Top + (owner.Height - windowHeight) / 2;
            _window.Left = left;
            _window.Top = top;
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, GetType().Namespace, ETypeOfLog.Error);
        }
    }

    private void SetWindowOwner(Window owner)
    {
        // Static, so it touches only static fields, and every call creates an equal delegate that
        // -= can remove. When the owner closes, the overlay is closed and all state is reset, so
        // the next Start builds a fresh window.
        static void OwnerOnClosing(object sender, CancelEventArgs e)
        {
            // SCHUTZ: Immer den lock nutzen, bevor Sie auf statische Felder schreiben
            lock (syncLock)
            {
                _window?.Close();
                _window = null;
                isStarted = false;
                isClosingEventRegistered = false;
            }
        }

        try
        {
            // The overlay itself can be the active window, and a window cannot own itself, so the
            // owner is left unchanged in that case.
            if (owner is not null && owner == _window) return;
            var previousOwner = _window.Owner;
            _window.Owner = owner ?? Application.Current.MainWindow;
            // The handler is detached from the previous owner so that its later closing no longer
            // tears down the overlay. The flag is cleared so that the new owner gets the handler
            // below.
            if (previousOwner != null && previousOwner != _window.Owner)
            {
                previousOwner.Closing -= OwnerOnClosing;
                isClosingEventRegistered = false;
            }

            // With no owner, no Closing handler is attached, and Show will not display the window.
            if (_window.Owner == null) return;


            if (!isClosingEventRegistered)
            {                
                if (_window.Owner != null)
                {
                    // Removing the handler before adding it keeps it from being attached twice on
                    // the same owner. The local function is static, so its delegates compare
                    // equal.
                    _window.Owner.Closing -= OwnerOnClosing;
                    _window.Owner.Closing += OwnerOnClosing;
                }

                isClosingEventRegistered = true;
            }
        }
        catch (Exception ex)
        {
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, GetType().Namespace, ETypeOfLog.Error);
        }
    }

    /// <summary>
    /// Show plus a disabled owner is used instead of ShowDialog, so the call returns at once and
    /// the caller's work keeps running while input to the owner is blocked.
    /// </summary>
    private void Show()
    {
        try
        {
            ExecuteOnDispatcher(() =>
            {
                if (_window?.Owner == null) return;
                _window.Owner.IsEnabled = false;
                _window.Show();
            });
        }
        catch (Exception ex)
        {
            // If showing fails, the owner is re-enabled so that it is not left disabled with no
            // overlay to close.
            ExecuteOnDispatcher(() =>
            {
                if (_window?.Owner != null)
                {
                    _window.Owner.IsEnabled = true;
                }
            });
            EventLog.PublishIt(MethodBase.GetCurrentMethod()?.Name ?? "", ex.Message, GetType().Namespace, ETypeOfLog.Error);
        }
    }

    #endregion Private Methods ====================================================
}
