// Stand-in for Xceed.Wpf.Toolkit.DoubleUpDown (not served on NuGet): a plain text box holding a
// nullable number. Text shows Value; typed text becomes Value when the box loses focus or Enter is
// pressed.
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
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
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
            var text = Value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            if (Text != text)
            {
                Text = text;
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DoubleUpDown)d).UpdateText();
        }
    }
}
