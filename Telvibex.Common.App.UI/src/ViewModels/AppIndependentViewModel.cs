/*
 * Base view model shared by the app's screens: it holds the licence text, the server connection
 * state and the current interface language, and exposes commands to switch language and to
 * activate or reset the licence. The commands do no work themselves but call the delegates the
 * host assigns, and each does nothing while its delegate is unset. The host pushes state in
 * through UpdateServiceConnectionState and UpdateSoftwareVersionInfo, whose setters raise change
 * notifications so bound views refresh.
 */
using System;
using System.Windows.Input;
using Telvibex.Common.Language.Properties;
using Telvibex.Common.Wpf;
using Telvibex.MVVM;


namespace Telvibex.Common.App.UI.ViewModels
{
	public abstract class AppIndependentViewModel : BaseViewmodel
	{
		protected readonly string _softwareName;
		private ICommand _cmdActivateLicense;
		private ICommand _cmdDeutsch;
		private ICommand _cmdEnglisch;
		private ICommand _cmdResetLicense;
		/// <summary>
		/// Language value last passed to SetFlagImage; the language commands check whether it starts
		/// with "de" or "en" to disable the one already active.
		/// </summary>
		string _currentLanguage;
		System.Windows.Media.ImageSource _flagImage;
		private string _nutzungInfo;
		private string _plusInfo;
		private bool _verbindungOk;

		public AppIndependentViewModel(string softwareName, string language) : base(language)
		{
			// Runs first in the constructor, so FlagImage and _currentLanguage are filled from the
			// language argument before any binding reads them.
			SetFlagImage(language);
			_softwareName = softwareName;
		}


		public ICommand CmdActivateLicense
		{
			get
			{
				// Commands are created on first read and then reused, so every binding gets the
				// same instance.
				return _cmdActivateLicense ?? (_cmdActivateLicense =
							 new RelayCommand(CmdActivateLicense_Execute, CmdActivateLicense_CanExecute));
			}
		}


		public ICommand CmdDeutsch
		{
			get { return _cmdDeutsch ?? (_cmdDeutsch = new RelayCommand(CmdDeutsch_Execute, CmdDeutsch_CanExecute)); }
		}


		public ICommand CmdEnglisch
		{
			get
			{
				return _cmdEnglisch ?? (_cmdEnglisch = new RelayCommand(CmdEnglisch_Execute, CmdEnglisch_CanExecute));
			}
		}


		public ICommand CmdResetLicense
		{
			get
			{
				return _cmdResetLicense ?? (_cmdResetLicense =
							 new RelayCommand(CmdResetLicense_Execute, CmdResetLicense_CanExecute));
			}
		}


		public System.Windows.Media.ImageSource FlagImage
		{
			get { return _flagImage; }
			set
			{
				_flagImage = value;
				NotifyPropertyChanged(m => FlagImage);
			}
		}


		public bool IsUserLicense { get; set; }


		public string NutzungInfo
		{
			get { return _nutzungInfo; }
			set
			{
				_nutzungInfo = value;
				NotifyPropertyChanged(m => NutzungInfo);
			}
		}

		public Action OnActivateLicense { get; set; }

		public Func<bool?> OnIsLicenseActivated { get; set; }

		public Func<string, bool> OnLanguageChanged { get; set; }

		public Action OnResetLicense { get; set; }

		public string PlusInfo
		{
			get { return _plusInfo; }
			set
			{
				_plusInfo = value;
				NotifyPropertyChanged(m => PlusInfo);
			}
		}

		public string SoftwareName
		{
			get { return _softwareName; }
		}


		/// <summary>
		/// Derived from _verbindungOk alone with no backing field, so the VerbindungOk setter must
		/// raise its change notification by hand: Crimson while the connection is down, ForestGreen
		/// when it is up.
		/// </summary>
		public System.Windows.Media.Brush StateColorServerVerbindung
		{
			get
			{
				if (!_verbindungOk)
				{
					return System.Windows.Media.Brushes.Crimson;
				}

				return System.Windows.Media.Brushes.ForestGreen;
			}
		}

		public string UserFullName { get; set; }


		public bool VerbindungOk
		{
			get { return _verbindungOk; }
			set
			{
				_verbindungOk = value;
				NotifyPropertyChanged(m => VerbindungOk);
				NotifyPropertyChanged(m => StateColorServerVerbindung);
			}
		}


		public void UpdateServiceConnectionState(bool available)
		{
			VerbindungOk = available;
		}


		public void UpdateSoftwareVersionInfo(
			bool demoVersion,
			bool? vollVersionUnbegrenzt,
			bool plusUseable,
			string nutzungsZeitraum,
			string lizenzNehmer)
		{
			// Demo mode always sets PlusInfo to "plus"; in the full version PlusInfo is "plus"
			// only when plusUseable is true and null otherwise. vollVersionUnbegrenzt is not read
			// here.
			if (demoVersion)
			{
				NutzungInfo = Resources.DemoVersion;
				PlusInfo = "plus";
			}
			else
			{
				// Example: licensee "A" with period "P" gives the Vollversion text + " [A / " +
				// the nutzbar_bis_ text + " P]"; with a blank period the text ends " [A]".
				string tempInfo = Resources.Vollversion + " [" + lizenzNehmer;
				if(!string.IsNullOrWhiteSpace(nutzungsZeitraum))
					tempInfo += " / " + Resources.nutzbar_bis_ + " " + nutzungsZeitraum;
				
				tempInfo += "]";

				NutzungInfo = tempInfo;

				PlusInfo = plusUseable ? "plus" : null;
			}
		}


		private bool CmdDeutsch_CanExecute(object obj)
		{
			return !_currentLanguage.ToLower().StartsWith("de");
		}


		private void CmdDeutsch_Execute(object obj)
		{
			// A missing delegate gives null and a refusal gives false; in both cases the flag and
			// the remembered language stay as they were.
			bool? succedeed = OnLanguageChanged?.Invoke("de");
			if (succedeed == true)
			{
				SetFlagImage("de");
			}
		}


		private bool CmdEnglisch_CanExecute(object obj)
		{
			return !_currentLanguage.ToLower().StartsWith("en");
		}


		private void CmdEnglisch_Execute(object obj)
		{
			bool? succedeed = OnLanguageChanged?.Invoke("en");
			if (succedeed == true)
			{
				SetFlagImage("en");
			}
		}


		private bool CmdActivateLicense_CanExecute(object obj)
		{
			// Activation is offered while the licence is not known to be active, including when
			// the delegate is unset or returns null; reset is offered only when it returns true,
			// so exactly one of the two is enabled at a time.
			return OnIsLicenseActivated?.Invoke() != true;
		}


		private void CmdActivateLicense_Execute(object obj)
		{
			OnActivateLicense?.Invoke();
		}


		private bool CmdResetLicense_CanExecute(object obj)
		{
			return OnIsLicenseActivated?.Invoke() == true;
		}


		private void CmdResetLicense_Execute(object obj)
		{
			OnResetLicense?.Invoke();
		}


		private void SetFlagImage(string language)
		{
			// Any value starting with "de" in any case, such as "de-DE", gets the German flag and
			// every other value gets the UK flag; the raw value is stored, not a shortened code.
			if (language.ToLower().StartsWith("de"))
			{
				FlagImage = Images.GetBitmapImageFromResources(
					"/Telvibex.Common.App.UI;component/Resources/flag_germany.png");
			}
			else
			{
				FlagImage = Images.GetBitmapImageFromResources(
					"/Telvibex.Common.App.UI;component/Resources/flag_united_kingdom.png");
			}

			_currentLanguage = language;
		}
	}
}
