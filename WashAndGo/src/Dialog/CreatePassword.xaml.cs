using System;
using System.Windows;
using WashFusion;

namespace WashAndGo.Dialog
{
    /// <summary>
    /// Asks for a new password twice and hands it to the caller's store when both entries match.
    /// </summary>
    public partial class CreatePassword
    {
        private readonly Action<string> store;

        private CreatePassword(Action<string> store)
        {
            InitializeComponent();
            this.store = store;
            Owner = Application.Current.MainWindow;
        }

        /// <summary>
        /// Sets the start password. True when a new one was stored, false when cancelled.
        /// </summary>
        public static bool SetPassword()
        {
            return Ask(password => App.Settings.Password = password);
        }

        /// <summary>
        /// Shows the dialog; store receives the new password on OK.
        /// </summary>
        internal static bool Ask(Action<string> store)
        {
            return new CreatePassword(store).ShowDialog() == true;
        }

        private void m_ok_Click(object sender, RoutedEventArgs e)
        {
            // An empty password or two different entries keep the dialog open with the hint.
            if (m_password.Password.Length == 0 || m_password.Password != m_repeat.Password)
            {
                m_error.Visibility = Visibility.Visible;
                return;
            }
            store(m_password.Password);
            DialogResult = true;
        }
    }
}
