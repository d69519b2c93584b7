/*
 * Turns groups of identical files into NTFS-style hardlinks of one kept file on a
 * BackgroundWorker, and can later turn those links back into independent copies.
 * AsyncReplaceWorker walks the Duplicates map group by group and reports progress through its
 * delegates. For each replaced file it updates the shared Analytics and records a ReversionEntry,
 * and once the run ends, whether completed, cancelled or failed, the entries are saved through
 * ReversionManager and leftover temporary links are removed on a separate thread.
 * AsyncReversionWorker takes such entries and, for every linked reference, copies the source file
 * back over the link. Callers set the event delegates, call Execute, and may call Cancel while the
 * worker is busy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AbCommons.Models;
using AbLog.Commons.Interfaces;
using AbMft.FileSystemScanner;
using FusionLogic.Hardlink_Management;
using FusionLogic.Hardlink_Reversion;
using FusionLogic.Hardlink_Reversion.Models;
using FusionLogic.Models;

namespace FusionLogic.AsyncWorker
{
    /*
     * Replacing duplicates in background worker
     */
    public class AsyncReplaceWorker
    {
        /// <summary>
        /// Progress and completion callbacks hand over the same Analytics instance the worker keeps
        /// mutating, not a snapshot.
        /// </summary>
        public delegate void ReplaceDuplicateProgressEvent(int progress, Analytics analytics);
        public delegate void ReplaceDuplicateFinishedEvent(Analytics analytics);
        public delegate void CancelReplaceProcessEvent(Analytics analytics);

        const double TRIAL_LIMIT = 20;
        /// <summary>
        /// The three delegate fields are invoked without null checks, so each must be assigned
        /// before Execute or the worker's callbacks throw NullReferenceException.
        /// </summary>
        public ReplaceDuplicateProgressEvent ReplaceDuplicatesUpdateEvent;
        public ReplaceDuplicateFinishedEvent ReplaceDuplicatesFinishedEvent;
        public CancelReplaceProcessEvent CancelReplaceEvent;
        private IAbLog log;
        private HardlinkWrapper hlWrapper;
        private BackgroundWorker worker;
        private FusionConfiguration config;
        /// <summary>
        /// Each key is the file that is kept; every file in its list is replaced by a hardlink to
        /// that key's file.
        /// </summary>
        public Dictionary<FileEntry, List<FileEntry>> Duplicates { get; set; }
        /// <summary>
        /// Filled during the run and handed to ReversionManager.SaveBackup in WorkerCompleted.
        /// </summary>
        private List<ReversionEntry> reversionEntries;
        private ReversionManager reversionManager;
        /// <summary>
        /// Temporary "_hl.tmp" link paths that could not be deleted while replacing; CleanupFiles
        /// works through them after the run.
        /// </summary>
        private List<string> filesToBeDeleted;

        /*
         * Flagging expression for possible interaction.
         */
        public bool IsActive {
            get {
                // IsBusy stays true from RunWorkerAsync until the RunWorkerCompleted handler has
                // returned.
                return worker.IsBusy;
            }
        }

        /*
         * Trial mode stops the replacing automatically
         */
        public bool IsTrial { get; set; }

        /*
         * Saving changes made by fusion logic
         */
        public Analytics Analytics { get; set; }

        /*
         * Cancelation of background replacing state ( public facing flag )
         */
        public bool IsCanceled { get; set; }

        /*
         * Loading duplicates, run config, app information and logging
         * instance.
         */
        public AsyncReplaceWorker(Dictionary<FileEntry, List<FileEntry>> duplicates, Analytics analytics, FusionConfiguration config, AppInformation appInfo, IAbLog log)
        {
            this.log = log;
            this.config = config;
            this.Duplicates = duplicates;

            /*
             * New analytics object or use the loaded object from previous execution. ( manual and autonomic usage of fusion core )
             */
            if (analytics != null)
            {
                // A passed-in Analytics keeps accumulating counts and savings across runs instead
                // of starting from zero.
                this.Analytics = analytics;
            }
            else
            {
                this.Analytics = new Analytics();
            }

            filesToBeDeleted = new List<string>();
            hlWrapper = new HardlinkWrapper(log);
            reversionManager = new ReversionManager(appInfo, log);
            reversionEntries = new List<ReversionEntry>();

            /*
             * Background replace worker
             */
            worker = new BackgroundWorker();
            // Both flags are required: BackgroundWorker throws InvalidOperationException from
            // ReportProgress or CancelAsync when the matching flag is off.
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.ProgressChanged += ProgressChanged;
            worker.RunWorkerCompleted += WorkerCompleted;
            worker.DoWork += ReplaceAllDuplicates;
        }


        /// <summary>
        /// Runs on the worker thread and handles one duplicate group per outer pass, so progress
        /// and cancellation are checked between groups as well as between files. Any exception
        /// other than PathTooLongException leaves this method and reaches WorkerCompleted as
        /// e.Error.
        /// </summary>
        private void ReplaceAllDuplicates(object sender, DoWorkEventArgs e)
        {
            // Counts groups that were fully handled; it drives the progress percentage.
            int i = 0;

            /*
             * Replacing all duplicates by creating hardlinks to core file.
             */
            foreach (KeyValuePair<FileEntry, List<FileEntry>> entry in Duplicates)
            {
                FileEntry duplicateCore = entry.Key;
                /*
                 * Backup values 
                 */
                List<FileEntry> toBeReplacedDuplicates = entry.Value;
                // One reversion record per group: the kept file plus every path that was actually
                // turned into a link to it.
                ReversionEntry backupEntry = new ReversionEntry();
                backupEntry.SourceFile = duplicateCore.FullPath;
                List<string> replaceSource = new List<string>();
                List<string> sourceBackup = new List<string>();
                bool firstBackup = false;

                /*
                 * Replace each file with a hardlink and in case of failure, move hardlink to temporary storage
                 */
                for (int k = 0; k < toBeReplacedDuplicates.Count; k++)
                {
                    /*
                     * Cancel processing
                     */
                    if (worker.CancellationPending)
                    {
                        // The break only leaves the inner file loop; the group's partial results
                        // are still stored below, and the second check then leaves the outer loop.
                        e.Result = Analytics;
                        e.Cancel = true;
                        break;
                    }


                    try
                    {
                        // ReplaceFile returns the replaced path on success and null when the file
                        // was skipped, so only successful paths enter the two lists.
                        string result = ReplaceFile(duplicateCore, toBeReplacedDuplicates[k]);
                        if (!String.IsNullOrWhiteSpace(result))
                        {
                            // The same path goes to two separate lists: one for the Analytics
                            // record, one for the reversion backup.
                            replaceSource.Add(result);
                            sourceBackup.Add(result);
                            Analytics.Replacements++;

                            if (!firstBackup)
                            {
                                Analytics.Replacements++;
                                firstBackup = true;
                            }
                        }
                        else
                        {
                            this.log.Info("Failed to create hardlink: " + toBeReplacedDuplicates[k].FullPath);
                        }
                    }
                    catch (PathTooLongException ex)
                    {
                        this.log.Error(ex.Message);
                    }
                }



                /* 
                 * Storing entries only if at least one file was replaced
                 */
                if (replaceSource.Count > 0)
                {
                    Analytics.ReplacedFiles.Add(duplicateCore.FullPath, replaceSource);
                    backupEntry.References = sourceBackup;
                    reversionEntries.Add(backupEntry);
                }

                /*
                 * Cancel processing
                 */
                if (worker.CancellationPending)
                {
                    e.Result = Analytics;
                    e.Cancel = true;
                    break;
                }

                i++;

                /*
                 * State messaging
                 */
                decimal progressPercentageDecimal = 100m / Duplicates.Count * i;
                // Share of possible savings already achieved; for example ActualSavings 30 and
                // PossibleSavings 100 give 30, which meets the trial threshold below.
                decimal savings = ((decimal)(this.Analytics.ActualSavings) / (decimal)(this.Analytics.PossibleSavings)) * (decimal)100;
                /*
                 * Trial Version - Task Canceling
                 */
                if (IsTrial && savings >= (decimal)25)
                {
                    this.log.Info("Trial Version: Process canceled automatically after 25%");
                    worker.CancelAsync();
                }

                // Reported even when a cancel was just requested, so the caller sees the last
                // group's progress.
                worker.ReportProgress((int)Math.Round(progressPercentageDecimal));
            }
        }

        /*
         * Updating Progress.
         */
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.log.Debug(e.ProgressPercentage + " %");
            // ReportProgress raises this on the context captured by RunWorkerAsync, such as a UI
            // thread when there is one.
            ReplaceDuplicatesUpdateEvent(e.ProgressPercentage, this.Analytics);
        }

        /*
         * Gathering information about worker results. ( Completed, Canceled )
         */
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // A run that ended on an error is reported like a cancelled one, not as finished.
                this.IsCanceled = true;
                this.Analytics.ReplacementCanceled = true;
                this.log.Error("Replacement Operation failed: " + e.Error.Message);
                CancelReplaceEvent(this.Analytics);
            }
            else if (e.Cancelled)
            {
                // A trial stop counts as a normal end: IsCanceled stays false and
                // CancelReplaceEvent is not raised; only the finished event follows.
                if (!IsTrial)
                {
                    this.IsCanceled = true;
                    this.Analytics.ReplacementCanceled = true;
                    this.log.Info("Replacement Operation Canceled");
                    CancelReplaceEvent(this.Analytics);
                }
                else
                {
                    this.IsCanceled = false;
                    this.Analytics.ReplacementCanceled = false;
                    this.log.Info("Trial Version Operation Canceled");
                }

            }

            /*
             * Undo/Revert Support - Saving the replaced files for later reversion
             */
            if (reversionEntries.Count > 0)
            {
                this.log.Info("Save Backup");
                this.Analytics.IsUndoAvailable = true;
                reversionManager.SaveBackup(reversionEntries, Analytics);
            }
            else
            {
                this.Analytics.IsUndoAvailable = false;
            }


            /*
             * Clean up temporary hardlink files which could not be deleted before
             */
            Thread t = new Thread(CleanupFiles);
            t.Start();

            // Raised after cancelled, failed and completed runs, once the backup is saved.
            ReplaceDuplicatesFinishedEvent(this.Analytics);
        }

        /*
         * Start worker execution
         */
        public void Execute()
        {
            // RunWorkerAsync throws InvalidOperationException if a run is still active; IsActive
            // tells callers whether that is the case.
            this.worker.RunWorkerAsync();
        }

        /*
         * Exposing Background worker cancel method :: Cancel Process
         */
        public void Cancel()
        {
            // CancelAsync only sets CancellationPending; ReplaceAllDuplicates stops at its next
            // check, and WorkerCompleted then sees e.Cancelled.
            this.worker.CancelAsync();
        }

        /*
         * Hardlink creation and file replacing for given duplicates and performs a lot of verification checks.
         */
        private string ReplaceFile(FileEntry sourceFile, FileEntry targetFile)
        {
            /*
             * Create a temporary hardlink first, so we don't get into the situation where we could have the original file deleted, but the hardlink creation fails..
             */
            string targetPath = targetFile.FullPath;

            // Replaces targetFile with a hardlink to sourceFile and returns the target path on
            // success, or null after logging and adding the target to SkippedFiles. The link is
            // first created under the name target + "_hl.tmp", so the target is only swapped out
            // once a working link exists.
            if (sourceFile == null)
            {
                this.log.Info("sourceFile is null");
                return null;
            }

            // do not replace files, which are already hardlinks
            if (hlWrapper.GetFileInfo(targetPath).NumberOfLinks > 1)
            {
                this.log.Info(targetPath + " is already a hardlink");
                Analytics.SkippedFiles.Add(targetPath);
                return null;
            }

            // The source must be openable with FileShare.None; see IsFileLocked for what counts as
            // locked.
            if (!IsFileLocked(new FileInfo(sourceFile.FullPath)))
            {
                /*
                 * Create hardlinks and files in case of first file and hardlinked file exist.
                 */
                if (this.hlWrapper.CreateHardlink(targetPath + "_hl.tmp", sourceFile.FullPath))
                { 
                    try
                    {
                        /*
                         * Replacing old files with hardlinks
                         * if the file does not exist, because of an error while deleting, the copying will fail.
                         */
                        if (File.Exists(targetPath) && File.Exists(targetPath + "_hl.tmp"))
                        {
                            // File.Replace moves the temporary link into the target's name, and
                            // the target's old data is dropped because no backup path is given.
                            File.Replace(targetPath + "_hl.tmp", targetPath, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.log.Error(ex.Message);
                        this.log.Error("Replace File failed: " + targetPath + "_hl.tmp to " + targetPath);
                        this.log.Info("Hardlink Creation failed for " + targetPath);

                        // When the swap fails, the temporary link is deleted so the target stays
                        // untouched and is counted as skipped.
                        try
                        {
                            File.Delete(targetPath + "_hl.tmp");
                            Analytics.SkippedFiles.Add(targetPath);
                            return null;
                        }
                        catch(Exception ex2)
                        {
                            this.log.Fatal("Undo Process failed : " + ex2.Message);
                            // If even the temporary link cannot be deleted, it is queued for
                            // CleanupFiles after the run.
                            filesToBeDeleted.Add(targetPath + "_hl.tmp");
                            Analytics.SkippedFiles.Add(targetPath);
                            return null;
                        }
                    }
                }
                else
                {
                    // Link creation failed before anything was changed, so the target is left as
                    // it was.
                    this.log.Info("Failed to create hardlink:" + targetPath);
                    Analytics.SkippedFiles.Add(targetPath);
                    return null;
                }
            }
            else
            {
                this.log.Info("File is locked: " + sourceFile.FullPath);
                Analytics.SkippedFiles.Add(targetPath);
                return null;
            }

            /*
             * Final ceck if hardlink is not existent.
             */
            if (!File.Exists(targetPath))
            {
                /** This should NEVER happen **/
                this.log.Fatal(targetPath + " does not exist anymore");
            }

            // Each replaced file adds the source's RealSize to ActualSavings; this total feeds the
            // trial threshold check in ReplaceAllDuplicates.
            Analytics.ActualSavings += sourceFile.RealSize; //Show real savings in statistics; 

            return targetPath;
        }


        /*
         * Cleaning up temporary hardlink files which could not be deleted
         */
        private void CleanupFiles()
        {
            // Runs on its own thread after WorkerCompleted; it reads filesToBeDeleted, which is no
            // longer written once the run has ended.
            this.log.Info("Clean up Files: " + filesToBeDeleted.Count);
            for (int i = 0; i < filesToBeDeleted.Count; i++)
            {
                // A path that cannot be opened exclusively, including one that no longer exists,
                // is only logged and left in place.
                if (!IsFileLocked(new FileInfo(filesToBeDeleted[i])))
                {
                    try
                    {
                        if (!hlWrapper.RemoveHardlink(filesToBeDeleted[i]))
                        {
                            this.log.Info("file cannot be deleted");
                        }
                    }
                    catch (Exception ex)
                    {
                        this.log.Info(ex.Message);
                        // If removal throws, the file is moved to the system temp folder under its
                        // own file name instead.
                        MoveFilesToTemp(filesToBeDeleted[i]);
                    }
                }
                else
                {
                    this.log.Info("Cleanup Routine: File cannot be deleted. " + filesToBeDeleted[i]);
                }
            }
        }

        /*
         * Move files to temp directory
         */
        private void MoveFilesToTemp(String path)
        {
            try
            {
                // File.Move throws when a file of that name already exists in the temp folder; the
                // exception is caught and only logged.
                File.Move(path, System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(path)));
            }
            catch (Exception ex)
            {
                this.log.Info(ex.Message);
            }
        }

        /*
         * Checking for locked files, for avoiding inconsistent state for them
         */
        protected virtual bool IsFileLocked(FileInfo file)
        {
            // Returns true when the file cannot be opened for reading with FileShare.None. Any
            // exception counts as locked, including a missing file or denied access. The method is
            // virtual, so subclasses can change the test.
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (Exception)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }
    }

    /*
     * Reverting state of old duplicate replacing logic
     */
    public class AsyncReversionWorker
    {
        /*
         * Interface for asynchronous execution
         */
        public delegate void ReversionProgressEvent(int progress);
        /// <summary>
        /// The reversion callbacks carry no Analytics, only a progress percentage or nothing.
        /// </summary>
        public delegate void ReversionFinishedEvent();
        public delegate void CancelReversionProcessEvent();

        /*
         * Event methods for worker communication.
         */
        public ReversionProgressEvent ReversionUpdateEvent;
        /// <summary>
        /// Invoked without null checks; assign the delegates before Execute.
        /// </summary>
        public ReversionFinishedEvent ReversionCompletedEvent;
        public CancelReversionProcessEvent CancelReversionEvent;

        private IAbLog log;
        private HardlinkWrapper hlWrapper;
        private BackgroundWorker worker;
        /// <summary>
        /// Each entry pairs a source file with the reference paths that were linked to it.
        /// </summary>
        public List<ReversionEntry> ReversionEntries { get; set; }

        /// <summary>
        /// Set only when the run ended through Cancel; the completed event is raised either way.
        /// </summary>
        public bool IsCanceled { get; set; }

        /*
         * Loading entries and logging instance.
         */
        public AsyncReversionWorker(List<ReversionEntry> entries, IAbLog log)
        {
            this.log = log;
            ReversionEntries = entries;
            hlWrapper = new HardlinkWrapper(log);


            // Same BackgroundWorker wiring as the replace worker: progress and cancellation flags
            // must be on for ReportProgress and CancelAsync.
            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.ProgressChanged += ProgressChanged;
            worker.RunWorkerCompleted += WorkerCompleted;
            worker.DoWork += ReverseChanges;
        }

        /*
         * Reverting saved hardlinks to independent file copies
         */
        private void ReverseChanges(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only before each entry, so a started entry always has all of
            // its references processed.
            for (int i = 0; i < ReversionEntries.Count; i++)
            {
                /*
                 * Cancel processing
                 */
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                for (int k = 0; k < ReversionEntries[i].References.Count; k++)
                {
                    // If copying from the entry's source fails, a neighbouring reference in the
                    // same entry is used as the copy source instead. For references [A, B, C], a
                    // failure on B copies from C and a failure on C copies from B. An entry with a
                    // single reference has no alternative.
                    if (!ReplaceFile(ReversionEntries[i].SourceFile, ReversionEntries[i].References[k]))
                    {
                        this.log.Info("First try did not worked out, alternative undo option initiated");

                        if (k < ReversionEntries[i].References.Count - 1)
                        {
                            if (ReplaceFile(ReversionEntries[i].References[k + 1], ReversionEntries[i].References[k]))
                            {
                                this.log.Info("Alternative Undo was successful");
                            }
                            else
                            {
                                this.log.Info("Alternative Undo failed");
                            }
                        }
                        else if (k > 0)
                        {
                            // The previous reference is the fallback only for the last reference.
                            if (ReplaceFile(ReversionEntries[i].References[k - 1], ReversionEntries[i].References[k]))
                            {
                                this.log.Info("Alternative Undo was successful");
                            }
                            else
                            {
                                this.log.Info("Alternative Undo failed");
                            }
                        }
                    }
                    // Logged for every reference, whether or not a restore step succeeded.
                    this.log.Debug("Undone: " + ReversionEntries[i].References[k]);

                }

                // Progress counts finished entries; for example entry 2 of 3 gives 66.67, reported
                // as 67.
                double progressPercentage = (double)(i + 1) / ReversionEntries.Count * 100;
                worker.ReportProgress((int)Math.Round(progressPercentage, 0));
            }
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.log.Debug(e.ProgressPercentage + " %");
            ReversionUpdateEvent(e.ProgressPercentage);
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An error in ReverseChanges is not inspected here; only cancellation changes
            // IsCanceled.
            if (e.Cancelled)
            {
                this.IsCanceled = true;
                this.log.Info("Reversion Operation Canceled");
            }

            // Raised for completed, cancelled and failed runs alike.
            ReversionCompletedEvent();
        }

        /*
         * Replacing a hardlink with an independent copy of the original file.
         */
        private Boolean ReplaceFile(string original, string candidate)
        {
            // Restores only a candidate that still has more than one link; a candidate that is
            // already an independent file returns false, which also makes the caller try a
            // fallback.
            if (hlWrapper.GetFileInfo(candidate).NumberOfLinks > 1)
            {


                try
                {
                    // Deleting the candidate removes only this link name; the other links to the
                    // same data stay intact.
                    FileInfo file = new FileInfo(candidate);
                    // The copy is made beside the candidate first, so a failed copy leaves the
                    // candidate as it was; the false return then leads the caller to try a
                    // different source.
                    File.Copy(original, candidate + "_undo.tmp", true);
                    //delete just to be sure
                    file.Delete();
                    // The fresh copy takes over the candidate's name, so the path now holds
                    // independent data.
                    File.Move(candidate + "_undo.tmp", candidate);

                }
                catch (UnauthorizedAccessException e)
                {
                    // Each listed failure is logged and reported as false rather than thrown;
                    // other exception types still leave the method and end the worker run.
                    this.log.Error(e.GetType().ToString() + ": " + candidate + " failed to restore - " + e.Message);
                    return false;
                }
                catch (PathTooLongException e)
                {
                    this.log.Error(e.GetType().ToString() + ": " + candidate + " failed to restore - " + e.Message);
                    return false;
                }
                catch (ArgumentException e)
                {
                    this.log.Error(e.GetType().ToString() + ": " + candidate + " failed to restore - " + e.Message);
                    return false;
                }
                catch (DirectoryNotFoundException e)
                {
                    this.log.Error(e.GetType().ToString() + ": " + candidate + " failed to restore - " + e.Message);
                    return false;
                }
                catch (FileNotFoundException e)
                {
                    this.log.Error(e.GetType().ToString() + ": " + candidate + " failed to restore - " + e.Message);
                    return false;
                }
                catch (IOException e)
                {
                    this.log.Error(e.GetType().ToString() + ": " + candidate + " failed to restore - " + e.Message);
                    return false;
                }
                catch (NotSupportedException e)
                {
                    this.log.Error(e.GetType().ToString() + ": " + candidate + " failed to restore - " + e.Message);
                    return false;
                }
            }
            else
            {
                // A false return here means nothing was changed.
                this.log.Info("No need to restore, because it is no hardlink: " + candidate);
                return false;
            }


            this.log.Info(candidate + " restored successfully");

            return true;
        }


        /*
         * Run asynchronous worker instance.
         */
        public void Execute()
        {
            // Throws InvalidOperationException if this worker is still running.
            worker.RunWorkerAsync();
        }

        /*
         * Cancel executed worker instance.
         */
        public void Cancel()
        {
            // Only requests a stop; ReverseChanges acts on it before the next entry.
            worker.CancelAsync();
        }
    }
}
