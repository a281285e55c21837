/*
 * Language selection dialog that takes the main window's resources after InitializeComponent and
 * closes with a caller-given dialog result.
 */
using System.Windows;
using Telvibex.Common.Wpf.Interfaces;

namespace Telvibex.Common.App.UI.Views;

public partial class SelectLanguageWindow : Window, IWinHandling
{
    public SelectLanguageWindow()
    {
        InitializeComponent();
        UiHelper.MergeWithMainWindowResourceDictionary(Resources);
    }

    public void Close(bool? dialogResult)
    {
        DialogResult = dialogResult;
        Close();
    }
}
