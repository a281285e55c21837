/*
 * Builds a flow-document table from ItemsSource. The first row of the first row group is a
 * template: each of its cells is a TableCellEx that describes one column. Each change of
 * ItemsSource rebuilds the group as one data row per item, each followed by a grey separator row.
 * A column whose template cell holds a Paragraph shows one value, read by reflection along a
 * dotted DisplayMember path. A column naming a TableResourceName gets a copy of that resource
 * table, filled from one of the item's collection properties. Errors are caught per call and
 * logged through a logging service resolved when a table is constructed.
 */
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using Shapes = System.Windows.Shapes;

namespace Telvibex.Common.Wpf.Controls
{
	public class TableEx : Table
	{
		/// <summary>
		/// This is static, so every constructor overwrites it for all instances. If resolving
		/// fails, it keeps its previous value, possibly null, and errors then go unlogged.
		/// </summary>
		private static ILoggingService loggingService = null;

		private int _countColumns;
		private TableRow _templateRow;
		/// <summary>
		/// The number of template cells read for each item. A value above the template cell count
		/// makes the index throw, which skips that item's row.
		/// </summary>
		public int CountColumns
		{
			get => _countColumns;
			set
			{
				_countColumns = value;
			}
		}

		public TableEx()
		{
            HeaderLineBrush = Brushes.Transparent;
            ShowHeaderLine = false;
            HeaderLineThickness = 0.0;
            ShowHeader = true;
            
			try
			{
				loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
			}
			catch (Exception) { }
		}

		public Brush HeaderLineBrush { get; set; }
		public double HeaderLineThickness { get; set; }
		public double ItemsFontSize { get; set; }

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		// Using a DependencyProperty as the backing store for ItemsSource.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(TableEx), new UIPropertyMetadata(null, ItemsSourceChanged));

		public bool ShowHeader { get; set; }
		public bool ShowHeaderLine { get; set; }

		private static void ItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				if (d is not TableEx table)
					return;

				// Rows built for a previous ItemsSource are replaced by those of the new one.
				table.AddTheTableRows(table.ItemsSource);
			}
			catch (Exception ex)
			{
				loggingService?.ErrorFormat(typeof(TableEx), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
			}
		}

