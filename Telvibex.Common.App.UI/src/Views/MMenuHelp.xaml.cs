/*
 * Help menu item that turns its item clicks into public events, so the hosting view decides what
 * checking for updates or opening the documentation, registration or main web page actually does.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.App.UI.Views;

public partial class MMenuHelp : MenuItem
{
    public MMenuHelp()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Each of these events is raised only by its matching click handler below.
    /// </summary>
    public event RoutedEventHandler CheckForUpdateClick;

    public event RoutedEventHandler StartTheBrowserDocuHomePageClick;

    public event RoutedEventHandler StartTheBrowserRegistrationHomePageClick;

    public event RoutedEventHandler StartTheBrowserRootHomePageClick;

    #region Eigenschaften

    public string SoftwareHelpPath { get; set; }

    #endregion

    #region Event-Methoden

    /// <summary>
    /// The original sender and args are passed on unchanged, and a click does nothing when no one
    /// has subscribed.
    /// </summary>
    private void CheckForUpdate_OnClick(object sender, RoutedEventArgs e)
    {
        // an die View reichen
        CheckForUpdateClick?.Invoke(sender, e);
    }

    private void StartTheBrowserDocuHomePage_OnClick(object sender, RoutedEventArgs e)
    {
        StartTheBrowserDocuHomePageClick?.Invoke(sender, e);
    }

    private void StartTheBrowserRegistrationHomePage_OnClick(object sender, RoutedEventArgs e)
    {
        StartTheBrowserRegistrationHomePageClick?.Invoke(sender, e);
    }

    private void StartTheBrowserRootHomePage_OnClick(object sender, RoutedEventArgs e)
    {
        StartTheBrowserRootHomePageClick?.Invoke(sender, e);
    }

    #endregion
}
