using Telvibex.Common.App.UI.ViewModels;

namespace Telvibex.ProducerProducts.App
{
    /// <summary>
    /// The main window's view model: licence line and server connection state.
    /// </summary>
    public class MainViewModel : AppIndependentViewModel
    {
        public MainViewModel(string softwareName, string language)
            : base(softwareName, language)
        {
        }
    }
}
