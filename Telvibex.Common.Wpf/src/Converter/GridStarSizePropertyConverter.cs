using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter
{
    /// <summary>
    /// Converts < Boolean > (true/false) to < Grid >   ColumnDefinition or RowDefinition  < SizeProperty > (indexA*/indexB*)
    /// </summary>
    /// <remarks>
    /// ConvertParameter: string as {index0;index1} first true then false
    /// </remarks>
    /// <example>following CodeExample with binding against a bool from viewmodel returns <SizeProperty>="2*" or "1*" eg. ForegroundBrush
    /// <ColumnDefinition  Width="{Binding ForgroundBrushColSizePropertyGridStar, Converter={conv:GridStarSizePropertyConverter}, ConverterParameter='2;1'}" />
    /// </example>
    ///<seealso cref="System.Windows.Controls.GridLength"  />
    ///<seealso cref="System.Windows.Controls.ColumnDefinition"  />

    public class GridStarSizePropertyConverter : IValueConverter
    {
        /// <summary>
        /// Only the first character of each ';'-separated entry is used as the star factor. So
        /// "2;1" gives 2* or 1*, and "12;1" gives 1* for true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var pParams = ((string)parameter)?.Split(';')?.ToList();
                // A value that is not a bool makes this cast throw, which is reported as the same
                // parameter error.
                bool? boolValue = (bool?)value;
                if (pParams == null || !boolValue.HasValue)
                {
                    throw new Exception("Parameter fehlen/fehlerhaft");
                }
                if (boolValue.Value)
                {
                    return new GridLength(System.Convert.ToDouble(pParams[0].Substring(0, 1)), GridUnitType.Star);
                }
                else
                {
                    return new GridLength(System.Convert.ToDouble(pParams[1].Substring(0, 1)), GridUnitType.Star);
                }
            }
            catch
            {
                // Every failure, including a missing second entry, is rethrown as one generic
                // exception instead of falling back to a default size.
                throw new Exception("Parameter fehlen/fehlerhaft");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
