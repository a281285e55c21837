using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telvibex.Common.App.UI.Views;
using Telvibex.Common.Language.Properties;
using Telvibex.Constants;
using Telvibex.Datamodel.Common;
using Telvibex.Datamodel.CustomerRelation;
using Telvibex.Interfaces;
using Telvibex.LoggingService;
using Telvibex.MVVM;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Prism.Events;

namespace Telvibex.Common.App.UI.ViewModels
{
	public abstract class CommonAppMainViewModel : BaseViewmodel, IDisposable, ILogContent
	{
		#region construction
		public CommonAppMainViewModel()
		{
			_eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
			_loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
			_eventAggregator.GetEvent<SoftwareUsingEvent>().Subscribe(OnSoftwareUsing);
			_eventAggregator.GetEvent<LicenseActivationEvent>().Subscribe(OnLicenseActivation);
		}

		public CommonAppMainViewModel(string language)
			: base(language)
		{
			_eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
			_loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
			_eventAggregator.GetEvent<SoftwareUsingEvent>().Subscribe(OnSoftwareUsing);
			_eventAggregator.GetEvent<LicenseActivationEvent>().Subscribe(OnLicenseActivation);
		}
		#endregion

		#region enumeration

		public enum ETypeOfUsing
		{
			Demo = 1,
			ZeitlichBegrenzt = 2,
			ZeitlichUnbegrenzt = 3,
			PlusZeitlichBegrenzt = 4,
			PlusZeitlichUnbegrenzt = 5
		}
		#endregion

		#region public properties

		public ICommand CmdExitApplication
		{
			get
			{
				return _cmdExitApplication ?? (_cmdExitApplication = new RelayCommand(CmdExitApplication_Execute));
			}
		}

		public ICommand CmdInfoAbout =>
			_cmdInfoAbout ?? (_cmdInfoAbout = new RelayCommand(CmdInfoAbout_Execute));
		
		public ICommand CmdLocalHelp
		{
			get
			{
				return _cmdLocalHelp ?? (_cmdLocalHelp = new RelayCommand(CmdLocalHelp_Execute));
			}
		}

		public ICommand CmdLocalHelpHandelsProdukteDb
		{
			get
			{
				return _cmdLocalHelpHandelsProdukteDb ?? (_cmdLocalHelpHandelsProdukteDb = new RelayCommand(CmdLocalHelpHandelsProdukteDb_Execute));
			}
		}

		public ICommand CmdOptions
		{
			get
			{
				return _cmdOptions ?? (_cmdOptions = new RelayCommand(CmdOptions_Execute, CmdOptions_CanExecute));
			}
		}
		public ICommand CmdSetScale100Percent
		{
			get
			{
				return _cmdSetScale100Percent ?? (_cmdSetScale100Percent = new RelayCommand(CmdSetScale100Percent_Execute, CmdSetScale100Percent_CanExecute));
			}
		}

		public string CopyRightText { get; set; }

		public string FirmInfo
		{
			get => _firmInfo;
			set
			{
				_firmInfo = value;
				NotifyPropertyChanged(m => FirmInfo);
			}
		}

		public bool IsDebugConfiguration
		{
			get
			{
#if DEBUG
				return true;
#else
				return false;
#endif
			}
		}

		public bool IsUserLicense
		{
			get => _isUserLicense;
			set
			{
				_isUserLicense = value;
				NotifyPropertyChanged(m => IsUserLicense);
			}
		}

		public bool LicenseActivated => _licenseActivated;

		public string NutzungInfo
		{
			get => _nutzungInfo;
			set
			{
				_nutzungInfo = value;
				NotifyPropertyChanged(m => NutzungInfo);
			}
		}

		public string PlusInfo
		{
			get => _plusInfo;
			set
			{
				_plusInfo = value;
				NotifyPropertyChanged(m => PlusInfo);
			}
		}

		public double Scale
		{
			get => _scale;
			set => SetField(ref _scale, value);
		}

