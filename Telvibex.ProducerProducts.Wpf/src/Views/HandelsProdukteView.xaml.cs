/*
 * Code-behind for a view whose content comes entirely from XAML.
 */
using System.Windows.Controls;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class HandelsProdukteView : UserControl
{
    public HandelsProdukteView()
    {
        InitializeComponent();
    }
}
