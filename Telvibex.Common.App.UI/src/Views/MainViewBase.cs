/*
 * Base user control for main views. It resolves the logging service and event aggregator from the
 * Prism service manager when constructed. Its protected handlers accept MMenuHelp and
 * MMenuSettings click events and turn each into a call to an optional Action callback that the
 * owning code sets. A derived view wires the menu events to these handlers, and the owner assigns
 * the callbacks.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Prism.Events;

namespace Telvibex.Common.App.UI.Views;

public class MainViewBase : UserControl, INotifyPropertyChanged
{
    #region Fields

    private readonly IEventAggregator _eventAggregator;
    private readonly ILoggingService _loggingService;

    #endregion

    #region Construction and Disposal

    /// <summary>
    /// Both services are fetched in the constructor, so they must be registered with the service
    /// manager before any derived view is created.
    /// </summary>
    public MainViewBase()
    {
        _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
    }

    #endregion

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Eigenschaften und -BehandlungsMethoden

    public IEventAggregator EventAggregator => _eventAggregator;

    public ILoggingService LoggingService => _loggingService;

    /// <summary>
    /// These callbacks are null until assigned. Each handler below invokes its callback only when
    /// it is set.
    /// </summary>
    public Action OnCheckForUpdate { get; set; }

    public Action OnPlanToActivateLicense { get; set; }

    public Action OnPlanToChangeTheLanguage { get; set; }

    public Action OnPlanToChangeTheServerConnection { get; set; }

    public Action OnPlanToResetLicense { get; set; }

    public Action<bool> OnScalingPossible { get; set; }

    public Action OnSettingsChanged { get; set; }

    public Action OnStartTheBrowserDocuHomePage { get; set; }

    public Action OnStartTheBrowserRegistrationHomePage { get; set; }

    public Action OnStartTheBrowserRootHomePage { get; set; }

    #endregion

    #region Event-Handling

    /// <summary>
    /// Sender and event args are dropped, and the callbacks take no arguments, so the receiver
    /// learns only that the item was clicked.
    /// </summary>
    protected void MMenuHelp_OnCheckForUpdateClick(object sender, RoutedEventArgs e)
    {
        OnCheckForUpdate?.Invoke();
    }

    protected void MMenuHelp_StartTheBrowserDocuHomePageClick(object sender, RoutedEventArgs e)
    {
        OnStartTheBrowserDocuHomePage?.Invoke();
    }

    protected void MMenuHelp_StartTheBrowserRegistrationHomePageClick(object sender, RoutedEventArgs e)
    {
        OnStartTheBrowserRegistrationHomePage?.Invoke();
    }

    protected void MMenuHelp_StartTheBrowserRootHomePageClick(object sender, RoutedEventArgs e)
    {
        OnStartTheBrowserRootHomePage?.Invoke();
    }

    protected void MMenuSettings_OnLanguageSelectedClick(object sender, RoutedEventArgs e)
    {
        OnPlanToChangeTheLanguage?.Invoke();
    }

    protected void MMenuSettings_OnLizenzAktivierenClick(object sender, RoutedEventArgs e)
    {
        OnPlanToActivateLicense?.Invoke();
    }

    protected void MMenuSettings_OnLizenzResetClick(object sender, RoutedEventArgs e)
    {
        OnPlanToResetLicense?.Invoke();
    }

    protected void MMenuSettings_OnServerConnectionClick(object sender, RoutedEventArgs e)
    {
        OnPlanToChangeTheServerConnection?.Invoke();
    }

    #endregion

    #region allgemeine Behandlungsmethoden

    /// <summary>
    /// Derived views call this to raise PropertyChanged. Without an argument, the calling member's
    /// name is used.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
