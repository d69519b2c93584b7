/*
 * Backs a settings page by copying values between the page's controls and the shared App.Settings
 * object. The constructor and every LanguageChanged event run setLang, which fills all labels and
 * refills each combo box with translated entries, then calls Update to select the entries and
 * checks that match App.Settings. Update runs again when the control loads and after the setup
 * assistant succeeds. Each handler writes one user change straight back to App.Settings. Most
 * combo boxes map a list position to a stored value with a fixed offset, so the order in which
 * setLang adds items is part of that mapping.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FileFusion.View.Windows;
using GuiUtils;
using Shredder;
using WashAndGo.Dialog;
using WashFusion;
using WinForms = System.Windows.Forms;

namespace WashAndGo.Forms
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings
    {
        public Settings()
        {
            InitializeComponent();

            // The lambda ignores the event arguments; each language change rebuilds all texts and
            // lists, and through setLang also reselects every control from App.Settings.
            App.Settings.LanguageChanged += (e, o) => setLang();

            // Runs once at construction so the page has text before the first language change.
            setLang();
        }

        public void ScrollToBackupBehaviour()
        {
            // The offset is a fixed device-independent value that does not follow the layout, so
            // moving sections in the XAML changes what comes into view.
            m_settingsScrollViewer.ScrollToVerticalOffset(410);
        }

        private void setLang()
        {
            // Any exception in a translation lookup or list fill skips the remaining steps, the
            // final Update included, and is swallowed, so the page keeps whatever was set up
            // before the failure.
            try
            {
                //Start Dialog Text                                           
                m_AssistentTitle.Text = App.Settings.GetTranslatedString("dlg.forms.settings.assistenttitle");
                m_AssistentText.Text =  App.Settings.GetTranslatedString("dlg.forms.settings.assistenttext");

                m_cleanSelectionTitle.Text = App.Settings.GetTranslatedString("dlg.forms.settings.cleanselection.title");
                m_cleanSelectionText.Text = App.Settings.GetTranslatedString("dlg.forms.settings.cleanselection.text");

                m_searchExceptionTitle.Text = App.Settings.GetTranslatedString("dlg.forms.settings.searchexception.title");
                m_searchExceptionText.Text = App.Settings.GetTranslatedString("dlg.forms.settings.searchexception.text");

                m_deleteMethodeTitle.Text =App.Settings.GetTranslatedString("dlg.forms.settings.deletemethode.title");
                m_deleteMethodeText.Text = App.Settings.GetTranslatedString("dlg.forms.settings.deletemethode.text");

                m_backupsTitle.Text = App.Settings.GetTranslatedString("dlg.forms.settings.backups.title");
                m_backupsInfo.Text = App.Settings.GetTranslatedString("dlg.forms.settings.backups.info");
                m_createBackupsText.Text = App.Settings.GetTranslatedString("dlg.forms.settings.create.backups");
                m_backupTimeText.Text = App.Settings.GetTranslatedString("dlg.forms.settings.backup.time");
                m_backupSizeText.Text = App.Settings.GetTranslatedString("dlg.forms.settings.backup.size");


                m_passwordTitle.Text =  App.Settings.GetTranslatedString("dlg.forms.settings.password.title");
                m_passwordInfo.Text = App.Settings.GetTranslatedString("dlg.forms.settings.password.info");

                m_browserTitle.Text = App.Settings.GetTranslatedString("dlg.forms.settings.browser.title");

                m_emlTitle.Text = App.Settings.GetTranslatedString("dlg.forms.settings.eml.title");

                m_protocolsTitle.Text = App.Settings.GetTranslatedString("dlg.forms.settings.protocols.title");

                m_showEmlDialogText.Text = App.Settings.GetTranslatedString("forms.settings.show.browsers.dlg");

                m_showBrowserDialogText.Text = App.Settings.GetTranslatedString("forms.settings.show.browsers.dlg");

                m_logs_text.Text = App.Settings.GetTranslatedString("forms.settings.logs");

                m_autoStartTitle.Text = App.Settings.GetTranslatedString("dlg.forms.settings.autostart.title");
                m_autoStartText.Text = App.Settings.GetTranslatedString("dlg.forms.settings.autostart.text");
                //End Dialog text & title



                //Start Dialog Text   & Comboboxitems
                m_deleteMethodeComboBox.Items.Clear();
                // Position matters: Update selects index DeleteMethod - 1 and the selection
                // handler stores index + 1, so this first item stands for enum value 1 and the
                // eighth for value 8. The order of these eight items has to match the order of the
                // Shredder.Shredder.DeleteMethods values.
                m_deleteMethodeComboBox.Items.Add(new Controls.DeleteMethodesItem
                {
                    Title = App.Settings.GetTranslatedString("deleteMethode.fast.title"),
                    Text = App.Settings.GetTranslatedString("deleteMethode.fast.text")
                });
                m_deleteMethodeComboBox.Items.Add(new Controls.DeleteMethodesItem
                {
                    Title = App.Settings.GetTranslatedString("deleteMethode.gost.title"),
                    Text = App.Settings.GetTranslatedString("deleteMethode.gost.text")
                });
                m_deleteMethodeComboBox.Items.Add(new Controls.DeleteMethodesItem
                {
                    Title = App.Settings.GetTranslatedString("deleteMethode.dode.title"),
                    Text = App.Settings.GetTranslatedString("deleteMethode.dode.text")
                });
                m_deleteMethodeComboBox.Items.Add(new Controls.DeleteMethodesItem
                {
                    Title = App.Settings.GetTranslatedString("deleteMethode.dodece.title"),
                    Text = App.Settings.GetTranslatedString("deleteMethode.dodece.text")
                });
                m_deleteMethodeComboBox.Items.Add(new Controls.DeleteMethodesItem
                {
                    Title = App.Settings.GetTranslatedString("deleteMethode.bruce.schneider.title"),
                    Text = App.Settings.GetTranslatedString("deleteMethode.bruce.schneider.text")
                });
                m_deleteMethodeComboBox.Items.Add(new Controls.DeleteMethodesItem
                {
                    Title = App.Settings.GetTranslatedString("deleteMethode.vsitr.title"),
                    Text = App.Settings.GetTranslatedString("deleteMethode.vsitr.text")
                });
                m_deleteMethodeComboBox.Items.Add(new Controls.DeleteMethodesItem
                {
                    Title = App.Settings.GetTranslatedString("deleteMethode.peter.gutmann.title"),
                    Text = App.Settings.GetTranslatedString("deleteMethode.peter.gutmann.text")
                });
                m_deleteMethodeComboBox.Items.Add(new Controls.DeleteMethodesItem
                {
                    Title = App.Settings.GetTranslatedString("deleteMethode.normal.title"),
                    Text = App.Settings.GetTranslatedString("deleteMethode.normal.text")
                });

                // Position maps to stored weeks with an offset of 1: picking the item at index 2
                // stores SaveBackups = 3, and Update turns 3 back into index 2.
                m_saveBackupsFor.Items.Clear();
                m_saveBackupsFor.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.weeks.1"));
                m_saveBackupsFor.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.weeks.2"));
                m_saveBackupsFor.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.weeks.3"));
                m_saveBackupsFor.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.weeks.4"));

                // Unlike the other lists, index and stored value are the same here, so the item at
                // index 4 stores MaxFileSizeInGB = 4.
                m_maxFileSize.Items.Clear();
                m_maxFileSize.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.file.size.0"));
                m_maxFileSize.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.file.size.1"));
                m_maxFileSize.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.file.size.2"));
                m_maxFileSize.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.file.size.3"));
                m_maxFileSize.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.file.size.4"));
                m_maxFileSize.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.file.size.5"));

                // Update selects this list by the integer value of BrowserAction, while the
                // selection handler identifies the choice by its text, so both the order and the
                // texts have to agree with the enum.
                m_browserAction.Items.Clear();
                m_browserAction.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.browser.ignore"));
                m_browserAction.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.browser.close"));

                m_emlAction.Items.Clear();
                m_emlAction.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.eml.ignore"));
                m_emlAction.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.eml.close"));

                // The selection handler maps indices 0, 1 and 2 to PDF, TEXT and NONE, and Update
                // selects by the integer value of ProtocolsType, so these three items have to keep
                // this order.
                m_protocolsAction.Items.Clear();
                m_protocolsAction.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.washandgo.pdf"));
                m_protocolsAction.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.washandgo.text"));
                m_protocolsAction.Items.Add(App.Settings.GetTranslatedString("dlg.forms.settings.washandgo.noprotocol"));

                // Must come after the lists are refilled: clearing Items leaves a combo box with
                // nothing selected, and Update restores the selections from App.Settings.
                Update();
                //End Text & Combobox
            }
            catch
            {
            }
        }

        private void Link_Assistent(object sender, RoutedEventArgs routedEventArgs)
        {
            var initQuestions = new InitQuestions();
            // ShowDialog returns a nullable bool, so closing or cancelling (false or null) leaves
            // DoInitQuestions unchanged.
            if (initQuestions.ShowDialog() == true)
            {
                App.Settings.DoInitQuestions = false;
                // Reselects every control so the page shows the App.Settings values as they stand
                // once the assistant has closed.
                Update();
            }
        }

        private void m_searchExceptionLink_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            MainWindow.SwitchToDialog(new SearchExceptions());
        }

        private void Update()
        {
            // Reverses the offset used when storing the choice, so for example DeleteMethod 3
            // selects index 2.
            m_deleteMethodeComboBox.SelectedIndex = (int) App.Settings.DeleteMethod - 1;
            // Setting IsChecked raises m_useBackups_Checked or m_useBackups_Unchecked when the
            // value changes, which also enables or dims the backup controls during loading.
            m_useBackups.IsChecked = App.Settings.UseBackups;
            m_saveBackupsFor.SelectedIndex = App.Settings.SaveBackups - 1;
            // Both SelectedIndex assignments above raise SelectionChanged, whose handlers write
            // back the same value they were given.
            m_maxFileSize.SelectedIndex = App.Settings.MaxFileSizeInGB;

            m_browserAction.SelectedIndex = (int ) App.Settings.BrowserAction;
            m_protocolsAction.SelectedIndex = (int) App.Settings.ProtocolsType;
            m_emlAction.SelectedIndex = (int ) App.Settings.EmailClientAction;

            m_showBrowserDialog.IsChecked = App.Settings.ShowBrowserActionDialog;
            m_showEmlDialog.IsChecked = App.Settings.ShowEmailClientActionDialog;
            m_autoStart.IsChecked = App.Settings.StartSearchingOnStartUp;

            // Both password sections switch between edit and create buttons according to whether
            // the matching password is set.
            checkPassword();
            checkBackupPassword();
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Update();
        }

        private void checkPassword()
        {
            // Only one of the two button groups is visible at a time: Edit when a password exists,
            // New when none does.
            if (App.Settings.HasPassword)
            {
                m_passwordEdit.Visibility = Visibility.Visible;
                m_passwordNew.Visibility = Visibility.Collapsed;
            }
            else
            {
                m_passwordEdit.Visibility = Visibility.Collapsed;
                m_passwordNew.Visibility = Visibility.Visible;
            }
        }

        private void checkBackupPassword()
        {
            // Works like checkPassword, but for the backup password and its own pair of panels.
            if (App.Settings.HasBackupPassword)
            {
                m_backupPasswordEdit.Visibility = Visibility.Visible;
                m_backupPasswordNew.Visibility = Visibility.Collapsed;
            }
            else
            {
                m_backupPasswordEdit.Visibility = Visibility.Collapsed;
                m_backupPasswordNew.Visibility = Visibility.Visible;
            }
        }


        private void m_deleteMethodeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A SelectedIndex of -1 happens when Items.Clear in setLang removes the selection; the
            // check keeps that from being stored as value 0.
            if (m_deleteMethodeComboBox.SelectedIndex != -1)
            {
                // Adds 1 after the cast, so index 0 stores enum value 1, matching the item order
                // built in setLang.
                App.Settings.DeleteMethod = (Shredder.Shredder.DeleteMethods) m_deleteMethodeComboBox.SelectedIndex + 1;
            }
        }

        private void m_useBackups_Checked(object sender, RoutedEventArgs e)
        {
            // Writes the setting and re-enables the backup time, size and password controls,
            // restoring full opacity on their panels.
            App.Settings.UseBackups = true;

            m_saveBackupsFor.IsEnabled = true;
            m_maxFileSize.IsEnabled = true;

            m_backupPasswordChange.IsEnabled = true;
            m_backupPasswordCreate.IsEnabled = true;
            m_backupPasswordDelete.IsEnabled = true;
            m_backupTimePanel.Opacity = 1;
            m_backupSizePanel.Opacity = 1;
            m_backupPasswordPanel.Opacity = 1;
        }

        private void m_useBackups_Unchecked(object sender, RoutedEventArgs e)
        {
            // Disables the same controls and dims their panels to opacity 0.2, so the backup
            // options stay visible but cannot be used.
            App.Settings.UseBackups = false;

            m_saveBackupsFor.IsEnabled = false;
            m_maxFileSize.IsEnabled = false;

            m_backupPasswordChange.IsEnabled = false;
            m_backupPasswordCreate.IsEnabled = false;
            m_backupPasswordDelete.IsEnabled = false;
            m_backupTimePanel.Opacity = 0.2;
            m_backupSizePanel.Opacity = 0.2;
            m_backupPasswordPanel.Opacity = 0.2;
        }

        private void m_saveBackupsFor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores the -1 that comes from clearing the list, which would otherwise store 0
            // weeks.
            if (m_saveBackupsFor.SelectedIndex != -1)
            {
                App.Settings.SaveBackups = m_saveBackupsFor.SelectedIndex + 1;
            }
        }

        private void m_maxFileSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_maxFileSize.SelectedIndex != -1)
            {
                // The index is stored unchanged, with no offset, as Update expects.
                App.Settings.MaxFileSizeInGB = m_maxFileSize.SelectedIndex;
            }
        }

        private void m_passwordCreate_Click(object sender, RoutedEventArgs e)
        {
            // Only a successful SetPassword updates the view; a cancelled dialog leaves the
            // buttons as they were.
            if (CreatePassword.SetPassword())
            {
                checkPassword();
            }
        }

        private void m_passwordChange_Click(object sender, RoutedEventArgs e)
        {
            if (CreatePassword.SetPassword())
            {
                checkPassword();
            }
        }

        private void m_passwordDelete_Click(object sender, RoutedEventArgs e)
        {
            // The user has to confirm the current password before it is cleared; an empty string
            // is what makes HasPassword read as unset to checkPassword.
            if (EnterPassword.AskForPassword())
            {
                App.Settings.Password = string.Empty;
                checkPassword();
            }
        }

        private void Link_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            MainWindow.SwitchToDialog(new CleaningRange());
        }

        private void m_backupPasswordCreate_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            // Like the main password, the view changes only when SetPassword reports success.
            if (CreateBackupPassword.SetPassword())
            {
                checkBackupPassword();
            }
        }

        private void m_backupPasswordChange_Click(object sender, RoutedEventArgs e)
        {
            if (CreateBackupPassword.SetPassword())
            {
                checkPassword();
            }
        }

        private void m_backupPasswordDelete_Click(object sender, RoutedEventArgs e)
        {
            // The stored backup password is passed in so the entered value is checked against it
            // rather than against the main password.
            if (EnterPassword.AskForPassword(App.Settings.BackupPassword))
            {
                App.Settings.BackupPassword = string.Empty;
                checkBackupPassword();
            }
        }

        private void m_logs_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            // The log file lies in the program's data folder, where AbstractApplication writes it.
            var path = AbCommons.Helper.ApplicationPathHelper.GetApplicationDataPath(App.AppInformation);
            // Makes sure the path ends with a separator before it is passed to
            // Helper.CreateProcess.
            if (!path.EndsWith("/"))
            {
                path += @"\";
            }
            Helper.CreateProcess(path);
        }

        /// <summary>
        /// Stores the checkbox state right away; the Unchecked handler below does the reverse.
        /// </summary>
        private void m_showBrowserDialog_Checked(object sender, RoutedEventArgs e)
        {
            App.Settings.ShowBrowserActionDialog = true;
        }

        private void m_showBrowserDialog_Unchecked(object sender, RoutedEventArgs e)
        {
            App.Settings.ShowBrowserActionDialog = false;
        }

        private void m_setBackupFolder_Click(object sender, RoutedEventArgs e)
        {
            using WinForms.FolderBrowserDialog folderBrowserDialog = new WinForms.FolderBrowserDialog();

            // The dialog opens at the current backup folder, and the using declaration disposes it
            // when the method returns.
            folderBrowserDialog.SelectedPath = App.Settings.BackupFolder;

            // Only OK stores the chosen path; cancelling keeps the existing BackupFolder.
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                App.Settings.BackupFolder = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Stores the e-mail client dialog choice the same way as the browser dialog checkbox.
        /// </summary>
        private void m_showEmlDialog_Checked(object sender, RoutedEventArgs e)
        {
            App.Settings.ShowEmailClientActionDialog = true;
        }

        private void m_showEmlDialog_Unchecked(object sender, RoutedEventArgs e)
        {
            App.Settings.ShowEmailClientActionDialog = false;
        }

        private void MBrowserActionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses AddedItems rather than SelectedIndex; when setLang clears the list nothing is
            // added, so the stored action stays as it was.
            foreach (var item in e.AddedItems)
            {
                var str = item as string;
                if (!string.IsNullOrEmpty(str))
                {
                    // Compares the selected text with the current translations, so it works for
                    // the active language because setLang fills the list with those same
                    // translations.
                    if (str.Equals(App.Settings.GetTranslatedString("dlg.forms.settings.browser.ignore")))
                    {
                        App.Settings.BrowserAction = CloseBrowser.Actions.IgnoreBrowser;
                    }
                    if (str.Equals(App.Settings.GetTranslatedString("dlg.forms.settings.browser.close")))
                    {
                        App.Settings.BrowserAction = CloseBrowser.Actions.CloseBrowser;
                    }
                }

            }
        }

        private void MEmlActionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same approach as the browser handler: the chosen item is identified by its
            // translated text, and clearing the list adds nothing and so stores nothing.
            foreach (var item in e.AddedItems)
            {
                var str = item as string;
                if (!string.IsNullOrEmpty(str))
                {
                    if (str.Equals(App.Settings.GetTranslatedString("dlg.forms.settings.eml.ignore")))
                    {
                        App.Settings.EmailClientAction = CloseEmailClient.Actions.IGNORE_EMAIL_CLIENT;
                    }
                    if (str.Equals(App.Settings.GetTranslatedString("dlg.forms.settings.eml.close")))
                    {
                        App.Settings.EmailClientAction = CloseEmailClient.Actions.CLOSE_EMAIL_CLIENT;
                    }
                }

            }
        }

        private void MProtocolTypeActionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An index of -1 from clearing the list matches no case, so the stored protocol type
            // stays unchanged.
            switch (m_protocolsAction.SelectedIndex)
            {
                case 0:
                    App.Settings.ProtocolsType = Api.ProtocolsType.PDF;
                    break;
                case 1:
                    App.Settings.ProtocolsType = Api.ProtocolsType.TEXT;
                    break;
                case 2:
                    App.Settings.ProtocolsType = Api.ProtocolsType.NONE;
                    break;
            }
        }

        /// <summary>
        /// Stores whether searching starts as soon as the application starts; unchecking stores
        /// false.
        /// </summary>
        private void m_autoStart_Checked(object sender, RoutedEventArgs e)
        {
            App.Settings.StartSearchingOnStartUp = true;
        }

        private void m_autoStart_Unchecked(object sender, RoutedEventArgs e)
        {
            App.Settings.StartSearchingOnStartUp = false;
        }
    }
}
