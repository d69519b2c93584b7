using System.Windows;
using WashFusion;

namespace WashAndGo.Dialog
{
    /// <summary>
    /// Asks for a password and checks it against the expected one.
    /// </summary>
    public partial class EnterPassword
    {
        private readonly string expected;

        private EnterPassword(string expected)
        {
            InitializeComponent();
            this.expected = expected;
            Owner = Application.Current.MainWindow;
        }

        /// <summary>
        /// Asks for the start password. True when it was entered correctly.
        /// </summary>
        public static bool AskForPassword()
        {
            return AskForPassword(App.Settings.Password);
        }

        /// <summary>
        /// Asks for a password. True when the entry equals expected, false when cancelled.
        /// </summary>
        public static bool AskForPassword(string expected)
        {
            return new EnterPassword(expected).ShowDialog() == true;
        }

        private void m_ok_Click(object sender, RoutedEventArgs e)
        {
            // A wrong entry keeps the dialog open with the hint; only cancel closes it unconfirmed.
            if (m_password.Password != expected)
            {
                m_error.Visibility = Visibility.Visible;
                m_password.Clear();
                return;
            }
            DialogResult = true;
        }
    }
}