		private void AddTheTableRows(IEnumerable itemsSource)
		{
			try
			{
				// The first row group must already hold the template row. A null source leaves the
				// table unchanged.
				if (itemsSource == null || !RowGroups.Any())
					return;

				// Captured once, so later ItemsSource changes rebuild from the same template even
				// after it was removed from the rows.
				if (_templateRow == null)
					_templateRow = RowGroups[0].Rows[0];
				// Clearing drops the previous data and separator rows, and re-adding the template
				// keeps it at index 0.
				RowGroups[0].Rows.Clear();
				RowGroups[0].Rows.Add(_templateRow);

				// Becomes the ColumnSpan of each separator, so the line spans every column.
				int countHeaders = RowGroups[0].Rows[0].Cells.Count;

				if (ShowHeaderLine)
				{
					foreach (var tableCell in RowGroups[0].Rows[0].Cells)
					{
						tableCell.BorderBrush = HeaderLineBrush;
						// Only the bottom edge gets a border, giving a line under the header.
						tableCell.BorderThickness = new Thickness(0.0, 0.0, 0.0, ShowHeaderLine ? HeaderLineThickness : 0.0);
					}
				}

				var cells = RowGroups[0]?.Rows?.Select(m => m.Cells)?.FirstOrDefault()?.ToList();
				foreach (object item in itemsSource)
				{
					// A null row, from an exception or a failed cast of a template cell to
					// TableCellEx, skips the item and its separator.
					var tableRow = CreateTableRow(item, cells);
					if (tableRow == null)
						continue;
					RowGroups[0].Rows.Add(tableRow);
					// Example: three items give the template plus six rows, seven in all. With
					// ShowHeader false, the template is then removed, leaving six.
					RowGroups[0].Rows.Add(CreateLineTableRow(countHeaders));
				}

				if (!ShowHeader)
					RowGroups[0].Rows.RemoveAt(0);
			}
			catch (Exception ex)
			{
				loggingService?.Error(typeof(TableEx), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
			}
		}

		/// <summary>
		/// One cell spans all columns and holds a grey rectangle with a 0.7 stroke, drawn as the
		/// separator line.
		/// </summary>
		private TableRow CreateLineTableRow(int countColumns)
		{
			TableRow tableRow = new TableRow();
			var tableCell = new TableCell() { ColumnSpan = countColumns };
			tableCell.Blocks.Add(new BlockUIContainer()
			{
				Child = new Shapes.Rectangle()
				{
					Stroke = Brushes.Gray,
					StrokeThickness = 0.7
				}
			});
			tableRow.Cells.Add(tableCell);

			return tableRow;
		}

		private TableRow CreateTableRow(object item, List<TableCell> tableCells)
		{
			try
			{
				var tableRow = new TableRow();
				tableRow.FontSize = ItemsFontSize;
				// Uses the public properties of the item's runtime type, not of the collection's
				// element type.
				var itemPropertyInfos = item.GetType().GetProperties().ToList();
				for (int columnNumber = 0; columnNumber < CountColumns; columnNumber++)
				{
					var tableCellEx = (TableCellEx)tableCells[columnNumber];

					TableCell tableCell = null;
					// A column whose template cell matches neither case adds no cell, so the cells
					// after it move one column left.
					if (tableCellEx.Blocks.FirstBlock is Paragraph)
					{
						tableCell = CreateTextBlockTableCell(itemPropertyInfos, string.Empty, tableCellEx, item, tableCellEx.TextAlignment, tableCellEx.FontWeight);
					}
					else if (!string.IsNullOrEmpty(tableCellEx.TableResourceName))
					{
						// A copy of the resource table fills its own rows from the item's
						// collection property and is placed inside this cell, so each item gets a
						// table of its own even from a shared resource.
						tableCell = (FindResource(tableCellEx.TableResourceName) is TableEx resourceTable ? (TableEx)XamlReader.Parse(XamlWriter.Save(resourceTable)) : null)?.CreateTableAsTableCell(itemPropertyInfos, tableCellEx.DisplayMember, tableCellEx.TextAlignment, tableCellEx.FontWeight, item);
					}

					if (tableCell != null)
						tableRow.Cells.Add(tableCell);
				}

				return tableRow;
			}
			catch (Exception ex)
			{
				loggingService?.ErrorFormat(typeof(TableEx), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
				// Returning null here makes the caller skip this item's row.
				return null;
			}
		}

		/// <summary>
		/// Runs on the per-item copy of the resource table. displayMemberName must name a property
		/// of the item that holds a collection; if no property has that name, null is returned and
		/// the column is skipped.
		/// </summary>
		private TableCell CreateTableAsTableCell(List<PropertyInfo> itemPropertyInfos, string displayMemberName, TextAlignment? textAlignment, FontWeight? fontWeight, object item)
		{
			try
			{
				var propertyInfoId = itemPropertyInfos.FindIndex(m => m.Name == displayMemberName);
				if (propertyInfoId == -1)
					return null;

				var tableItemsSource = itemPropertyInfos[propertyInfoId].GetValue(item, null);

				// Fills this table (a copy of the resource, one per item) in place.
				AddTheTableRows(tableItemsSource as IEnumerable);

				// The table itself becomes the cell's only block, so it is nested inside the outer
				// row.
				return new TableCell()
				{
					TextAlignment = textAlignment ?? TextAlignment.Justify,
					FontWeight = fontWeight ?? FontWeights.Normal,
					Blocks =
					{
						this
					}
				};
			}
			catch (Exception ex)
			{
				loggingService?.ErrorFormat(typeof(TableEx), $"{MethodBase.GetCurrentMethod()?.Name}: {ex.Message}");
				return null;
			}
		}

		/// <summary>
		/// Resolves a dotted DisplayMember one segment per recursion. firstMemberName is the prefix
		/// already consumed, and item is the value reached so far. Example with "Address.City": the
		/// first call's lookup of "Address.City" fails, so the segment "Address" is taken. The call
		/// then recurses with Address's property list, the prefix "Address." and item.Address. The
		/// second call's Substring(8) gives "City", which is found and read.
		/// </summary>
		private TableCell CreateTextBlockTableCell(List<PropertyInfo> itemPropertyInfos, string firstMemberName, TableCellEx tableCellEx, object item, TextAlignment textAlignment, FontWeight fontWeight)
		{
			// DisplayMember must be set; if it is null, the exception is caught in CreateTableRow
			// and the item's row is skipped.
			var names = tableCellEx.DisplayMember.Split('.').ToList();

			int propertyInfoId = itemPropertyInfos.FindIndex(m => m.Name == tableCellEx.DisplayMember.Substring(firstMemberName.Length));
			if (propertyInfoId < 0)
			{
				// The number of dots in the prefix equals the index of the next unread segment.
				var firstPart = names.ElementAtOrDefault(firstMemberName.Count(c => c == '.'));
				propertyInfoId = itemPropertyInfos.FindIndex(m => m.Name == firstPart);
				if (propertyInfoId == -1)
					return null;

				var propertyInfo = itemPropertyInfos[propertyInfoId];
				// The declared property type supplies the next property list, so properties that
				// exist only on a derived runtime value are not found.
				itemPropertyInfos = propertyInfo.PropertyType.GetProperties().ToList();
				return CreateTextBlockTableCell(itemPropertyInfos, firstMemberName + firstPart + ".", tableCellEx, item == null ? null : propertyInfo.GetValue(item), textAlignment, fontWeight);
			}

			var tableCell = new TableCell();

			var paragraph = new Paragraph();

			TextBlock textBlock;
			// A null value anywhere along the path ends in an empty cell rather than a failure.
			if (item == null)
			{
				textBlock = new TextBlock() { Text = string.Empty, TextWrapping = TextWrapping.Wrap, TextAlignment = textAlignment, FontWeight = fontWeight };
			}
			else
			{
				var value = itemPropertyInfos[propertyInfoId].GetValue(item, null);

				if (tableCellEx.Converter != null)
					value = tableCellEx.Converter.Convert(value, null, null, System.Globalization.CultureInfo.CurrentUICulture);

				// ValueFormat is wrapped as "{0:fmt}" using the current culture. For example, "N2"
				// with 3.5 yields "3.50" under an English culture.
				if (string.IsNullOrEmpty(tableCellEx.ValueFormat))
					textBlock = new TextBlock() { Text = value == null ? string.Empty : value.ToString(), TextWrapping = TextWrapping.Wrap, TextAlignment = textAlignment, FontWeight = fontWeight };
				else
					textBlock = new TextBlock() { Text = value == null ? string.Empty : string.Format("{0:" + tableCellEx.ValueFormat + "}", value), TextWrapping = TextWrapping.Wrap, TextAlignment = textAlignment, FontWeight = fontWeight };
			}


			paragraph.Inlines.Add(textBlock);
			tableCell.Blocks.Add(paragraph);
			return tableCell;
		}
	}
}
