using Telvibex.Common.App.Startup;
using Telvibex.Common.App.UI.ViewModels;
using Telvibex.Common.Wpf.Applications.Provider;

namespace Telvibex.ProducerProducts.App
{
    /// <summary>
    /// The menus' view model: exit, about, zoom and the local help.
    /// </summary>
    public class ShellMenuViewModel : CommonAppMainViewModel
    {
        private const string HelpFilePrefix = "Hilfe";

        public ShellMenuViewModel(string language)
            : base(language)
        {
            CopyRightText = "Copyright © Telvibex";
        }

        protected override void CmdLocalHelp_Execute(object obj)
        {
            // The help file path comes from the shared startup helper, which is given the logging
            // service, the fixed "Hilfe" prefix and the view model's current language.
            HtmlHelpProvider.Instance.ShowHelp(BaseApp.GetlocalHelpFilePath(_loggingService, HelpFilePrefix, Language));
        }
    }
}
