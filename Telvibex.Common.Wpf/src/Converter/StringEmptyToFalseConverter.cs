/*
 * Reports whether a bound value is a string with visible content: null, empty, whitespace-only and
 * non-string values give false, anything else gives true. The parameter is ignored, and
 * ConvertBack returns the value unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter
{
    public class StringEmptyToFalseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object targetValueIfEmptyOrNull, CultureInfo culture)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(value as string))
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