		public ImageSource SoftwareImage
		{
			get
			{
				if (_softwareName == Apps.SoftwareNamePolSelec)
				{
					var decoder = new PngBitmapDecoder(new Uri(@"pack://application:,,,/PolSelec.Ui;component/Resources/PolSelec64x64.png"), BitmapCreateOptions.None, BitmapCacheOption.None);
					return decoder.Frames[0];
				}

				if (_softwareName == Apps.SoftwareNamePolTolerances)
				{
					var decoder = new PngBitmapDecoder(new Uri(@"pack://application:,,,/PolTolerances.Ui;component/Resources/PolTolerances64x64.png"), BitmapCreateOptions.None, BitmapCacheOption.None);
					return decoder.Frames[0];
				}

				if (_softwareName == Apps.SoftwareNamePolTolerancesAC)
				{
					var decoder = new PngBitmapDecoder(new Uri(@"pack://application:,,,/Telvibex.PolTolerancesAc.Ui;component/Resources/PolTolerancesAC64x64.png"), BitmapCreateOptions.None, BitmapCacheOption.None);
					return decoder.Frames[0];
				}

				if (_softwareName == Apps.SoftwareNamePolCycleTime)
				{
					var decoder = new PngBitmapDecoder(new Uri(@"pack://application:,,,/PolCycleTime.Ui;component/Resources/PolCycleTime64x64.png"), BitmapCreateOptions.None, BitmapCacheOption.None);
					return decoder.Frames[0];
				}

				if (_softwareName == Apps.SoftwareNamePolPartDesign)
				{
					var decoder = new PngBitmapDecoder(new Uri(@"pack://application:,,,/PolPartDesign.Wpf.Resources;component/Resources/PolPartDesign64x64.png"), BitmapCreateOptions.None, BitmapCacheOption.None);
					return decoder.Frames[0];
				}

				return null;
			}
		}

		public string SoftwareName => _softwareName;

	    public string SoftwareTitle
	    {
	        get
	        {
                if (_softwareName == Apps.SoftwareNamePolSelec)
                    return Resources.TitelPolSelec;
                if (_softwareName == Apps.SoftwareNamePolTolerances)
                    return Resources.TitelPolTolerances;
                if (_softwareName == Apps.SoftwareNamePolTolerancesAC)
                    return Resources.TitelPolTolerancesAC;
                if (_softwareName == Apps.SoftwareNamePolCycleTime)
                    return Resources.TitelPolCycleTime;
                if (_softwareName == Apps.SoftwareNamePolPartDesign)
                    return Resources.TitelPolPartDesign;
                if (_softwareName == Apps.SoftwareNamePolPlastics)
                    return Resources.TitelPolPlastics;
                return null;
            }
        }

		public string UserFullName
		{
			get => _userFullName;
			set 
			{
				_userFullName = value;
				NotifyPropertyChanged(m => UserFullName);
			}
		}
		#endregion

		#region public methodes

		public ETypeOfUsing GetTypeOfUsing(SoftwareNutzung swNutzung)
		{
			try
			{
				if (swNutzung.Registrierung == null)
					return ETypeOfUsing.Demo;

				var unlimited = swNutzung.IsForUnlimitedUsing();
				if (swNutzung.TypeOfUsing == SoftwareNutzung.ETypeOfUsing.Demo)
					return ETypeOfUsing.Demo;

				if (swNutzung.VersionOfSoftware.SoftwareKomponenten.Any())
					return unlimited ? ETypeOfUsing.PlusZeitlichUnbegrenzt : ETypeOfUsing.PlusZeitlichBegrenzt;

				return unlimited ? ETypeOfUsing.ZeitlichUnbegrenzt : ETypeOfUsing.ZeitlichBegrenzt;
			}
			catch (Exception e)
			{
				_loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
				return ETypeOfUsing.Demo;
			}
		}

		public void Init(string softwareName, bool licenseActivated)
		{
			try
			{
				_softwareName = softwareName;
				_licenseActivated = licenseActivated;
			}
			catch (Exception e)
			{
				_loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
			}
		}

		public int ReadTraces(bool useLocalTraces, ref string[] traces)
		{
			var path = LoggingService.LoggingService.GetFileAppenderFilePath();
			if (string.IsNullOrEmpty(path))
			{
				traces = null;
				return -1;
			}

			string readError = null;
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			traces = TextFileHelper.ReadCurrentLinesFromTextfile(path, null, Encoding.GetEncoding(1252), ref readError);
			return 0;
		}
		
		#endregion
		
		#region protected methodes

		protected virtual void CmdLocalHelp_Execute(object obj)
		{ }

		protected virtual void CmdLocalHelpHandelsProdukteDb_Execute(object obj)
		{ }
		
		protected virtual void CmdOptions_Execute(object obj)
		{ }
		#endregion

		#region private methodes

		private void CmdExitApplication_Execute(object obj)
		{
			Application.Current.MainWindow?.Close();
		}

