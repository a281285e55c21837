using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;

namespace Telvibex.Common.Wpf.Controls
{
	/// <summary>
	/// Template cell for TableEx: it describes how one column of each item row is filled, not a
	/// displayed value.
	/// </summary>
	public class TableCellEx : TableCell
	{
		/// <summary>
		/// A property name or dotted path on the item, such as "Address.City", or the name of a
		/// collection property when TableResourceName is set.
		/// </summary>
		public string DisplayMember { get; set; }
		public IValueConverter Converter
		{
			get { return (IValueConverter)GetValue(ConverterProperty); }
			set { SetValue(ConverterProperty, value); }
		}

		// Using a DependencyProperty as the backing store for Converter.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ConverterProperty =
			DependencyProperty.Register("Converter", typeof(IValueConverter), typeof(TableCellEx), new PropertyMetadata(null));

		/// <summary>
		/// Inserted into "{0:...}", so "N2" formats 3.456 as "3.46".
		/// </summary>
		public string ValueFormat { get; set; }
		public string TableResourceName { get; set; }
	}
}
