/*
 * Status bar control whose code only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.Wpf.Applications.Views
{
    public partial class MStatusBar : UserControl
    {
        public MStatusBar()
        {
            InitializeComponent();
        }
    }
}
