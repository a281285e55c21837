/*
 * View model for the connection settings dialog: the user tests the service connection, optionally
 * through a manually entered proxy, and then either confirms or goes on without a connection. Test
 * and confirmation go through the IInteractorUi delegates, which receive the proxy settings only
 * when ProxySettingsDataAreValid accepts them and null otherwise. OK is enabled only after the
 * latest test succeeded; both ways out record a TypeOfCloseAction and then call OnCloseAction so
 * the host can close the dialog.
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
		private ICommand _cmdOk;
		private ICommand _cmdNextWithoutConnection;
		private ICommand _cmdTestConnection;
		/// <summary>
		/// Set only by CmdTestConnection_Execute and read by CmdOk_CanExecute.
		/// </summary>
		private bool _lastConnectionTestOk;
		private object[] _testedSettings;
		private ProxySettings _proxySettings;
		private bool _useManualSettings;


		public ConnectionSettingsViewModel(IInteractorUi ui, ProxySettings proxySettings)
		{
			_interactorUi = ui;
			_proxySettings = proxySettings ?? new ProxySettings();
            // Manual mode starts on only if the passed settings are complete; otherwise the setter
            // clears their address, port and credentials.
            UseManualSettings = ProxySettingsDataAreValid();
		}


		public ICommand CmdNextWithoutConnection
		{
			get
			{
				return _cmdNextWithoutConnection ?? (_cmdNextWithoutConnection =
							 new RelayCommand(CmdNextWithoutConnection_Execute, CmdNextWithoutConnection_CanExecute));
			}
		}


		public ICommand CmdOk
		{
			get { return _cmdOk ?? (_cmdOk = new RelayCommand(CmdOk_Execute, CmdOk_CanExecute)); }
		}


		public ICommand CmdTestConnection
		{
			get
			{
				return _cmdTestConnection ?? (_cmdTestConnection =
							 new RelayCommand(CmdTestConnection_Execute, CmdTestConnection_CanExecute));
			}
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
				// Turning manual mode off wipes the proxy fields, so ProxySettingsDataAreValid
				// then returns false and null is sent on; ProxySettings is notified afterwards so
				// bound fields show the cleared values.
				ResetProxySettingsMember(_useManualSettings);
				NotifyPropertyChanged(m => ProxySettings);
			}
		}


		private bool CmdNextWithoutConnection_CanExecute(object obj)
		{
			return true;
		}


		private void CmdNextWithoutConnection_Execute(object obj)
		{
			TypeOfCloseAction = ETypeOfCloseAction.NextWithoutServiceConnection;
			OnCloseAction?.Invoke();
		}


		private bool CmdOk_CanExecute(object obj)
		{
			// Stays false until a test succeeds, and again once the settings differ from the tested ones.
			return _lastConnectionTestOk && _testedSettings != null && _testedSettings.SequenceEqual(CurrentSettingsSnapshot());
		}


		private object[] CurrentSettingsSnapshot()
		{
			return new object[] { _useManualSettings, _proxySettings?.IpAdresse, _proxySettings?.Port, _proxySettings?.UserName, _proxySettings?.Password };
		}


		private void CmdOk_Execute(object obj)
		{
			_interactorUi.OnServiceConnectionAccept?.Invoke(ProxySettingsDataAreValid() ? _proxySettings : null);

			TypeOfCloseAction = ETypeOfCloseAction.ConnectionTestOk;
			OnCloseAction?.Invoke();
		}


		private bool CmdTestConnection_CanExecute(object obj)
		{
			// Reduces to: enabled unless manual mode is on with incomplete proxy data.
			return !UseManualSettings || (UseManualSettings && ProxySettingsDataAreValid());
		}


		private void CmdTestConnection_Execute(object obj)
		{
			// Cleared first so a failing test disables OK even if an earlier test passed.
			_lastConnectionTestOk = false;

			string returnMessage
				= _interactorUi.OnServiceConnectionTest?.Invoke(ProxySettingsDataAreValid() ? _proxySettings : null);

			// A non-blank returned message is treated as a failure and shown as is; only a null or
			// blank result counts as success.
			if (!string.IsNullOrWhiteSpace(returnMessage))
			{
				MessageBox.Show(returnMessage, Resources.Hinweis, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}

			MessageBox.Show(Resources.VerbindungsaufbauErfolgreich, Resources.Hinweis, MessageBoxButton.OK,
				MessageBoxImage.Asterisk);
			_lastConnectionTestOk = true;
			_testedSettings = CurrentSettingsSnapshot();
		}


		/// <summary>
		/// Valid means settings present, a non-empty address and a positive port; credentials are
		/// optional but must come as a pair. Example: port 8080 with a user name and a blank
		/// password fails, while both blank passes.
		/// </summary>
		private bool ProxySettingsDataAreValid()
		{
			bool result = _proxySettings != null;

			result = result && !string.IsNullOrEmpty(_proxySettings.IpAdresse);

			result = result && _proxySettings.Port > 0;

			if(result)
			{
				if(!string.IsNullOrWhiteSpace(_proxySettings.UserName)
					|| !string.IsNullOrWhiteSpace(_proxySettings.Password))
				{
					result = (!string.IsNullOrWhiteSpace(_proxySettings.UserName)
						&& !string.IsNullOrWhiteSpace(_proxySettings.Password));
				}
			}

			return result;
		}


		private void ResetProxySettingsMember(bool manuellSettingsIsUsed)
		{
			// Only the off state clears anything; switching manual mode on keeps whatever the
			// fields already hold.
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
