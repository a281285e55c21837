/*
 * Status-bar control for zooming between 75 and 150 percent. ScaleFactor holds the zoom as a
 * factor, and the slider shows it as a percentage through ScaleFactorPercent. The minus and plus
 * images step the factor, the binding moves the slider, and each slider change is reported outward
 * as a factor through ScaleFactorChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telvibex.Common.App.UI.Views
{
	/// <summary> Interaction logic for StatusBarView.xaml</summary>
	public partial class StatusBarView : UserControl, INotifyPropertyChanged
	{
		#region construction

		public StatusBarView()
		{
			InitializeComponent();
		}
		#endregion

		#region events

		public event PropertyChangedEventHandler PropertyChanged;
		public event RoutedEventHandler ScaleFactorChanged;

		/// <summary>
		/// Write-only switch: false collapses the language context menu and true changes nothing,
		/// so once hidden the menu stays hidden for this instance.
		/// </summary>
		public bool IsPossibleToChangeTheLanguage
		{
			set
			{
				if (value)
					return;

				ContextMenuLanguage.Visibility = Visibility.Collapsed;
			}
		}
		#endregion

		#region public properties

		public double ScaleFactor
		{
			get { return (double)GetValue(ScaleFactorProperty); }
			set
			{
				SetValue(ScaleFactorProperty, value);
				OnPropertyChanged(nameof(ScaleFactorPercent));
			}
		}

		public double ScaleFactorPercent => ScaleFactor * 100;

		public bool ScalingPossible
		{
			get => _scalingPossible;
			set
			{
				_scalingPossible = value;
				OnPropertyChanged(nameof(ScalingPossible));
			}
		}

		#endregion

		#region protected methodes

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region private methodes

		/// <summary>
		/// Runs on every effective change, including one from a binding, and routes it through the
		/// setter so ScaleFactorPercent is announced; the repeated SetValue carries an unchanged
		/// value, so no further callback follows.
		/// </summary>
		private static void OnScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((d as StatusBarView)).ScaleFactor = (double)e.NewValue;
		}

		private void Minus_OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Steps down by 0.05 only while above 0.75, e.g. 1.0 becomes 0.95.
			if (ScaleFactor <= 0.75)
				return;

			ScaleFactor -= 0.05;
		}

		private void Plus_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (ScaleFactor >= 1.5)
				return;

			ScaleFactor += 0.05;
		}

		private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Converts the slider's percentage to a factor, e.g. 120 becomes 1.2, and passes the
			// slider on as sender.
			var ret = new RoutedPropertyChangedEventArgs<double>(e.OldValue, e.NewValue * 0.01);
			ScaleFactorChanged?.Invoke(sender, ret);
		}
		#endregion

		#region dependency properties

		public static readonly DependencyProperty ScaleFactorProperty = DependencyProperty.Register(
			nameof(ScaleFactor),
			typeof(double), 
			typeof(StatusBarView), 
			new PropertyMetadata(0.0, OnScaleChanged));
		#endregion

		#region fields

		private bool _scalingPossible;
		#endregion
	}
}
