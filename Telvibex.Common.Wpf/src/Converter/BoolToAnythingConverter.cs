/*
 * Maps a boolean binding value onto the settable TrueValue or FalseValue and passes the chosen one
 * through the TypeDescriptor converter for the binding's target type, so a string set in XAML can
 * become a typed value such as a Visibility. ConvertBack compares only against the converted
 * TrueValue.
 */
using System;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter
{
    public class BoolToAnythingConverter : IValueConverter
    {
        public object? TrueValue { get; set; }
        public object? FalseValue { get; set; }

        public object? Convert(object? value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
        {
            try
            {
                // Null or non-bool input counts as false. Only an ArgumentNullException is
                // caught, and then FalseValue is returned without conversion.
                return System.ComponentModel.TypeDescriptor.GetConverter(targetType).ConvertFrom(value is bool b && b ? TrueValue : FalseValue);
            }
            catch (ArgumentNullException)
            {
                return FalseValue;
            }
        }

        public object? ConvertBack(object? value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
        {
            try
            {
                // Example: TrueValue "Collapsed" with target type Visibility becomes
                // Visibility.Collapsed, so a bound Visibility.Collapsed converts back to true and
                // every other value gives false.
                object true_value = System.ComponentModel.TypeDescriptor.GetConverter(targetType).ConvertFrom(TrueValue);
                return true_value != null && true_value.Equals(value);
            }
            catch (ArgumentNullException)
            {
                return false;
            }
        }
    }
}
