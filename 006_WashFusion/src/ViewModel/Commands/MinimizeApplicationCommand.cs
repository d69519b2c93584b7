using System;
using System.Windows;
using System.Windows.Input;

namespace WashFusion.ViewModel.Commands
{
    public class MinimizeApplicationCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raising CanExecuteChanged makes bound controls query again, so the minimise button turns
        /// off while the window is minimised.
        /// </summary>
        public void Execute(object parameter)
        {
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(object parameter)
        {
            return Application.Current.MainWindow.WindowState != WindowState.Minimized;
        }
    }
}
