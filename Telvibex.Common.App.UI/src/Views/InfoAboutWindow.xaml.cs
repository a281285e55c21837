using System.Windows;

namespace Telvibex.Common.App.UI.Views;

/// <summary>
/// About window of the application; its data context is the main view model
/// (<see cref="ViewModels.CommonAppMainViewModel"/>). Telvibex.Common.Wpf.Applications keeps a copy of its own.
/// </summary>
public partial class InfoAboutWindow : Window
{
    public InfoAboutWindow()
    {
        InitializeComponent();
        UiHelper.MergeWithMainWindowResourceDictionary(Resources);
    }
}
