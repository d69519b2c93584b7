using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using AbCommons.Helper;
using AbCommons.Models;
using AbDefault;

namespace WashFusion.Model
{
    /// <summary>
    /// Provides the main settings object thats persist to an settings JSON file
    /// </summary>
    public class AppSettings : BaseSettings
    {
        /// <summary>
        ///     Shows the tutorial when the main window has loaded; true at first start
        /// </summary>
        public bool ShowTutorial { get; set; } = true;

        #region WashAndGo

        /// <summary>
        ///     The delete method WashAndGo's Settings page offers; it and the other combo values start where Update can select them
        /// </summary>
        public Shredder.Shredder.DeleteMethods DeleteMethod { get; set; } = Shredder.Shredder.DeleteMethods.Fast;
        public bool UseBackups { get; set; } = true;
        /// <summary>
        ///     Weeks the backups are kept, 1 to 4
        /// </summary>
        public int SaveBackups { get; set; } = 2;
        /// <summary>
        ///     Largest file backed up in GB, 0 (no limit) to 5
        /// </summary>
        public int MaxFileSizeInGB { get; set; } = 1;
        public string BackupFolder { get; set; } = Path.Combine(ApplicationPathHelper.GetApplicationDataPath(AbstractApplication.AppInformation), "Backups");
        public string BackupPassword { get; set; } = string.Empty;
        public bool HasBackupPassword => !string.IsNullOrEmpty(BackupPassword);
        /// <summary>
        ///     The start password
        /// </summary>
        public string Password { get; set; } = string.Empty;
        public bool HasPassword => !string.IsNullOrEmpty(Password);
        public WashAndGo.CloseBrowser.Actions BrowserAction { get; set; }
        public bool ShowBrowserActionDialog { get; set; } = true;
        public WashAndGo.CloseEmailClient.Actions EmailClientAction { get; set; }
        public bool ShowEmailClientActionDialog { get; set; } = true;
        public WashAndGo.Api.ProtocolsType ProtocolsType { get; set; }
        public bool StartSearchingOnStartUp { get; set; }
        /// <summary>
        ///     True until the settings assistant (InitQuestions) has been answered
        /// </summary>
        public bool DoInitQuestions { get; set; } = true;
        /// <summary>
        ///     The folders kept out of the search (page SearchExceptions)
        /// </summary>
        public List<string> SearchExceptions { get; set; } = new List<string>();
        /// <summary>
        ///     The folders to clean (page CleaningRange)
        /// </summary>
        public List<string> CleaningRange { get; set; } = new List<string>();

        /// <summary>
        ///     Raised when the program's language changes
        /// </summary>
        public event EventHandler LanguageChanged;

        public AppSettings()
        {
            AbstractApplication.Language.LanguageChanged += language => LanguageChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        ///     The string of the key from the program's string resources, null when the key is missing
        /// </summary>
        public string GetTranslatedString(string key)
        {
            return Application.Current.TryFindResource(key) as string;
        }

        #endregion

        /// <summary>
        ///     Loads setings from a given file path
        /// </summary>
        /// <param name="filePath">A valid, readable JSON file path to the
        ///     settings file</param>
        /// <returns>The loaded settings object</returns>
        public static new AppSettings Load(string filePath)
        {
            // May return null or throw. App.InitializeSettings replaces a null with defaults and
            // catches exceptions.
            return BaseSettings.Load<AppSettings>(filePath);
        }
    }
}
