using System.Windows;
using System.Windows.Controls;
using Telvibex.Common.App.UI.ViewModels;

namespace Telvibex.Common.App.UI.Views;

/// <summary>
/// Dialog of the server connection and proxy settings; its data context is a
/// <see cref="ConnectionSettingsViewModel"/>.
/// </summary>
public partial class ConnectionSettingsWindow : Window
{
    public ConnectionSettingsWindow()
    {
        InitializeComponent();
        UiHelper.MergeWithMainWindowResourceDictionary(Resources);
    }

    // A PasswordBox cannot be bound, so the proxy password is handed to the view model here.
    private void Password_OnPasswordChanged(object sender, RoutedEventArgs e)
    {
        if (DataContext is ConnectionSettingsViewModel viewModel && viewModel.ProxySettings != null)
            viewModel.ProxySettings.Password = ((PasswordBox)sender).Password;
    }
}
