// Stand-in for the outside library AbDefault: AbDefault.ViewModel.Commands.CloseApplicationCommand.
using System;
using System.Windows;
using System.Windows.Input;

namespace AbDefault.ViewModel.Commands
{
    /// <summary>Closes the main window.</summary>
    public class CloseApplicationCommand : ICommand
    {
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => Application.Current.MainWindow?.Close();
    }
}
