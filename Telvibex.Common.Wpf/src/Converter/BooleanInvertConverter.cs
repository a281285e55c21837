using System;
using System.Globalization;

namespace Telvibex.Common.Wpf.Converter
{
    /// <summary>
    /// Turns true into false and anything else into true. Bound to a text it gives the inverted
    /// value as text.
    /// </summary>
    public class BooleanInvertConverter : ValueConverter
    {
        protected override object ConvertOverride(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var inverted = !(value is bool b && b);
            return targetType == typeof(string) ? inverted.ToString(culture) : inverted;
        }
    }
}
