/*
 * Settings assistant dialog: the constructor copies the stored answers into its controls, and only
 * the OK handler writes them back and closes with true, so closing any other way changes no
 * setting.
 */
using System.Windows;
using WashFusion;

namespace WashAndGo.Dialog
{
    /// <summary>
    /// The settings assistant: asks the first-run questions, starting from the stored answers, and
    /// writes the answers to App.Settings on OK (ShowDialog then returns true).
    /// </summary>
    public partial class InitQuestions
    {
        public InitQuestions()
        {
            InitializeComponent();
            // The owner keeps the dialog in front of the main window.
            Owner = Application.Current.MainWindow;

            m_useBackups.IsChecked = App.Settings.UseBackups;
            m_closeBrowser.IsChecked = App.Settings.BrowserAction == CloseBrowser.Actions.CloseBrowser;
            m_closeEmailClient.IsChecked = App.Settings.EmailClientAction == CloseEmailClient.Actions.CLOSE_EMAIL_CLIENT;
            m_autoStart.IsChecked = App.Settings.StartSearchingOnStartUp;
            // The enum value, cast to int, selects the combo entry at the same position.
            m_protocols.SelectedIndex = (int) App.Settings.ProtocolsType;
        }

        private void m_ok_Click(object sender, RoutedEventArgs e)
        {
            App.Settings.UseBackups = m_useBackups.IsChecked == true;
            // Only a checked box (true) selects closing; unchecked or indeterminate (null) selects
            // ignoring.
            App.Settings.BrowserAction = m_closeBrowser.IsChecked == true ? CloseBrowser.Actions.CloseBrowser : CloseBrowser.Actions.IgnoreBrowser;
            App.Settings.EmailClientAction = m_closeEmailClient.IsChecked == true ? CloseEmailClient.Actions.CLOSE_EMAIL_CLIENT : CloseEmailClient.Actions.IGNORE_EMAIL_CLIENT;
            App.Settings.StartSearchingOnStartUp = m_autoStart.IsChecked == true;
            // The reverse cast of the combo position back to the enum.
            App.Settings.ProtocolsType = (Api.ProtocolsType) m_protocols.SelectedIndex;
            DialogResult = true;
        }
    }
}
