using WashFusion;

namespace WashAndGo.Dialog
{
    /// <summary>
    /// The CreatePassword dialog for the password of the backups.
    /// </summary>
    public static class CreateBackupPassword
    {
        /// <summary>
        /// Sets the backup password. True when a new one was stored, false when cancelled.
        /// </summary>
        public static bool SetPassword()
        {
            return CreatePassword.Ask(password => App.Settings.BackupPassword = password);
        }
    }
}
