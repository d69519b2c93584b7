/*
 * Saves, lists and deletes undo backups, one JSON file per replacement run, in a Backups folder
 * under the data path taken from AppInformation. SaveBackup writes a ReversionBackup. LoadBackups
 * reads each .json file back, sets its FilePath and sorts by date. RemoveBackup deletes by
 * FilePath, which JSON does not store, so it needs a backup that LoadBackups returned. Failures to
 * save or read are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using AbCommons.Helper;
using AbCommons.Models;
using AbLog.Commons.Interfaces;
using FusionLogic.Hardlink_Reversion.Models;
using FusionLogic.Models;

namespace FusionLogic.Hardlink_Reversion
{
    /*
     * Keeps one JSON backup per replacement run in the "Backups" folder of the program's data folder
     */
    public class ReversionManager
    {
        private IAbLog log;
        private string backupPath;

        public ReversionManager(AppInformation appInfo, IAbLog log)
        {
            this.log = log;
            this.backupPath = Path.Combine(ApplicationPathHelper.GetApplicationDataPath(appInfo), "Backups");
        }

        /*
         * Saving the replaced files and the run's analytics for a later undo
         */
        public void SaveBackup(List<ReversionEntry> entries, Analytics analytics)
        {
            DateTime date = DateTime.Now;
            // Seven fractional-second digits keep the names of runs saved within the same second
            // apart.
            string file = Path.Combine(backupPath, "backup_" + date.ToString("yyyyMMdd_HHmmss_fffffff") + ".json");
            try
            {
                // Creates the folder on the first save; an existing folder is left as it is.
                Directory.CreateDirectory(backupPath);
                File.WriteAllText(file, JsonSerializer.Serialize(new ReversionBackup() { Date = date, Entries = entries, Analytics = analytics }));
                this.log.Info("Backup saved: " + file);
            }
            catch (Exception ex)
            {
                this.log.Error("Backup cannot be saved: " + file, ex);
            }
        }

        /*
         * All saved backups, newest first; unreadable files are logged and left out
         */
        public List<ReversionBackup> LoadBackups()
        {
            List<ReversionBackup> backups = new List<ReversionBackup>();
            // No folder means no backup was ever saved, so the list stays empty.
            if (!Directory.Exists(backupPath))
            {
                return backups;
            }
            foreach (string file in Directory.GetFiles(backupPath, "*.json"))
            {
                try
                {
                    ReversionBackup backup = JsonSerializer.Deserialize<ReversionBackup>(File.ReadAllText(file));
                    // FilePath is ignored by JSON, so it is filled from the file that was read.
                    backup.FilePath = file;
                    backups.Add(backup);
                }
                catch (Exception ex)
                {
                    this.log.Error("Backup cannot be read: " + file, ex);
                }
            }
            // Sorted by the Date stored inside each backup, not by the file's time.
            return backups.OrderByDescending(b => b.Date).ToList();
        }

        /*
         * Dropping a backup once it is undone
         */
        public void RemoveBackup(ReversionBackup backup)
        {
            File.Delete(backup.FilePath);
            this.log.Info("Backup removed: " + backup.FilePath);
        }
    }
}
