/*
 * Colors a number by its sign: the converter parameter holds two color names separated by a
 * semicolon, the first for negative values and the second for zero or positive ones. Each name is
 * looked up through ColorsHelper.GetColorByName and wrapped in a new SolidColorBrush. A parameter
 * without exactly two names, or a value that does not parse, gives a black brush.
 */
using Telvibex.Common.Wpf.Helper;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Converter
{
    public class DoubleLessThan0ToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {

                var colors = (parameter as string)?.Split(';');
                if (colors?.Length != 2)
                {
                    return new SolidColorBrush(System.Windows.Media.Colors.Black);
                }
                // Only a sign and decimal point are allowed, read with the binding culture, so
                // "-1,5" parses as -1.5 under German culture and picks the first color.
                if (!double.TryParse(value?.ToString(),
                           NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign,
                           culture, out double d))
                {
                    return new SolidColorBrush(System.Windows.Media.Colors.Black);
                }
                if (d < 0)
                {
                    return new SolidColorBrush(ColorsHelper.GetColorByName(colors[0]));
                }
                return new SolidColorBrush(ColorsHelper.GetColorByName(colors[1]));
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value?.ToString()))
            {
                return null;
            }
            return value;
        }
    }
}
