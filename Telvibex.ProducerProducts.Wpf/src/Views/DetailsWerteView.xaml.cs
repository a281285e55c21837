/*
 * Code-behind that only loads the view's XAML-defined content.
 */
using System.Windows.Controls;

namespace Telvibex.ProducerProducts.Wpf.Views;

public partial class DetailsWerteView : UserControl
{
    public DetailsWerteView()
    {
        InitializeComponent();
    }
}
