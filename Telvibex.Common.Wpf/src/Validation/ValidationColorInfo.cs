/*
 * Holds a message with the background and foreground brushes to show it in; the foreground falls
 * back to black when none is given.
 */
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Validation
{
    public class ValidationColorInfo
    {
        public ValidationColorInfo(string text, Brush backgroundBrush, Brush foregroundBrush = null)
        {
            this.Text           = text;
            this.BackgroundBrush = backgroundBrush;
            this.ForegroundBrush = foregroundBrush ?? Brushes.Black;
        }

        public Brush BackgroundBrush { get; set; }
        public Brush ForegroundBrush { get; set; }
        public string Text { get; set; }
    }
}
