// Stand-in for the outside library AbCommons (WPF part): AbCommons.Commands.RelayCommand.
using System;
using System.Windows.Input;

namespace AbCommons.Commands
{
    /// <summary>
    /// Command of a delegate. CanExecute is asked again whenever WPF's CommandManager suggests it
    /// (input, focus changes), so bound buttons enable and disable as their condition changes.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter) => execute(parameter);
    }
}
