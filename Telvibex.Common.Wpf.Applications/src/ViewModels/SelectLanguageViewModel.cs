/*
 * Lets the user switch between English and German. Each command sets Language to a fixed culture
 * name and then closes the window through the IWinHandling given to the constructor. On the first
 * selection both commands are enabled; later, the command for the language already in use is
 * disabled. TranslationFinished is only stored here.
 */
using Telvibex.Common.Wpf.Interfaces;
using Telvibex.MVVM;
using System;
using System.Windows.Input;

namespace Telvibex.Common.Wpf.Applications.ViewModels
{
    public class SelectLanguageViewModel : BaseViewmodel
    {
        /// <summary>
        /// Fixed at construction, so a selection window opened for the first choice keeps both
        /// languages enabled for its whole life.
        /// </summary>
        private readonly bool _firstLanguageSelection;
        private IWinHandling _winHandling = null;

        private ICommand _cmdSelectLanguageEnglish = null;
        private ICommand _cmdSelectLanguageGerman = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="language">Die aktuelle Sprache</param>
        /// <param name="firstLanguageSelection">true, wenn die Sprache zum ersten Mal ausgewählt wird</param>
        /// <param name="winHandling">Zugriff auf das Fenster</param>
        /// <param name="translationFinished">true, wenn die Übersetzung abgeschlossen ist</param>
        public SelectLanguageViewModel(string language, bool firstLanguageSelection, IWinHandling winHandling, bool translationFinished)
        {
            _winHandling = winHandling;
            Language = language;
            _firstLanguageSelection = firstLanguageSelection;
            TranslationFinished = translationFinished;
        }

        /// <summary>
        /// Commando zur Auswahl der englischen Sprache
        /// </summary>
        public ICommand CmdSelectLanguageEnglish
        {
            get { return _cmdSelectLanguageEnglish ?? (_cmdSelectLanguageEnglish = new RelayCommand(CmdSelectLanguageEnglish_Execute, CmdSelectLanguageEnglish_CanExecute)); }
        }

        /// <summary>
        /// Commando zur Auswahl der deutschen Sprache
        /// </summary>
        public ICommand CmdSelectLanguageGerman
        {
            get { return _cmdSelectLanguageGerman ?? (_cmdSelectLanguageGerman = new RelayCommand(CmdSelectLanguageGerman_Execute, CmdSelectLanguageGerman_CanExecute)); }
        }

        /// <summary>
        /// Set by the constructor; neither command reads it.
        /// </summary>
        public bool TranslationFinished { get; set; }

        private bool CmdSelectLanguageEnglish_CanExecute(object obj)
        {
            // Lowercasing before the prefix test makes "EN-US" and "en-GB" both count as English,
            // so either disables this command once it is not the first selection.
            return (_firstLanguageSelection || !Language.ToLower().StartsWith("en"));
        }

        private void CmdSelectLanguageEnglish_Execute(object obj)
        {
            // Language is assigned before Close, so whoever handles the close already sees
            // "en-GB".
            Language = "en-GB";
            _winHandling.Close(true);
        }

        private bool CmdSelectLanguageGerman_CanExecute(object obj)
        {
            // Same rule as for English: a Language starting with "de" in any case disables German.
            return (_firstLanguageSelection || !Language.ToLower().StartsWith("de"));
        }

        private void CmdSelectLanguageGerman_Execute(object obj)
        {
            Language = "de-DE";
            _winHandling.Close(true);
        }
    }
}
