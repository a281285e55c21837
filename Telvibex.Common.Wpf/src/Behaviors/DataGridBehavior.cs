/*
 * Adds row numbers to a DataGrid's row headers through the attached DisplayRowNumber and
 * FirstRowNumber properties. Turning DisplayRowNumber on subscribes two handlers. LoadingRow
 * numbers each row as it is loaded. ItemContainerGenerator.ItemsChanged renumbers every row
 * already in the visual tree, because their indices shift after inserts and removals. Each header
 * is the row's index plus FirstRowNumber. Turning the property off does not unsubscribe at once:
 * each handler removes itself the next time it fires and finds the property false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Behaviors
{
    public class DataGridBehavior
    {
        // Using a DependencyProperty as the backing store for DisplayRowNumber.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DisplayRowNumberProperty =
            DependencyProperty.RegisterAttached("DisplayRowNumber", typeof(bool), typeof(DataGridBehavior), new FrameworkPropertyMetadata(false, OnDisplayRowNumberChanged));

        /// <summary>
        /// Offset added to the zero-based row index. The default 0 numbers rows from 0, and 1
        /// numbers them from 1. It is read only when a handler runs, so a new value shows up after
        /// the next row load or items change.
        /// </summary>
        public static readonly DependencyProperty FirstRowNumberProperty =
    DependencyProperty.RegisterAttached("FirstRowNumber", typeof(int), typeof(DataGridBehavior), new PropertyMetadata(0));

        public static bool GetDisplayRowNumber(DependencyObject target)
        {
            return (bool)target.GetValue(DisplayRowNumberProperty);
        }

        public static int GetFirstRowNumber(UIElement element)
        {
            return (int)element.GetValue(FirstRowNumberProperty);
        }

        public static void SetDisplayRowNumber(DependencyObject target, bool value)
        {
            target.SetValue(DisplayRowNumberProperty, value);
        }

        public static void SetFirstRowNumber(UIElement element, int value)
        {
            element.SetValue(FirstRowNumberProperty, value);
        }

        /// <summary>
        /// Collects every descendant of type T depth first, and keeps searching below matches too.
        /// Only realized rows are in the visual tree, so a virtualized grid renumbers just those;
        /// the others get their numbers from LoadingRow when they appear.
        /// </summary>
        private static List<T> GetVisualChildCollection<T>(object parent) where T : Visual
        {
            List<T> lst = new List<T>();

            GetVisualChildCollection(parent as DependencyObject, lst);

            return lst;
        }

        private static void GetVisualChildCollection<T>(DependencyObject parent, List<T> visualCollection) where T : Visual
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                if (child is T)
                {
                    visualCollection.Add(child as T);
                }
                GetVisualChildCollection(child, visualCollection);
            }
        }

        private static void OnDisplayRowNumberChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                DataGrid dataGrid = target as DataGrid;

                if (dataGrid == null)
                {
                    return;
                }

                if ((bool)e.NewValue)
                {
                    // Declared as null first so the lambda can refer to itself when it
                    // unsubscribes.
                    EventHandler<DataGridRowEventArgs> loadedRowHandler = null;

                    loadedRowHandler = (object sender, DataGridRowEventArgs ea) =>
                    {
                        if (!GetDisplayRowNumber(dataGrid))
                        {
                            dataGrid.LoadingRow -= loadedRowHandler;
                            return;
                        }

                        // Example: a row at index 4 with FirstRowNumber 1 gets the header "5".
                        var index = ea.Row.GetIndex() + GetFirstRowNumber(dataGrid);

                        ea.Row.Header = (index).ToString();
                    };
                    dataGrid.LoadingRow += loadedRowHandler;

                    System.Windows.Controls.Primitives.ItemsChangedEventHandler itemsChangedHandler = null;

                    // Same self-removal pattern as the LoadingRow handler, applied to item
                    // collection changes.
                    itemsChangedHandler = delegate
                    {
                        if (!GetDisplayRowNumber(dataGrid))
                        {
                            dataGrid.ItemContainerGenerator.ItemsChanged -= itemsChangedHandler;
                            return;
                        }

                        GetVisualChildCollection<DataGridRow>(dataGrid).ForEach(d => { d.Header = (d.GetIndex() + GetFirstRowNumber(dataGrid)).ToString(); });
                    };
                    dataGrid.ItemContainerGenerator.ItemsChanged += itemsChangedHandler;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
