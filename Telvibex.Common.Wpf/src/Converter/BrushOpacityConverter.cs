using System;
using System.Globalization;
using System.Windows.Data;

namespace Telvibex.Common.Wpf.Converter
{
    /// <summary>
    /// Applies the opacity given as the converter parameter to the bound brush.
    /// </summary>
    public class BrushOpacityConverter : IValueConverter
    {
        /// <summary>
        /// [0] = farbe [1] = opacity
        /// </summary>
        public object Convert(object brush, Type targetType, object opacity, CultureInfo culture)
        {
            if (brush == null || opacity == null)
            {
                return null;
            }
            try
            {
                // The opacity is read with the invariant culture, so "0.5" works whatever the UI
                // culture is.
                var opac = System.Convert.ToDouble(opacity.ToString(), CultureInfo.InvariantCulture);
                var brushh = ((System.Windows.Media.Brush)brush).Clone();
                // This changes a copy of the brush that was passed in, so other users of that
                // same brush keep their opacity. A frozen brush gives an unfrozen copy here.
                brushh.Opacity = opac;
                return brushh;
            }
            catch (Exception)
            {
                return brush;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
