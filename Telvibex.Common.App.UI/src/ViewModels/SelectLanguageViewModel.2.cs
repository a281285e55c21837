/*
 * View model for a language-selection dialog. Each of its two commands sets Language to a fixed
 * culture string and then closes the window through IWinHandling, passing true. On a first
 * selection both commands are enabled. Later, the command whose prefix matches the current
 * Language is disabled, so only a real change can be picked. TranslationFinished and SoftwareName
 * are only exposed for binding.
 */
using Telvibex.Common.Wpf.Interfaces;
using System.Windows.Input;
using Telvibex.MVVM;

namespace Telvibex.Common.App.UI.ViewModels
{
    public class SelectLanguageViewModel : BaseViewmodel
    {
        private ICommand _cmdSelectLanguageEnglish;
        private ICommand _cmdSelectLanguageGerman;
        private readonly bool _firstLanguageSelection;
        private readonly IWinHandling _winHandling;
        private readonly string _softwareName;

        public SelectLanguageViewModel(string language, bool firstLanguageSelection, IWinHandling winHandling, bool translationFinished, string softwareName)
        {
            _winHandling = winHandling;
            // Both CanExecute checks call ToLower on Language, so a null value throws once they
            // are queried.
            Language = language;
            _firstLanguageSelection = firstLanguageSelection;
            TranslationFinished = translationFinished;
            _softwareName = softwareName;
        }

        public ICommand CmdSelectLanguageEnglish
        {
            get { return _cmdSelectLanguageEnglish ?? (_cmdSelectLanguageEnglish = new RelayCommand(CmdSelectLanguageEnglish_Execute, CmdSelectLanguageEnglish_CanExecute)); }
        }

        public ICommand CmdSelectLanguageGerman
        {
            get { return _cmdSelectLanguageGerman ?? (_cmdSelectLanguageGerman = new RelayCommand(CmdSelectLanguageGerman_Execute, CmdSelectLanguageGerman_CanExecute)); }
        }

        public bool TranslationFinished { get; set; }

        public string SoftwareName
        {
            get { return _softwareName; }
        }

        // ReSharper disable once UnusedParameter.Local
        private bool CmdSelectLanguageEnglish_CanExecute(object obj)
        {
            // Example: on a later selection with Language "en-US", "en-us" starts with "en", so
            // English is disabled while German stays enabled.
            return _firstLanguageSelection || !Language.ToLower().StartsWith("en");
        }

        private void CmdSelectLanguageEnglish_Execute(object obj)
        {
            // Language is set before Close runs, so it already holds the choice when the window
            // closes.
            Language = "en-GB";
            _winHandling.Close(true);
        }

        // ReSharper disable once UnusedParameter.Local
        private bool CmdSelectLanguageGerman_CanExecute(object obj)
        {
            // This mirrors the English check: on a later selection with "de-AT", German is
            // disabled.
            return _firstLanguageSelection || !Language.ToLower().StartsWith("de");
        }

        private void CmdSelectLanguageGerman_Execute(object obj)
        {
            Language = "de-DE";
            _winHandling.Close(true);
        }
    }
}
