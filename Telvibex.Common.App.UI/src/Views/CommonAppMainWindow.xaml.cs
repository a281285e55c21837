using System;
using System.Windows;
using System.Windows.Input;
using Telvibex.Common.App.Settings;
using Telvibex.Common.Wpf.Controls;

namespace Telvibex.Common.App.UI.Views;

public class CommonAppMainWindow : Window
{
    private static readonly RoutedCommand licenseSettingsViewCommand = new();

    public CommonAppMainWindow()
    {
        try
        {
            // Eingaben für die RoutedCommand
            licenseSettingsViewCommand.InputGestures.Add(new KeyGesture(Key.I, ModifierKeys.Alt | ModifierKeys.Control));
            var command = new CommandBinding
            {
                Command = licenseSettingsViewCommand
            };
            command.Executed += LicenseSettingsViewCmd_Execute;

            CommandBindings.Add(command);

            // Detaches the handler from this window's binding when the window starts closing.
            Closing += (_, _) =>
            {
                command.Executed -= LicenseSettingsViewCmd_Execute;
            };
        }
        catch (Exception)
        {
            // ignored
        }
    }

    private void LicenseSettingsViewCmd_Execute(object sender, ExecutedRoutedEventArgs e)
    {
        ViewTheCurrentLicenseSettings();
    }

    private void ViewTheCurrentLicenseSettings()
    {
        // Errors while reading the settings or showing the box are swallowed, and empty or
        // whitespace text shows nothing.
        try
        {
            var info = UserSettingsProvider.GetAppUserSettingsAsString();
            if (!string.IsNullOrWhiteSpace(info))
            {
                MessageInfoBoxReadonlyText.Show(info, "Lizenz-Info's");
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }
}
