/*
 * Multi-binding converter that returns Visible only when two or more values are bound and every
 * one is the bool true. A null array, a single value, or any non-bool value such as
 * DependencyProperty.UnsetValue yields Collapsed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter;

public class AllTrueToVisibilityConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Example: values {true, true} gives Visible, {true, false} gives Collapsed, and {true}
        // alone also gives Collapsed because of the length check.
        if (values is null || values.Length <= 1 || values.Any(m => m is not bool))
            return Visibility.Collapsed;

        if (values.All(m => (bool)m))
            return Visibility.Visible;

        return Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return null;
    }
}
