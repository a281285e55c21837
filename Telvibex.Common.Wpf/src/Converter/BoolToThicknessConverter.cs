/*
 * Picks one of two uniform Thickness values from a bool, with both sizes given in the converter
 * parameter as a semicolon-separated string, the true size first. Any missing or malformed
 * parameter ends in the catch, which yields a zero thickness; ConvertBack returns the value
 * unchanged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter
{
    public class BoolToThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (parameter is string p)
                {
                    var paras = p.Split(';')?.Select(x => x.Trim()).ToList();

                    if (paras.Count < 2)
                    {
                        throw new Exception("Parameter fehlen/fehlerhaft");
                    }
                    var thi0 = new Thickness(System.Convert.ToDouble(paras[0]));
                    var thi1 = new Thickness(System.Convert.ToDouble(paras[1]));

                    return value != null && (bool)value ? thi0 : thi1;
                }
                else
                {
                    throw new Exception("Parameter fehlen/fehlerhaft");
                }
            }
            catch
            {
                return new Thickness(0.0);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
