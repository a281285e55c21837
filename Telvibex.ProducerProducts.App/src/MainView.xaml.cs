using Telvibex.Common.App.UI.Views;

namespace Telvibex.ProducerProducts.App
{
    /// <summary>
    /// The main view: the menus, whose clicks MainViewBase hands on to the program.
    /// </summary>
    public partial class MainView : MainViewBase
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
