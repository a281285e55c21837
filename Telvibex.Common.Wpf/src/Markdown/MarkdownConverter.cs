/*
 * Turns a bound string into a TextBlock built by MarkdownHelper.CreateTextBlock, for use as a
 * one-way binding converter; converting back always throws.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Markdown
{
    [ValueConversion(typeof(string), typeof(TextBlock))]
    public class MarkdownConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string stringValue && !string.IsNullOrWhiteSpace(stringValue))
            {
                return MarkdownHelper.CreateTextBlock(stringValue, false);
            }
            else
            {
                // Null, non-string, empty and whitespace-only values all end here, so the target
                // gets an empty TextBlock instead of null.
                return new TextBlock();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("MarkdownConverter unterstützt keine Rückkonvertierung.");
        }
    }
}
