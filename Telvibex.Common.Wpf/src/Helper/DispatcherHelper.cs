/*
 * Lets a UI thread process its pending dispatcher work synchronously. A nested dispatcher frame
 * runs until a Background-priority callback, queued before the frame is pushed, clears the frame's
 * Continue flag. Work at higher priority, such as input and rendering, therefore runs first. The
 * instance class also aborts its callback if the callback has not run, then raises OnFinished. The
 * static class has neither step.
 */
using System;
using System.Windows.Threading;

namespace Telvibex.Common.Wpf.Helper
{
    public class DispatcherHelper
    {
        public Action? OnFinished;

        public void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher curDispatch = Dispatcher.CurrentDispatcher;
            var op =
            curDispatch.BeginInvoke(DispatcherPriority.Background,
                                           exitFrameCallback, frame);
            // Blocks here until ExitFrame runs, or until the frame ends for another reason such as
            // dispatcher shutdown, in which case the queued operation may still be pending.
            Dispatcher.PushFrame(frame);  //Run a nested loop and block until it exits
            if (op.Status != DispatcherOperationStatus.Completed) {
                op.Abort();
            }
            OnFinished?.Invoke();
        }

        private DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback(ExitFrame);

        private static object ExitFrame(object state)
        {
            DispatcherFrame? frame = state as DispatcherFrame;
            if (frame != null) {
                frame.Continue = false; // Exit the nested loop
            }
            return null;
        }
    }
    /// <summary>
    /// Same loop as DispatcherHelper.DoEvents, without an operation handle, abort or completion
    /// callback.
    /// </summary>
    public static class DoEventsHelper
    {
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher curDispatch = Dispatcher.CurrentDispatcher;
            curDispatch.BeginInvoke(DispatcherPriority.Background,
                                           new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);  //Run a nested loop and block until it exits
        }
        public static object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false; // Exit the nested loop
            return null;
        }
    }
}
