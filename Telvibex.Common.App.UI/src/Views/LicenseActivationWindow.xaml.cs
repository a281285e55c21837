using System.Windows;
using System.Windows.Controls;
using Telvibex.Common.App.UI.ViewModels;

namespace Telvibex.Common.App.UI.Views;

/// <summary>
/// Dialog of the licence activation from a licence file; its data context is a
/// <see cref="LicenseActivationViewModel"/>.
/// </summary>
public partial class LicenseActivationWindow : Window
{
    public LicenseActivationWindow()
    {
        InitializeComponent();
        UiHelper.MergeWithMainWindowResourceDictionary(Resources);
    }

    // A PasswordBox cannot be bound, so the password is handed to the view model here.
    private void Password_OnPasswordChanged(object sender, RoutedEventArgs e)
    {
        if (DataContext is LicenseActivationViewModel viewModel)
            viewModel.Password = ((PasswordBox)sender).Password;
    }
}
