using System;
using System.Windows;
using System.Windows.Input;

namespace WashFusion.ViewModel.Commands
{
    public class MinimizeApplicationCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Asking the bound controls again turns the minimise button off while the window is
        /// minimised; CommandManager asks again once it is restored.
        /// </summary>
        public void Execute(object parameter)
        {
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
            CommandManager.InvalidateRequerySuggested();
        }

        public bool CanExecute(object parameter)
        {
            // Once the main window has closed, WPF leaves MainWindow null; a requery must not throw then.
            return Application.Current.MainWindow?.WindowState != WindowState.Minimized;
        }
    }
}
