/*
 * Turns a bool into Visible for true and Collapsed for false, using the shared ValueConverter
 * base; ConvertBack defers to that base.
 */
using System;
using System.Windows;

namespace Telvibex.Common.Wpf.Converter
{
    public class BoolToCollapsedConverter : ValueConverter
    {
        protected override object ConvertOverride(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Collapsed is the default, so null or non-bool input hides the element.
            Visibility visibility = Visibility.Collapsed;

            if (value is bool)
            {
                visibility = ((bool)value == true) ? Visibility.Visible : Visibility.Collapsed;
            }

            return visibility;
        }

        protected override object ConvertBackOverride(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return base.ConvertBackOverride(value, targetType, parameter, culture);
        }
    }
}
