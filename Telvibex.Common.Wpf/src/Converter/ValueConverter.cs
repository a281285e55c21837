/*
 * Forwards WPF's Convert and ConvertBack calls to protected hooks, so a subclass writes only the
 * forward conversion and gets a back conversion without writing one.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter
{
    /// <summary>
    /// Base of the converters that only implement ConvertOverride. ConvertBack does nothing unless a
    /// converter overrides ConvertBackOverride.
    /// </summary>
    public abstract class ValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertOverride(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBackOverride(value, targetType, parameter, culture);
        }

        protected abstract object ConvertOverride(object value, Type targetType, object parameter, CultureInfo culture);

        protected virtual object ConvertBackOverride(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing makes the binding engine skip the source update, so a two-way
            // binding keeps its source value unchanged.
            return Binding.DoNothing;
        }
    }
}
