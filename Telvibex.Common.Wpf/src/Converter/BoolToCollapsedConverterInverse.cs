/*
 * Inverts the bool-to-visibility mapping: true collapses the element, while false, null or any
 * non-bool value leaves it Visible.
 */
using System;
using System.Windows;

namespace Telvibex.Common.Wpf.Converter
{
    public class BoolToCollapsedConverterInverse : ValueConverter
    {
        protected override object ConvertOverride(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Visible;

            if (value is bool)
            {
                visibility = ((bool)value == true) ? Visibility.Collapsed : Visibility.Visible;
            }

            return visibility;
        }
    }
}
