using System;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter
{
    /// <summary>
    /// Represents a value converter that uses binding between values from the viewmodel and values in the bound UI element.
    /// </summary>
    public class EnumMatchToBoolConverterInvers : IValueConverter
    {
        /// <summary>
        /// Converter gets value and parameter
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns true when the bound value's text differs from the parameter's text, ignoring
            // case, so an enum member can drive an "is not this option" flag.
            try
            {
                // A missing value or parameter gives false, never true.
                if (value == null || parameter == null)
                {
                    return false;
                }
                string checkValue = value.ToString();
                string targetValue = parameter.ToString();
                return !checkValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);

            }
            catch (Exception)
            {
                return null!;
            }
        }
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="targetType">The type to convert to</param>
        /// <param name="parameter">The parameter to use during the convert operation</param>
        /// <param name="culture">The CultureInfo object to use in conversion</param>
        /// <returns>The Converted value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value == null || parameter == null)
                {
                    return null!;
                }
                // Only a true flag selects the parameter's enum member. False is handed back
                // unchanged as a bool rather than being mapped to an enum value.
                if (!(bool)value)
                {
                    return value;
                }
                var vvalue = parameter.ToString();
                if (targetType == null)
                {
                    return value;
                }
                // Nullable enum targets are parsed against their underlying enum type, because
                // Enum.Parse needs the enum type itself.
                var enumType = Nullable.GetUnderlyingType(targetType);
                if (enumType == null)
                {
                    return Enum.Parse(targetType, vvalue!);
                }
                return Enum.Parse(enumType, vvalue!);
            }
            catch (Exception)
            {
                // A parameter that names no member of the enum returns the incoming bool instead
                // of throwing.
                return value;
            }
        }
    }
}
