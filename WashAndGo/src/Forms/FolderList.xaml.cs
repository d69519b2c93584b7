using System.Collections.Generic;
using System.Windows;
using FileFusion.Model.Mediator;
using WashFusion;
using View = FileFusion.Model.Enum.View;
using WinForms = System.Windows.Forms;

namespace WashAndGo.Forms
{
    /// <summary>
    /// A folder list of App.Settings, edited in place of the settings page: SearchExceptions and
    /// CleaningRange are this page with their own list.
    /// </summary>
    public partial class FolderList
    {
        private readonly List<string> folders;

        /// <param name="key">Start of the title and text keys: key.title and key.text</param>
        /// <param name="folders">The list in App.Settings; the page changes it directly</param>
        protected FolderList(string key, List<string> folders)
        {
            InitializeComponent();
            this.folders = folders;
            m_title.Text = App.Settings.GetTranslatedString(key + ".title");
            m_text.Text = App.Settings.GetTranslatedString(key + ".text");
            m_folders.ItemsSource = folders;
        }

        private void m_add_Click(object sender, RoutedEventArgs e)
        {
            WinForms.FolderBrowserDialog folderBrowserDialog = new WinForms.FolderBrowserDialog();
            // A cancelled dialog or a folder already in the list changes nothing.
            if (folderBrowserDialog.ShowDialog() == WinForms.DialogResult.OK && !folders.Contains(folderBrowserDialog.SelectedPath))
            {
                folders.Add(folderBrowserDialog.SelectedPath);
                m_folders.Items.Refresh();
            }
        }

        private void m_remove_Click(object sender, RoutedEventArgs e)
        {
            if (folders.Remove(m_folders.SelectedItem as string))
            {
                m_folders.Items.Refresh();
            }
        }

        private void m_back_Click(object sender, RoutedEventArgs e)
        {
            // The settings page is built anew, so it shows the stored settings.
            Mediator.Instance.NotifyColleagues(MediatorToken.ChangeView, View.Settings);
        }
    }
}
