using System;
using System.Reflection;
using System.Windows.Input;

namespace Telvibex.MVVM
{
    /// <summary>
    /// Command that hands Execute and CanExecute on to the given delegates; without a CanExecute
    /// delegate the command can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// WPF's CommandManager (PresentationCore) asks the bound controls to re-query CanExecute;
        /// this assembly has no WPF reference, so its RequerySuggested event is found at run time
        /// when WPF is loaded.
        /// </summary>
        private static readonly EventInfo RequerySuggested =
            Type.GetType("System.Windows.Input.CommandManager, PresentationCore")?.GetEvent("RequerySuggested");

        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => RequerySuggested?.AddEventHandler(null, value);
            remove => RequerySuggested?.RemoveEventHandler(null, value);
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);
    }
}
