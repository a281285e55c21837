/*
 * Shows an info text, binding to its own Info property by being its own DataContext.
 */
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Interaction-Logik für InfoPopup.xaml
    /// </summary>
    public partial class InfoPopup : UserControl
    {
        public InfoPopup()
        {
            InitializeComponent();
            DataContext = this;
        }

        public string Info { get; set; }

  
    }
}
