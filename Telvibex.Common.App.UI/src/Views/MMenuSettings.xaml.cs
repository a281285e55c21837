/*
 * Settings menu item that forwards clicks for language, license activation and reset, options and
 * server connection to public events. LicenseActivated is a dependency property so it can be bound
 * or styled. ShowLanguageMenu and ShowOptionsMenu are plain fields that report changes through
 * INotifyPropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Telvibex.Common.App.UI.Views;

public partial class MMenuSettings : MenuItem, INotifyPropertyChanged
{
    /// <summary>
    /// Registered as a dependency property with default false, so it reads false until a binding or
    /// caller sets it.
    /// </summary>
    public static readonly DependencyProperty LicenseActivatedProperty = DependencyProperty.Register(nameof(LicenseActivated), typeof(bool), typeof(MMenuSettings), new PropertyMetadata(false));
    /// <summary>
    /// Backing fields for plain CLR properties, so change notification for them comes only from
    /// PropertyChanged, not from the dependency property system.
    /// </summary>
    private bool _showLanguageMenu;
    private bool _showOptionsMenu;

    public MMenuSettings()
    {
        InitializeComponent();
    }

    public event RoutedEventHandler LanguageSelectedClick;

    public event RoutedEventHandler LizenzResetClick;
    public event RoutedEventHandler LizenzAktivierenClick;
    public event RoutedEventHandler OptionsClick;

    public event PropertyChangedEventHandler PropertyChanged;

    public event RoutedEventHandler ServerConnectionClick;

    #region Eigenschaften

    public bool LicenseActivated
    {
        get => (bool)GetValue(LicenseActivatedProperty);
        set => SetValue(LicenseActivatedProperty, value);
    }

    public bool ShowLanguageMenu
    {
        get => _showLanguageMenu;
        set
        {
            // PropertyChanged is raised on every set, even when the new value equals the old one.
            _showLanguageMenu = value;
            OnPropertyChanged(nameof(ShowLanguageMenu));
        }
    }

    public bool ShowOptionsMenu
    {
        get => _showOptionsMenu;
        set
        {
            _showOptionsMenu = value;
            OnPropertyChanged(nameof(ShowOptionsMenu));
        }
    }

    #endregion

    #region allgemeine Behandlungsmethoden

    /// <summary>
    /// CallerMemberName supplies the caller's name when no argument is given. The setters above
    /// pass nameof explicitly.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    #region Event-Methoden

    /// <summary>
    /// Each click handler forwards sender and args to its event, and does nothing without a
    /// subscriber.
    /// </summary>
    private void LanguageChange_OnClick(object sender, RoutedEventArgs e)
    {
        LanguageSelectedClick?.Invoke(sender, e);
    }

    private void LizenzAktivieren_OnClick(object sender, RoutedEventArgs e)
    {
        LizenzAktivierenClick?.Invoke(sender, e);
    }

    private void LizenzReset_OnClick(object sender, RoutedEventArgs e)
    {
        LizenzResetClick?.Invoke(sender, e);
    }

    private void Options_OnClick(object sender, RoutedEventArgs e)
    {
        OptionsClick?.Invoke(sender, e);
    }

    private void ServerConnection_OnClick(object sender, RoutedEventArgs e)
    {
        ServerConnectionClick?.Invoke(sender, e);
    }

    #endregion
}
