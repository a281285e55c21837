/*
 * Keeps the selected row of a DataGrid visible: each selection change to a non-null item scrolls
 * that item into view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Telvibex.Common.Wpf.Behaviors
{
    /// <summary>
    /// DataGrid scroll int the selected item
    /// </summary>
    public class DataGridScrollIntoViewBehavior : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject != null)
            {
                // Subscribed after base.OnAttached and removed again in OnDetaching.
                base.AssociatedObject.SelectionChanged += this.AssociatedObject_SelectionChanged;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (AssociatedObject != null)
            {
                base.AssociatedObject.SelectionChanged -= this.AssociatedObject_SelectionChanged;
            }
        }

        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (sender is DataGrid datagrid)
                {
                    if (datagrid.SelectedItem != null)
                    {
                        // Invoke runs the delegate at once when called on the grid's UI thread.
                        // UpdateLayout first brings row layout up to date so that ScrollIntoView
                        // works from current positions. SelectedItem is checked again after that
                        // layout pass.
                        datagrid.Dispatcher.Invoke(() =>
                        {
                            datagrid.UpdateLayout();
                            if (datagrid.SelectedItem != null)
                            {
                                datagrid.ScrollIntoView(datagrid.SelectedItem);
                            }
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
