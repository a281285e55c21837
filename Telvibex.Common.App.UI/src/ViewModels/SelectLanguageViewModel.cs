/*
 * View model for the language selection window: each of its two commands writes a culture name
 * into the inherited Language property and then closes the window through IWinHandling with a true
 * result, so the chosen value is in Language once the window is gone. On the first selection both
 * buttons are enabled; later, the button for the language already in use is disabled.
 * TranslationFinished and SoftwareName are only held for binding.
 */
using System.Windows.Input;
using Telvibex.Common.Wpf.Interfaces;
using Telvibex.MVVM;
#pragma warning disable CS1591


namespace Telvibex.Common.App.UI.ViewModels
{
	/// <summary>
	/// ViewModel of select language view
	/// </summary>
	public class SelectLanguageViewModel : BaseViewmodel
	{
		/// <summary>
		/// True when the window is shown for the first time; it overrides the check against the
		/// current language so either choice can be confirmed.
		/// </summary>
		private readonly bool _firstLanguageSelection;
		private readonly IWinHandling _winHandling;
		private ICommand _cmdSelectLanguageEnglish;
		private ICommand _cmdSelectLanguageGerman;
		private readonly string _softwareName;


		/// <summary>
		/// Constructor of ViewModel of select language window
		/// </summary>
		/// <param name="language"></param>
		/// <param name="firstLanguageSelection">true if window is called for the first time</param>
		/// <param name="winHandling"></param>
		/// <param name="translationFinished"></param>
		/// <param name="softwareName"></param>
		public SelectLanguageViewModel(
			string language,
			bool firstLanguageSelection,
			IWinHandling winHandling,
			bool translationFinished,
			string softwareName)
		{
			_winHandling = winHandling;
			// Language must not be null, because both CanExecute methods call ToLower on it.
			Language = language;
			_firstLanguageSelection = firstLanguageSelection;
			TranslationFinished = translationFinished;
			_softwareName = softwareName;
		}


		public ICommand CmdSelectLanguageEnglish
		{
			get
			{
				return _cmdSelectLanguageEnglish
							 ?? (_cmdSelectLanguageEnglish = new RelayCommand(CmdSelectLanguageEnglish_Execute,
										 CmdSelectLanguageEnglish_CanExecute));
			}
		}


		public ICommand CmdSelectLanguageGerman
		{
			get
			{
				return _cmdSelectLanguageGerman
							 ?? (_cmdSelectLanguageGerman = new RelayCommand(CmdSelectLanguageGerman_Execute,
										 CmdSelectLanguageGerman_CanExecute));
			}
		}


		public bool TranslationFinished { get; set; }


		public string SoftwareName
		{
			get { return _softwareName; }
		}


		private bool CmdSelectLanguageEnglish_CanExecute(object obj)
		{
			// Example: with Language "en-GB" and not a first selection, English is disabled and
			// German enabled; on a first selection both stay enabled.
			return _firstLanguageSelection || !Language.ToLower().StartsWith("en");
		}


		private void CmdSelectLanguageEnglish_Execute(object obj)
		{
			// Language is set before Close so it already holds the chosen culture when the
			// window's result is returned.
			Language = "en-GB";
			_winHandling.Close(true);
		}


		private bool CmdSelectLanguageGerman_CanExecute(object obj)
		{
			return _firstLanguageSelection || !Language.ToLower().StartsWith("de");
		}


		private void CmdSelectLanguageGerman_Execute(object obj)
		{
			Language = "de-DE";
			_winHandling.Close(true);
		}
	}
}
