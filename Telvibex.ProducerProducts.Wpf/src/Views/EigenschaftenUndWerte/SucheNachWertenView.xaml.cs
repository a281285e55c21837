/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to build the
 * elements declared in its XAML.
 */
namespace Telvibex.ProducerProducts.Wpf.Views.EigenschaftenUndWerte
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SucheNachWertenView.xaml
    /// </summary>
    public partial class SucheNachWertenView : UserControl
    {
        public SucheNachWertenView()
        {
            InitializeComponent();
        }
    }
}
