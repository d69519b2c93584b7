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
            return Application.Current.MainWindow.WindowState != WindowState.Minimized;
        }
    }
}
