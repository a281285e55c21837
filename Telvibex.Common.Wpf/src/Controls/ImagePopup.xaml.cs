/*
 * Shows an image with an info text and binds to its own properties by making itself the
 * DataContext; the properties raise no change notification.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Interaction-Logik für ImagePopup.xaml
    /// </summary>
    public partial class ImagePopup : UserControl
    {
        public ImagePopup()
        {
            InitializeComponent();
            DataContext = this;
            // Set in the constructor, so a height given in XAML, applied afterwards, replaces this
            // 100.
            MaxImageHeight = 100;// default value
        }

        public ImageSource ImageSource { get; set; }

        public string Info { get; set; }
        public double MaxImageHeight { get; set; }
    }
}
