// Stand-in for the outside library AbDefault: AbDefault.ViewModel.Commands.ShowApplicationCommand.
using System;
using System.Windows;
using System.Windows.Input;

namespace AbDefault.ViewModel.Commands
{
    /// <summary>Shows the main window, restores it when minimised and brings it to the front.</summary>
    public class ShowApplicationCommand : ICommand
    {
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            Window window = Application.Current.MainWindow;
            if (window == null)
            {
                return;
            }
            window.Show();
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }
            window.Activate();
        }
    }
}
