/*
 * Shows values as text, with "0" for null, and on the way back parses text into an int or double
 * according to the binding's target type, falling back to 0 for blank input, unparsable text or
 * any other target type.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter
{
    public class EmptyToZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString() ?? "0";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string str = value?.ToString();
            if (string.IsNullOrWhiteSpace(str))
            {
                return 0;
            }
            if (targetType == typeof(int) && int.TryParse(str, out int intValue))
            {
                return intValue;
            }
            if (targetType == typeof(double))
            {
                // Uses the binding culture and accepts group separators, so "1.234,5" under German
                // culture gives 1234.5.
                if (!double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, culture, out double result))
                {
                    return 0;
                }
                return result;
            }
            return 0;
        }
    }
}