		private void CmdInfoAbout_Execute(object obj)
		{
			var messageBox = new InfoAboutWindow();
			var viewModel = obj as CommonAppMainViewModel;
			messageBox.DataContext = viewModel;
			messageBox.Owner = Application.Current.MainWindow;
			messageBox.Language = Application.Current.MainWindow?.Language;
			messageBox.ShowDialog();
		}

		private bool CmdOptions_CanExecute(object obj)
		{
			return true;
		}

		private bool CmdSetScale100Percent_CanExecute(object obj)
		{
			return Math.Abs(Scale - 1) > 0.001;
		}

		private void CmdSetScale100Percent_Execute(object obj)
		{
			Scale = 1;
			_eventAggregator.GetEvent<ZoomChangedEvent>()?.Publish(
				new PayloadZoomChanged {ZoomInPercent = 1});
		}

		private Registrierung.EApplication? GetTypeOfApplication(AppUserSettings userSettings)
		{
			if (userSettings == null || userSettings.SoftwareNutzung == null || userSettings.SoftwareNutzung.Registrierung == null)
			{
				if (_softwareName == @"PolSelec")
					return Registrierung.EApplication.PolSelec;
				if (_softwareName == @"PolTolerances")
					return Registrierung.EApplication.PolTolerances;
				if (_softwareName == @"PolTolerances-AC")
					return Registrierung.EApplication.PolTolerancesAc;
				if (_softwareName == @"PolCycleTime")
					return Registrierung.EApplication.PolCycleTime;
				if (_softwareName == @"PolPartDesign")
					return Registrierung.EApplication.PolPartDesign;
				return null;
			}
			return userSettings.SoftwareNutzung.Registrierung.RegisterForApplication;
		}

		private void OnLicenseActivation(PayloadLicensActivation obj)
		{
			try
			{
				if (obj == null || obj.SwNutzung == null)
					return;

				UpdateUsingInformations(obj.SwNutzung);
				UpdatePlusInfo(obj.SwNutzung);
			}
			catch (Exception e)
			{
				_loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
			}
		}
		private void OnSoftwareUsing(PayloadSoftwareUsing obj)
		{
			try
			{
				if (obj == null || obj.SwNutzung == null)
				{
					UserFullName = string.Empty;
					return;
				}

				UpdateUsingInformations(obj.SwNutzung);
				UpdatePlusInfo(obj.SwNutzung);
			}
			catch (Exception e)
			{
				_loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
			}
		}

		private void UpdatePlusInfo(SoftwareNutzung swNutzung)
		{
			var typeOfUsing = GetTypeOfUsing(swNutzung);
			PlusInfo = typeOfUsing == ETypeOfUsing.PlusZeitlichBegrenzt ||
					   typeOfUsing == ETypeOfUsing.PlusZeitlichUnbegrenzt || 
						typeOfUsing == ETypeOfUsing.Demo ? "plus" : string.Empty;
		}

		private void UpdateUsingInformations(SoftwareNutzung swNutzung)
		{
			try
			{
				if (swNutzung.Registrierung == null)
				{
					NutzungInfo = Resources.DemoVersion;
					IsUserLicense = false;
					return;
				}

				UserFullName = swNutzung.Registrierung.GetKundenKontaktInfoByKontext(KontaktInfo.ETypKontext.Software).Person.FullName;
				IsUserLicense = true;
				var nutzungInfo = swNutzung.IsForUnlimitedUsing() ? Resources.Unbegrenzt : $"{swNutzung.BegrenztVon:d}...{swNutzung.BegrenztBis:d}";
				if (swNutzung.TypeOfUsing == SoftwareNutzung.ETypeOfUsing.Demo)
					nutzungInfo = Resources.DemoVersion;

				NutzungInfo = nutzungInfo;
				FirmInfo = swNutzung.Registrierung.Kunde.GetFirmName();
			}
			catch (Exception e)
			{
				_loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
			}
		}
		#endregion

		#region delegates

		public delegate void ScaleTo100Percent();
		#endregion

		#region fields

		protected IEventAggregator _eventAggregator;
		protected ILoggingService _loggingService;

		private ICommand _cmdExitApplication;
		private ICommand _cmdInfoAbout;		
		private ICommand _cmdLocalHelp;
		private ICommand _cmdLocalHelpHandelsProdukteDb;
		private ICommand _cmdOptions;
		private ICommand _cmdSetScale100Percent;

		private string _firmInfo;
		private bool _isUserLicense;
		private bool _licenseActivated;
		private string _nutzungInfo;
		private string _plusInfo;
		private double _scale = 1;
		private string _softwareName;
		private string _userFullName;
		#endregion
	}
}
