// Stand-in for Xceed.Wpf.Toolkit.RichTextBox (not served on NuGet): a WPF RichTextBox whose Text
// property holds RTF; setting Text loads it into Document.
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;

namespace Xceed.Wpf.Toolkit
{
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(RichTextBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (RichTextBox)d;
            var range = new TextRange(box.Document.ContentStart, box.Document.ContentEnd);
            var rtf = e.NewValue as string;
            if (string.IsNullOrEmpty(rtf))
            {
                range.Text = string.Empty;
                return;
            }
            // RTF is 8-bit text (its header names the code page), so each char goes in as one byte.
            using (var stream = new MemoryStream(Encoding.Latin1.GetBytes(rtf)))
            {
                range.Load(stream, DataFormats.Rtf);
            }
        }
    }
}
