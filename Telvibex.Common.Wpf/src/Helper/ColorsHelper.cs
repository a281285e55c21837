using System;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Helper
{
    /// <summary>
    /// Hilfsmethoden für Colors
    /// </summary>
    public abstract class ColorsHelper
    {
        /// <summary>
        /// Expects "#AARRGGBB" with alpha first; the first character is skipped unchecked. For
        /// example, "#FF102030" gives A=255, R=16, G=32, B=48. Empty, short or non-hex input gives
        /// Transparent.
        /// </summary>
        public static Color ColorFromHexString(string hexString)
        {
            try {
                if (string.IsNullOrWhiteSpace(hexString)) {
                    return Colors.Transparent;
                }

                var a = Convert.ToByte(hexString.Substring(1, 2), 16);
                var r = Convert.ToByte(hexString.Substring(3, 2), 16);
                var g = Convert.ToByte(hexString.Substring(5, 2), 16);
                var b = Convert.ToByte(hexString.Substring(7, 2), 16);

                return Color.FromArgb(a, r, g, b);
            }
            catch (Exception) {
                return Colors.Transparent;
            }
        }
        /// <summary>
        /// Given the name of a Color in the Color class, return an actual instance of it. 
        /// </summary>
        public static Color GetColorByName(string colorName)
        {
            try {
                // The lookup is case-sensitive reflection over the Colors properties. Unknown
                // names give Black.
                var prop = typeof(Colors).GetProperty(colorName);
                if (prop is not null)
                    return (Color)(prop.GetValue(null) ?? Colors.Black);
                else
                    return Colors.Black;
            }
            catch (Exception) {
                return Colors.Black;
            }
        }
        /// <summary>
        /// Given the string version of a Brush which Hex representation, return an actual instance of it. 
        /// </summary>
        public static Brush BrushFromHexString(string hexString) => new SolidColorBrush(ColorFromHexString(hexString));
        /// <summary>
        /// Euclidean distance over all four channels, divided by 510, the largest possible
        /// distance, so percentAway runs from 0 to 1. Opaque black against opaque white gives about
        /// 441.7 / 510 ≈ 0.87.
        /// </summary>
        public static bool ColorWithinTolerance(Color baseColor, Color b, double tolerance, out double percentAway)
        {
            var a_gap = baseColor.A - b.A;
            var r_gap = baseColor.R - b.R;
            var g_gap = baseColor.G - b.G;
            var b_gap = baseColor.B - b.B;
            var foundDiff = Math.Sqrt(Math.Pow(a_gap, 2) + Math.Pow(r_gap, 2) + Math.Pow(g_gap, 2) + Math.Pow(b_gap, 2));
            percentAway = foundDiff / 510;
            return percentAway < tolerance;
        }

        /// <summary>
        /// Gibt Colors.White oder Colors.Black zurück je nach Helligkeit des Hintergrundes
        /// </summary>
        public static Brush GetForegroundBasedOnBackground(Brush backgroundBrush)
        {
            try {
                if (backgroundBrush is null)
                    return Brushes.Black;

                // Any brush other than SolidColorBrush fails the cast and falls back to Black.
                return GetForegroundBasedOnBackground(((SolidColorBrush)backgroundBrush).Color);
            }
            catch (Exception) {
                return Brushes.Black;
            }
        }

        /// <summary>
        /// Gibt Colors.White oder Colors.Black zurück je nach Helligkeit des Hintergrundes
        /// </summary>
        public static Brush GetForegroundBasedOnBackground(Color backgroundColor)
        {
            // Alpha is ignored. Pure red gives 0.299, which is below 0.5, so the foreground is
            // white.
            double luminance = ((0.299 * backgroundColor.R) + (0.587 * backgroundColor.G) + (0.114 * backgroundColor.B)) / 255;
            return luminance < 0.5
                ? Brushes.White
                : Brushes.Black;
        }
        /// <summary>
        /// Returns HexString representing given color converter.
        /// </summary>
        public static string HexStringFromColor(Color color)
        {
            var converter = new System.Windows.Media.ColorConverter();
            return converter.ConvertTo(color, typeof(string))?.ToString();
        }

    }
}
