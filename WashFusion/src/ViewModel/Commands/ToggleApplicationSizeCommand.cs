/*
 * Switches the main window between maximized and normal size, and its command can always run.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace WashFusion.ViewModel.Commands
{
    public class ToggleApplicationSizeCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Only Maximized goes to Normal. Normal and Minimized both go to Maximized.
            Application.Current.MainWindow.WindowState = Application.Current.MainWindow.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            // CanExecute returns true every time, so listeners that query it again still get true.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
