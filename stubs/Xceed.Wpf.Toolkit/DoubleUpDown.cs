// Stand-in for Xceed.Wpf.Toolkit.DoubleUpDown (not served on NuGet): a plain text box holding a
// nullable number. Text shows Value in FormatString; typed text becomes Value when the box loses
// focus or Enter is pressed; the Up/Down keys step Value by Increment, within Minimum..Maximum.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit
{
    public class DoubleUpDown : InputBase
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double?), typeof(DoubleUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(double?), typeof(DoubleUpDown), new PropertyMetadata(double.MinValue, OnLimitChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(double?), typeof(DoubleUpDown), new PropertyMetadata(double.MaxValue, OnLimitChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            nameof(Increment), typeof(double?), typeof(DoubleUpDown), new PropertyMetadata(1d));

        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            nameof(FormatString), typeof(string), typeof(DoubleUpDown), new PropertyMetadata(string.Empty, OnFormatChanged));

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double? Minimum
        {
            get => (double?)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double? Maximum
        {
            get => (double?)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double? Increment
        {
            get => (double?)GetValue(IncrementProperty);
            set => SetValue(IncrementProperty, value);
        }

        public string FormatString
        {
            get => (string)GetValue(FormatStringProperty);
            set => SetValue(FormatStringProperty, value);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            CommitText();
            base.OnLostFocus(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CommitText();
            }
            else if ((e.Key == Key.Up || e.Key == Key.Down) && !IsReadOnly)
            {
                CommitText();
                var step = (Increment ?? 1d) * (e.Key == Key.Up ? 1 : -1);
                Value = (Value ?? 0d) + step;
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Empty text clears Value; unparsable text is replaced by the current Value again.
        /// </summary>
        private void CommitText()
        {
            var text = Text?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                Value = null;
            }
            else if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var number))
            {
                Value = number;
            }
            UpdateText();
        }

        private void UpdateText()
        {
            var text = Value?.ToString(FormatString, CultureInfo.CurrentCulture) ?? string.Empty;
            if (Text != text)
            {
                Text = text;
            }
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var upDown = (DoubleUpDown)d;
            if (baseValue is double number)
            {
                if (upDown.Minimum.HasValue && number < upDown.Minimum.Value) return upDown.Minimum.Value;
                if (upDown.Maximum.HasValue && number > upDown.Maximum.Value) return upDown.Maximum.Value;
            }
            return baseValue;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DoubleUpDown)d).UpdateText();
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DoubleUpDown)d).UpdateText();
        }
    }
}
