/*
 * A CheckBox whose IsChecked only reflects its source: user clicks do not toggle it, and a binding
 * on IsChecked is one-way unless set otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telvibex.Common.Wpf.Controls
{
	public class OneWayCheckBox : CheckBox
	{
		static OneWayCheckBox()
		{
			IsCheckedProperty.OverrideMetadata(typeof(OneWayCheckBox),
				new CancelTwoWayMetadata());
		}

		protected override void OnToggle()
		{
		}

		private class CancelTwoWayMetadata : FrameworkPropertyMetadata
		{
			protected override void Merge(PropertyMetadata baseMetadata, DependencyProperty dp)
			{
				base.Merge(baseMetadata, dp);
				// Set after base.Merge so the inherited two-way default does not overwrite it.
				this.BindsTwoWayByDefault = false;
			}
		}
	}
}
