using System.Windows;

namespace FileFusion.View.Windows
{
    /// <summary>
    /// Interaction logic for ReminderPopup.xaml: tells what FileFusion saved or can save.
    /// </summary>
    public partial class ReminderPopup : Window
    {
        public ReminderPopup()
        {
            InitializeComponent();
            // Started by the reminder task, the main window stays hidden: then closing the popup ends the program.
            Closed += (sender, e) =>
            {
                if (Application.Current.MainWindow?.IsVisible != true) Application.Current.Shutdown();
            };
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
