using System.Windows;
using System.Windows.Input;
using Telvibex.Common.App.UI.Views;

namespace Telvibex.ProducerProducts.App
{
    /// <summary>
    /// The main window: the shell's menus, the producer-products module and the status bar.
    /// </summary>
    public partial class MainWindow : MainWindowBase
    {
        private readonly ShellMenuViewModel _shellMenuViewModel;

        public MainWindow(string softwareName, string language)
            : base(softwareName, new[] { Key.F1 })
        {
            _appIndependentViewModel = new MainViewModel(softwareName, language);
            _shellMenuViewModel = new ShellMenuViewModel(language);
            InitializeComponent();

            DataContext = _appIndependentViewModel;
            MainViewControl.DataContext = _shellMenuViewModel;
            RegisterForBaseViewModelActions(_appIndependentViewModel);
            OnHelpKeyPressed = key => _shellMenuViewModel.CmdLocalHelp.Execute(null);
        }

        /// <summary>
        /// Once the program has wired OnIsLicenseActivated, the menus learn whether a licence is activated.
        /// </summary>
        public void InitMenus(string softwareName)
        {
            _shellMenuViewModel.Init(softwareName, OnIsLicenseActivated?.Invoke() == true);
        }

        private void StatusBar_OnScaleFactorChanged(object sender, RoutedEventArgs e)
        {
            SetAndPublish_ScaleFactorChanged(_shellMenuViewModel, e);
        }
    }
}
