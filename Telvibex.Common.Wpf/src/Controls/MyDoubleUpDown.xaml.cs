/*
 * Wraps an Xceed DoubleUpDown with a unit label. ValueChangedCallback copies each non-null Value
 * into the inner DoubleUpDown; Unit and InputCtrlWidth are plain properties without notification.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Interaction-Logik für MyDoubleUpDown.xaml
    /// </summary>
    public partial class MyDoubleUpDown : UserControl
    {
        public MyDoubleUpDown()
        {
            InitializeComponent();
        }

        #region DependencyProperty

        /// <summary>
        /// Defaults to 0 rather than null, even though the type allows null.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double?), typeof(MyDoubleUpDown), new PropertyMetadata(0d, ValueChangedCallback));

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        #endregion

        public string Unit { get; set; }
        public double InputCtrlWidth { get; set; }

        private static void ValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null Value is ignored, so the inner control keeps its previous number.
            if (e.NewValue == null) return;

            var myDoubleUpDown = d as MyDoubleUpDown;

            var newValue = (double)e.NewValue;

            myDoubleUpDown.DoubleUpDown.Value = newValue;
        }
    }
}
