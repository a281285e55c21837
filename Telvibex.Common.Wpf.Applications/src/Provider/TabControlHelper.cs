/*
 * Switches the selection, visibility and focus of tab items in a MaterialTabControl, and sums the
 * widths of its tab headers. The public async methods start work on a thread-pool task. The
 * private workers then detect that they are off the UI thread and run themselves again
 * synchronously through the application dispatcher. There they change selection and poll until the
 * control reaches the expected state. Every path swallows its exceptions.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telvibex.Common.Wpf.Helper;
using Xceed.Wpf.Toolkit;

namespace Telvibex.Common.Wpf.Applications.Provider
{
    public class TabControlHelper
    {
        public static Task HideTheProjectEditTabItemAsync(MaterialTabControl tabControl,
            MaterialTabItem projectManagementTabItem,
            MaterialTabItem projectEditTabItem)
        {
            // Because the worker is async void, the task completes once the dispatched call has
            // run up to its first wait.
            var task = Task.Run(() => { HideTheProjectEditTabItem(tabControl, projectManagementTabItem, projectEditTabItem); });
            // Blocks the calling thread for one second before returning the task that has already
            // started.
            Task.Delay(1000).Wait();
            return task;
        }

        public static double GetTotalHeaderWidth(MaterialTabControl tabControl, double fallbackValue)
        {
            try
            {
                var totalWidth = 0d;
                // Only MaterialTabItem entries count. For each one, the width of the first
                // ContentPresenter in its visual tree is added, so headers of 80 and 120 give 200.
                // An item without a presenter adds nothing.
                var items = tabControl.Items.OfType<MaterialTabItem>();
                foreach (var tabItem in items)
                {
                    var forceNewScreenLayoutContentPresenter = tabItem.FindVisualChild<ContentPresenter>();
                    if (forceNewScreenLayoutContentPresenter != null)
                    {
                        totalWidth += forceNewScreenLayoutContentPresenter.ActualWidth;
                    }
                }
                return totalWidth;
            }
            catch (System.Exception)
            {
                return fallbackValue;
            }
        }

        public static async void ShowAndActivateTabItemAsync(MaterialTabItem itemToActivate, MaterialTabItem itemToDeactivate)
        {
            try
            {
                await Task.Run(() =>
                {
                    // The tab control comes from the item's Parent, so the item must sit directly
                    // in a MaterialTabControl.
                    var tabControl = itemToActivate.Parent as MaterialTabControl;
                    ShowAndActivateTabItem(tabControl, itemToActivate, itemToDeactivate);
                });
            }
            catch (System.Exception)
            {
            }
        }


        private static async void HideTheProjectEditTabItem(MaterialTabControl tabControl, MaterialTabItem projectManagementTabItem,
            MaterialTabItem projectEditTabItem)
        {
            try
            {
                var dispatcher = Application.Current?.Dispatcher;
                // Off the UI thread, the method runs itself again on the dispatcher and returns.
                // With no application, it works on the current thread.
                if (dispatcher != null && !dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                        HideTheProjectEditTabItem(tabControl, projectManagementTabItem, projectEditTabItem)));
                    return;
                }

                // Selection moves to the management tab first, so the edit tab does not stay
                // selected after it is hidden.
                if (projectEditTabItem.IsSelected)
                {
                    projectManagementTabItem.IsSelected = true;
                    projectManagementTabItem.Focus();
                }

                projectEditTabItem.Visibility = Visibility.Hidden;
                tabControl.SelectedIndex = 0;

                // Polls every 100 ms until index 0 is selected and the management tab has focus.
                // The awaits let the dispatcher process the pending changes.
                while (tabControl.SelectedIndex != 0 || !projectManagementTabItem.IsFocused)
                {
                    await Task.Delay(100);
                }
            }
            catch (System.Exception)
            {
            }
        }

        private static async void ShowAndActivateTabItem(MaterialTabControl tabControl, MaterialTabItem itemToActivate, MaterialTabItem itemToDeactivate)
        {
            try
            {
                var dispatcher = Application.Current?.Dispatcher;
                if (dispatcher != null && !dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                        ShowAndActivateTabItem(tabControl, itemToActivate, itemToDeactivate)));
                    return;
                }

                if (!itemToActivate.IsSelected)
                {
                    itemToActivate.IsSelected = true;
                    itemToActivate.Visibility = Visibility.Visible;
                    itemToActivate.Focus();

                    itemToDeactivate.IsSelected = false;

                    // Index 1 is taken as the position of the activated item, and the poll below
                    // waits for that index and that item's focus.
                    tabControl.SelectedIndex = 1;
                }

                tabControl.InvalidateVisual();
                while (tabControl.SelectedIndex != 1 || !itemToActivate.IsFocused)
                {
                    await Task.Delay(100);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
