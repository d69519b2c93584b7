/*
 * Searches for duplicate files on a BackgroundWorker. The sources are walked into groups of files
 * of equal size on one volume, and each group is split into sets of equal content. The result maps
 * the first file of each set to the others. Set the event delegates before Execute, since the
 * worker raises them from its ProgressChanged and RunWorkerCompleted handlers. The Analytics
 * passed in is filled during the run and handed to every event. Cancel only sets a flag that the
 * walk and the comparisons poll.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using AbLog.Commons.Interfaces;
using AbMft.FileSystemScanner;
using FusionLogic.File_Comparison;
using FusionLogic.Helper;
using FusionLogic.Models;

namespace FusionLogic.AsyncWorker
{
    /*
     * Searching duplicates in background worker
     */
    public class AsyncScanWorker
    {
        /// <summary>
        /// Progress runs from 0 to 100; 0 is also reported each time the walk of a new source
        /// starts.
        /// </summary>
        public delegate void ScanProgressEvent(int progress, Analytics analytics);
        public delegate void ScanFinishedEvent(Dictionary<FileEntry, List<FileEntry>> duplicates, Analytics analytics);
        public delegate void ScanCancelEvent(Analytics analytics);
        /// <summary>
        /// Raised before each candidate group is compared, with its file size and file count, and
        /// once more with 0, 0 when all groups are done.
        /// </summary>
        public delegate void LongScanEvent(long filesize, int fileCount);

        public ScanProgressEvent ProgressUpdateEvent;
        public ScanFinishedEvent DuplicateScanFinishedEvent;
        public ScanCancelEvent ProcessCancelEvent;
        public LongScanEvent NotifyForLongScanEvent;
        private IAbLog log;
        private FusionConfiguration config;
        private Analytics analytics;
        private BackgroundWorker worker;

        /*
         * Flagging expression for possible interaction.
         */
        public bool IsActive
        {
            get
            {
                return worker.IsBusy;
            }
        }

        public AsyncScanWorker(FusionConfiguration config, Analytics analytics, IAbLog log)
        {
            this.config = config;
            this.analytics = analytics;
            this.log = log;

            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.ProgressChanged += ProgressChanged;
            worker.RunWorkerCompleted += WorkerCompleted;
            worker.DoWork += ScanForDuplicates;
        }

        private void ScanForDuplicates(object sender, DoWorkEventArgs e)
        {
            /*
             * Candidates: files of equal size on the same volume, as a hardlink can't cross volumes
             */
            Dictionary<string, List<FileEntry>> candidates = new Dictionary<string, List<FileEntry>>();
            // Paths already collected, so a file reached from two overlapping sources, such as a
            // drive and a folder on it, joins its group only once.
            HashSet<string> seen = new HashSet<string>();
            string[] volumes = DriveInfo.GetDrives().Select(d => d.RootDirectory.FullName).Select(v => v.EndsWith(Path.DirectorySeparatorChar) ? v : v + Path.DirectorySeparatorChar).ToArray();
            foreach (string source in GetSources())
            {
                analytics.ScannedSources.Add(source);
                analytics.CurrentScanSource = source;
                worker.ReportProgress(0);
                if (!CollectFiles(source, candidates, seen, volumes))
                {
                    e.Cancel = true;
                    return;
                }
            }

            /*
             * Comparing the content within each candidate group
             */
            Dictionary<FileEntry, List<FileEntry>> duplicates = new Dictionary<FileEntry, List<FileEntry>>();
            // A single file of its size and volume can have no duplicate, so such groups are never
            // compared.
            List<List<FileEntry>> groups = candidates.Values.Where(g => g.Count > 1).ToList();
            for (int i = 0; i < groups.Count; i++)
            {
                long size = groups[i][0].RealSize;
                // The long[] state routes this report to NotifyForLongScanEvent instead of the
                // progress event. For example, with 4 groups, i = 1 sends the hint at 25, and the
                // report after the split sends 50.
                worker.ReportProgress(i * 100 / groups.Count, new long[] { size, groups[i].Count });
                foreach (List<FileEntry> set in SplitByContent(groups[i]))
                {
                    // The first file of a set becomes the key, and the others become its list.
                    duplicates.Add(set[0], set.Skip(1).ToList());
                    analytics.TotalDuplicates += set.Count;
                    // TotalDuplicates counts every file of a set, including the kept one, while
                    // savings count all but one: 3 files of 10 MB add 3 and 20 MB.
                    analytics.PossibleSavings += (set.Count - 1) * size;
                }
                // While a cancel is pending, SameBytes and Digest give no matches, so the split of
                // the current group ends quickly and its result is dropped here.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                worker.ReportProgress((i + 1) * 100 / groups.Count);
            }
            worker.ReportProgress(100, new long[] { 0, 0 });
            e.Result = duplicates;
        }

        /*
         * The folders to walk for the configured scan location
         */
        private IEnumerable<string> GetSources()
        {
            switch (config.ScanLocation)
            {
                case ScanLocation.All:
                case ScanLocation.wholePC:
                    return NtfsDriveHelper.getNtfsDrives(log).Select(d => d.RootDirectory.FullName);
                case ScanLocation.UserFolder:
                    return new[] { Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) };
                // A source of one letter is read as a drive name, so "D" becomes the root of drive
                // D; longer entries are used as given.
                case ScanLocation.selectedDrivesAndFolders:
                    /* a single letter names a drive's root */
                    return config.Sources.Select(s => s.Length == 1 ? new DriveInfo(s).RootDirectory.FullName : s);
                default:
                    return config.Sources;
            }
        }

        /*
         * Walking every folder below source; folders that can't be read are skipped, links are not followed
         */
        private bool CollectFiles(string source, Dictionary<string, List<FileEntry>> candidates, HashSet<string> seen, string[] volumes)
        {
            // An explicit stack walks the tree depth-first without recursion, so deep folder trees
            // don't grow the call stack.
            Stack<DirectoryInfo> folders = new Stack<DirectoryInfo>();
            folders.Push(new DirectoryInfo(source));
            while (folders.Count > 0)
            {
                // Cancellation is checked before each folder; returning false makes
                // ScanForDuplicates cancel the whole run.
                if (worker.CancellationPending)
                {
                    return false;
                }
                DirectoryInfo folder = folders.Pop();
                string path = folder.FullName.EndsWith(Path.DirectorySeparatorChar) ? folder.FullName : folder.FullName + Path.DirectorySeparatorChar;
                // If one root lies inside another, the longest matching root wins. With no match,
                // volume is null, which concatenates as an empty string in the key.
                string volume = volumes.Where(v => path.StartsWith(v, StringComparison.OrdinalIgnoreCase)).OrderByDescending(v => v.Length).FirstOrDefault();
                try
                {
                    foreach (FileSystemInfo item in folder.EnumerateFileSystemInfos())
                    {
                        // Reparse points, such as junctions and symbolic links, are skipped both
                        // as files and as folders. Hidden and system items are skipped unless
                        // IncludeHiddenFiles is set.
                        if (item.Attributes.HasFlag(FileAttributes.ReparsePoint)
                            || (!config.IncludeHiddenFiles && (item.Attributes & (FileAttributes.Hidden | FileAttributes.System)) != 0))
                        {
                            continue;
                        }
                        if (item is DirectoryInfo directory)
                        {
                            folders.Push(directory);
                        }
                        else if (item is FileInfo file && IsWanted(file) && seen.Add(file.FullName))
                        {
                            // The key joins volume and length, e.g. C:\|4096, so only files that
                            // could share a hard link end up in one group.
                            string key = volume + "|" + file.Length;
                            if (!candidates.ContainsKey(key))
                            {
                                candidates[key] = new List<FileEntry>();
                            }
                            candidates[key].Add(new FileEntry(file.FullName, file.Length));
                        }
                    }
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException || ex is System.Security.SecurityException)
                {
                    // A failure ends only this folder's enumeration; items found before it stay
                    // collected, and the walk goes on with the stack.
                    this.log.Info("Folder skipped: " + folder.FullName + " - " + ex.Message);
                }
            }
            return true;
        }

        /*
         * Size threshold and extension filter ( none set: every extension )
         */
        private bool IsWanted(FileInfo file)
        {
            // Extensions are compared without their dot and ignoring case, so Report.PDF passes a
            // filter holding pdf. A null or empty filter lets every extension through.
            return file.Length >= config.MinSizeThreshold
                && (config.ExtensionFilter == null || config.ExtensionFilter.Length == 0
                    || config.ExtensionFilter.Contains(file.Extension.TrimStart('.'), StringComparer.OrdinalIgnoreCase));
        }

        /*
         * Sets of equal content within a group of equal size; only sets of two or more files
         */
        private List<List<FileEntry>> SplitByContent(List<FileEntry> group)
        {
            ComparisonAlgorithm algorithm = config.ComparisonAlgorithm;
            List<List<FileEntry>> sets;
            if (algorithm == ComparisonAlgorithm.ByteToByte || algorithm == ComparisonAlgorithm.ByteRange)
            {
                sets = Partition(group, algorithm == ComparisonAlgorithm.ByteRange);
            }
            else
            {
                // Hash algorithms group by digest. A file whose digest is null, because it was
                // unreadable or a cancel was pending, is left out of every set.
                sets = group.Select(f => new { File = f, Digest = Digest(f) }).Where(x => x.Digest != null)
                    .GroupBy(x => x.Digest).Select(g => g.Select(x => x.File).ToList()).ToList();
            }

            /*
             * SafeScan: a match by digest or by ranges counts only when every byte is equal
             */
            if (config.SafeScan && algorithm != ComparisonAlgorithm.ByteToByte)
            {
                // With SafeScan, each digest or range match is split again by a full byte
                // comparison; ByteToByte is already exact, so it is not repeated.
                sets = sets.Where(s => s.Count > 1).SelectMany(s => Partition(s, false)).ToList();
            }
            return sets.Where(s => s.Count > 1).ToList();
        }

        /*
         * Each file joins the first set whose first file has the same bytes, else starts a new set
         */
        private List<List<FileEntry>> Partition(List<FileEntry> files, bool sampled)
        {
            List<List<FileEntry>> sets = new List<List<FileEntry>>();
            foreach (FileEntry file in files)
            {
                // Each file is compared only with the first file of each set, so n files in k sets
                // take up to n times k comparisons.
                List<FileEntry> set = sets.FirstOrDefault(s => SameBytes(s[0], file, sampled));
                if (set != null)
                {
                    set.Add(file);
                }
                else
                {
                    sets.Add(new List<FileEntry>() { file });
                }
            }
            return sets;
        }

        /*
         * Comparison steps; an unreadable file matches nothing, a pending cancel ends the comparing
         */
        private bool SameBytes(FileEntry first, FileEntry second, bool sampled)
        {
            try
            {
                // A pending cancel makes every comparison fail at once, so each remaining file
                // starts its own set.
                return !worker.CancellationPending && FileComparer.SameBytes(first.FullPath, second.FullPath, sampled);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
            {
                this.log.Info("Comparison failed: " + first.FullPath + " / " + second.FullPath + " - " + ex.Message);
                return false;
            }
        }

        private string Digest(FileEntry file)
        {
            try
            {
                return worker.CancellationPending ? null : FileComparer.Digest(file.FullPath, config.ComparisonAlgorithm);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
            {
                this.log.Info("Comparison failed: " + file.FullPath + " - " + ex.Message);
                return null;
            }
        }

        /*
         * Updating Progress, or the long scan hint ( file size, file count; 0, 0 when the comparing is over )
         */
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is long[] hint)
            {
                NotifyForLongScanEvent?.Invoke(hint[0], (int)hint[1]);
            }
            else
            {
                ProgressUpdateEvent?.Invoke(e.ProgressPercentage, analytics);
            }
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown inside ScanForDuplicates arrives here in e.Error and is reported
            // like a cancel, with the analytics gathered so far.
            if (e.Error != null || e.Cancelled)
            {
                this.log.Info(e.Error != null ? "Scan failed: " + e.Error : "Scan Operation Canceled");
                ProcessCancelEvent?.Invoke(analytics);
            }
            else
            {
                // Result is read only on success, because RunWorkerCompletedEventArgs.Result
                // throws when the run was cancelled or failed.
                DuplicateScanFinishedEvent?.Invoke((Dictionary<FileEntry, List<FileEntry>>)e.Result, analytics);
            }
        }

        /*
         * Start worker execution
         */
        public void Execute()
        {
            this.worker.RunWorkerAsync();
        }

        /*
         * Exposing Background worker cancel method :: Cancel Process
         */
        public void Cancel()
        {
            // Only requests the stop; ProcessCancelEvent follows once the worker has seen the
            // flag.
            this.worker.CancelAsync();
        }
    }
}
