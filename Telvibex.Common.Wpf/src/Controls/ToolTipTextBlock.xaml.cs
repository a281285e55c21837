using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Tooltip-Textblock, keine besonderen Eigenschaften.
    /// </summary>
    public partial class ToolTipTextBlock : TextBlock
    {
        /// <summary>
        /// Kontrukctor
        /// </summary>
        public ToolTipTextBlock()
        {
            // Adds nothing to TextBlock, and its XAML sets no properties.
            InitializeComponent();
        }
    }
}
