/*
 * Static helpers for a WPF DataGrid. One group reads cell values, either from the displayed
 * TextBlock of the current cell, for the clipboard, or by reflecting the column's binding path on
 * the row object. Another auto-sizes a column when its header edge is double-clicked. The rest
 * return generated row and cell containers by index.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Helper
{
    /// <summary>
    /// Collection of helper methods for DataGrid
    /// </summary>
    public abstract class DataGridHelper
    {
        public delegate Point GetPosition(IInputElement element);
        /// <summary>
        /// Copies only when a current cell exists and its displayed element is a TextBlock. Any
        /// exception, such as the clipboard being held by another process, is swallowed and leaves
        /// the clipboard unchanged.
        /// </summary>
        public static void CopyCurrentCellContentToClipboard(DataGrid? dataGrid)
        {
            try {
                if (dataGrid is not null) {
                    if (dataGrid.CurrentCell.Item is not null) {
                        var cell = GetSelectedCellContent(dataGrid);
                        if (cell is not null)
                            Clipboard.SetText(cell.ToString());
                    };
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Reads the value from the row object rather than from the visual cell, so only a plain
        /// property name in the binding path resolves. Example: path "Name" returns
        /// rowData.Name.ToString(). A dotted path such as "Address.City" finds no property and
        /// returns null, as does a template column or a column without a Binding.
        /// </summary>
        public static string? ExtractCellText(DataGridCellInfo cellInfo)
        {
            if (!cellInfo.IsValid)
                return null;

            // Normalerweise handelt es sich um eine DataGridBoundColumn
            if (cellInfo.Column is not DataGridBoundColumn column)
                return null;

            // Das unmittelbar zu Grunde liegende Objekt/row
            var rowData = cellInfo.Item;

            // Binding besorgen – kann null sein
            if (column.Binding is not Binding binding)
                return null;

            // Bindingpath
            string? bindingPath = binding.Path?.Path;
            if (bindingPath is null)
                return null;

            PropertyInfo? propInfo = rowData.GetType().GetProperty(bindingPath);

            // Falss man mal wirklich einen indexer antrifft (not tested)
            // das ist aber nicht getestet!!!!!!!!!!!
            if (propInfo is null) {
                // Check für indexierten Pfad ([index])
                if (bindingPath.StartsWith("[") && bindingPath.EndsWith("]")) {
                    // Extrahiere den Schlüssel/Indexer (entfernt [ und ])
                    var key = bindingPath.Trim(['[', ']']);

                    // Suche nach einem indexierbaren Property (walte es bei indexern ein "Item" )
                    PropertyInfo? itemProperty = rowData.GetType().GetProperty("Item");

                    if (itemProperty is null) {
                        return null;
                    }

                    // The key is passed as a string, so this lookup goes through the row type's
                    // public "Item" indexer.
                    var value = itemProperty.GetValue(rowData, [key]);
                    return value?.ToString();
                }

                return null;
            }

            return propInfo.GetValue(rowData)?.ToString();
        }

        /// <summary>
        /// Walks up from the clicked element to the enclosing column header. It only acts when the
        /// click is near the header's right edge. Example: ActualWidth 120 and X = 117 differ by 3,
        /// under 5, so the column switches to Auto width and the event is marked handled. X = 110
        /// leaves the event untouched.
        /// </summary>
        public static void Handler_DoppelklickAufSpaltenTrenner(MouseButtonEventArgs e)
        {
            DependencyObject? source = (DependencyObject)e.OriginalSource;
            while ((source is not null) && !(source is DataGridColumnHeader))
                source = VisualTreeHelper.GetParent(source);

            if (source is DataGridColumnHeader columnHeader) {
                Point pos = e.GetPosition(columnHeader);
                double tolerance = 5.0;
                if (columnHeader.Column is not null && Math.Abs(pos.X - columnHeader.ActualWidth) < tolerance) {
                    DataGridColumn column = columnHeader.Column;
                    column.Width = new DataGridLength(1.0, DataGridLengthUnitType.Auto);
                    column.Width = column.Width;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Returns null when the row has no generated container, for example when it is virtualized
        /// off screen, or when the row's template has no cells presenter yet. columnIndex counts
        /// positions within the row's cells presenter.
        /// </summary>
        public static DataGridCell? GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            DataGridRow? row = (DataGridRow?)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);

            if (row is not null) {
                DataGridCellsPresenter? presenter = VisualHelper.FindVisualChild<DataGridCellsPresenter>(row);

                if (presenter is not null) {
                    return (DataGridCell?)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null until the generator reports ContainersGenerated. An index without a
        /// generated container also yields null, because the as-cast of a null container is null.
        /// </summary>
        public static DataGridRow? GetRowItem(DataGrid dataGrid, int index)
        {
            if (dataGrid.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated) {
                return null;
            }

            return dataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;


        }
        #region[Private Methods]
        /// <summary>
        /// Only display elements that are TextBlocks produce text. An editing TextBox, a template
        /// column or a missing column returns null.
        /// </summary>
        private static object? GetSelectedCellContent(DataGrid dataGrid)
        {
            var contentPresenter = dataGrid.CurrentCell.Column?.GetCellContent(dataGrid.CurrentCell.Item);

            if (contentPresenter is TextBlock) {
                var block = (TextBlock)contentPresenter;
                return block.Text;
            }

            return null;
        }
        #endregion
    }
}
