/*
 * View model for a connection-settings dialog. The user tests the service connection, either
 * directly or through a manually entered proxy, and then accepts or carries on without a
 * connection. Both the test and the accept step go through IInteractorUi callbacks, which receive
 * the proxy settings only when they validate and null otherwise. OK stays disabled until a
 * successful test, and it stays enabled only while the current settings match the ones that were
 * tested. Each close path sets TypeOfCloseAction before invoking OnCloseAction, so the handler can
 * read which path closed the dialog.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telvibex.Common.App.Interfaces;
using Telvibex.Common.Language.Properties;
using Telvibex.MVVM;

namespace Telvibex.Common.App.UI.ViewModels
{
    public class ConnectionSettingsViewModel : BaseViewmodel
    {
        public enum ETypeOfCloseAction
        {
            ConnectionTestOk = 1,
            NextWithoutServiceConnection = 5
        }

        private readonly IInteractorUi _interactorUi;
        private ICommand _cmdNextWithoutConnection;
        private ICommand _cmdOk;
        private ICommand _cmdTestConnection;
        /// <summary>
        /// Together with _testedSettings, this gates CmdOk; both are written only by
        /// CmdTestConnection_Execute.
        /// </summary>
        private bool _lastConnectionTestOk;
        private object[] _testedSettings;
        private ProxySettings _proxySettings;
        private bool _useManualSettings;

        public ConnectionSettingsViewModel(IInteractorUi ui, ProxySettings proxySettings)
        {
            _interactorUi = ui;
            // A null argument is replaced because ResetProxySettingsMember dereferences the
            // instance without a check.
            _proxySettings = proxySettings ?? new ProxySettings();
            // Manual mode starts on only when the passed settings already validate. If they don't,
            // the false assignment runs the setter, which clears them: an address given with port
            // 0, for example, is wiped.
            UseManualSettings = ProxySettingsDataAreValid();
        }

        public ICommand CmdNextWithoutConnection
        {
            // The command is created on first access and the same instance is returned afterwards.
            get { return _cmdNextWithoutConnection ?? (_cmdNextWithoutConnection = new RelayCommand(CmdNextWithoutConnection_Execute, CmdNextWithoutConnection_CanExecute)); }
        }

        public ICommand CmdOk
        {
            get { return _cmdOk ?? (_cmdOk = new RelayCommand(CmdOk_Execute, CmdOk_CanExecute)); }
        }

        public ICommand CmdTestConnection
        {
            get { return _cmdTestConnection ?? (_cmdTestConnection = new RelayCommand(CmdTestConnection_Execute, CmdTestConnection_CanExecute)); }
        }

        public Action OnCloseAction { get; set; }

        public ProxySettings ProxySettings
        {
            get { return _proxySettings; }
            set { _proxySettings = value; }
        }

        public ETypeOfCloseAction TypeOfCloseAction { get; set; }

        public bool UseManualSettings
        {
            get { return _useManualSettings; }
            set
            {
                _useManualSettings = value;
                NotifyPropertyChanged(m => UseManualSettings);
                // Turning manual mode off clears the fields on the shared ProxySettings instance,
                // so turning it back on starts from empty fields. The following notification
                // refreshes bindings to those fields.
                ResetProxySettingsMember(_useManualSettings);
                NotifyPropertyChanged(m => ProxySettings);
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private bool CmdNextWithoutConnection_CanExecute(object obj)
        {
            return true;
        }

        private void CmdNextWithoutConnection_Execute(object obj)
        {
            // This is set before the callback so the close handler sees it. No connection test is
            // required on this path.
            TypeOfCloseAction = ETypeOfCloseAction.NextWithoutServiceConnection;
            OnCloseAction?.Invoke();
        }

        // ReSharper disable once UnusedParameter.Local
        private bool CmdOk_CanExecute(object obj)
        {
            // Stays false until a test succeeds, and again once the settings differ from the tested ones.
            return _lastConnectionTestOk && _testedSettings != null && _testedSettings.SequenceEqual(CurrentSettingsSnapshot());
        }

        private object[] CurrentSettingsSnapshot()
        {
            // SequenceEqual compares the arrays position by position with Equals, so boxed values
            // and strings compare by content. Example: a test passes with port 8080, then the port
            // is edited to 8081; the snapshots now differ and OK is disabled until a new test
            // succeeds.
            return new object[] { _useManualSettings, _proxySettings?.IpAdresse, _proxySettings?.Port, _proxySettings?.UserName, _proxySettings?.Password };
        }

        private void CmdOk_Execute(object obj)
        {
            // When manual mode is off, the fields were cleared, so validation fails and the
            // callback receives null.
            _interactorUi.OnServiceConnectionAccept?.Invoke(ProxySettingsDataAreValid() ? _proxySettings: null);

            TypeOfCloseAction = ETypeOfCloseAction.ConnectionTestOk;
            OnCloseAction?.Invoke();
        }

        // ReSharper disable once UnusedParameter.Local
        private bool CmdTestConnection_CanExecute(object obj)
        {
            // This reduces to "manual off, or the data validates". A test without manual settings
            // is always allowed.
            return !UseManualSettings || UseManualSettings && ProxySettingsDataAreValid();
        }

        private void CmdTestConnection_Execute(object obj)
        {
            // The flag is cleared first, so a failed test, or a callback that throws, leaves OK
            // disabled even after an earlier success.
            _lastConnectionTestOk = false;
            var errorText = _interactorUi.OnServiceConnectionTest?.Invoke(ProxySettingsDataAreValid() ? _proxySettings : null);
            // A null or whitespace result from the callback counts as success.
            if (!string.IsNullOrWhiteSpace(errorText))
            {
                MessageBox.Show(errorText, Resources.Hinweis, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show(Resources.VerbindungsaufbauErfolgreich, Resources.Hinweis, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                _lastConnectionTestOk = true;
                // The snapshot taken at the moment of success ties the OK command to exactly these
                // settings.
                _testedSettings = CurrentSettingsSnapshot();
            }
        }

        private bool ProxySettingsDataAreValid()
        {
            var result = _proxySettings != null;
            // Valid data needs a non-empty address and a port above zero.
            result = result && !string.IsNullOrEmpty(_proxySettings.IpAdresse);
            result = result && _proxySettings.Port > 0;
            if (result)
            {
                // Credentials are optional but must come as a pair. Both blank or both filled
                // passes; user "a" with a blank password fails.
                if (!string.IsNullOrWhiteSpace(_proxySettings.UserName) || !string.IsNullOrWhiteSpace(_proxySettings.Password))
                {
                    result = !string.IsNullOrWhiteSpace(_proxySettings.UserName) && !string.IsNullOrWhiteSpace(_proxySettings.Password);
                }
            }

            return result;
        }

        private void ResetProxySettingsMember(bool manuellSettingsIsUsed)
        {
            // Turning manual mode on leaves the fields untouched. No per-field notification is
            // raised here; the caller's ProxySettings notification follows.
            if (!manuellSettingsIsUsed)
            {
                _proxySettings.IpAdresse = null;
                _proxySettings.Password = null;
                _proxySettings.Port = 0;
                _proxySettings.UserName = null;
            }
        }
    }
}
