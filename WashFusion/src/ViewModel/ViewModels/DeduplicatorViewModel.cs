/*
 * Drives the duplicate-file page. The constructor starts a duplicate scan of the user folder and
 * wires the scan callbacks to progress properties. FinishedEvent turns the result into one flat
 * DeletionCandidate list with a group number per set of duplicates. Rows can be deleted one at a
 * time. A bulk deletion is shown as a prompt, then run on a BackgroundWorker that deletes each row
 * marked Delete. Rows that were deleted are removed from DuplicateCollection when the worker
 * completes. The Visibility properties switch the view between the scanning, result and deletion
 * phases.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AbMft.FileSystemScanner;
using FusionLogic;
using FusionLogic.Filter;
using FusionLogic.Models;
using WashFusion.Model;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;

namespace WashFusion.ViewModel.ViewModels
{
    public class DeduplicatorViewModel : BaseViewModel
    {

        #region Fields

        /// <summary>
        /// The constructor copies this array into FilterList.DOCUMENTS. Because that is reached
        /// through the type, the list changes for all code that reads it.
        /// </summary>
        public string[] CUSTOM_FILTER_DOCUMENTS = { "doc", "docx", "txt", "pps", "ppt", "pptx", "pdf", "xls", "xlsx", "rtf", "odt", "ods", "odp", "odg", "odf", "latex" };

        private DuplicateScanWrapper scanWrapper;
        private Visibility _progressVisibility;
        private Visibility _confirmationPromptVisibility;

        private int _progress;
        private string _progressDescription;
        private Dictionary<FileEntry, List<FileEntry>> _duplicates;
        private ObservableCollection<DeletionCandidate> _duplicateCollection;

        private int _deletionProgress;
        private BackgroundWorker deletionWorker;
        private Visibility _deletionProgressVisibility;

        private Visibility _indeterminateProgress;
        private Visibility _gridVisibility;
        #endregion
        #region Properties

        public Visibility DeletionProgressVisibility
        {
            get { return _deletionProgressVisibility; }
            set { SetProperty(ref _deletionProgressVisibility, value); }
        }

        public Visibility ProgressVisibility
        {
            get { return _progressVisibility; }
            set { SetProperty(ref _progressVisibility, value); }
        }
        public Visibility ConfirmationPromptVisibility
        {
            get { return _confirmationPromptVisibility; }
            set { SetProperty(ref _confirmationPromptVisibility, value); }
        }

        public Visibility IndeterminateProgress
        {
            get { return _indeterminateProgress; }
            set { SetProperty(ref _indeterminateProgress, value); }
        }

        public Visibility GridVisibility
        {
            get { return _gridVisibility; }
            set
            {
                SetProperty(ref _gridVisibility, value);
            }
        }
        public int DeletionProgress
        {
            get { return _deletionProgress; }
            set
            {
                SetProperty(ref _deletionProgress, value);
            }
        }
        public int Progress
        {
            get { return _progress; }
            set
            {
                SetProperty(ref _progress, value);
            }
        }

        public string ProgressDescription
        {
            get { return _progressDescription; }
            set
            {
                SetProperty(ref _progressDescription, value);
            }
        }
        
        public Dictionary<FileEntry, List<FileEntry>> Duplicates
        {
            get { return _duplicates; }
            set { SetProperty(ref _duplicates, value); }
        }
        public ObservableCollection<DeletionCandidate> DuplicateCollection
        {
            get { return _duplicateCollection; }
            set { SetProperty(ref _duplicateCollection, value); }
        }

        public ICommand DeleteFileCommand { get; set; }
        public ICommand BulkDeletionCommand { get; set; }

        public ICommand ConfirmationPromptCommand { get; set; }
        public ICommand CancelBulkDeletionCommand { get; set; }
        #endregion

        public DeduplicatorViewModel()
        {
            // Runs before the scan starts, so the scan sees this document extension list.
            FilterList.DOCUMENTS = CUSTOM_FILTER_DOCUMENTS;
            DuplicateCollection = new ObservableCollection<DeletionCandidate>();
            ProgressVisibility = Visibility.Visible;

            deletionWorker = new BackgroundWorker();
            deletionWorker.WorkerSupportsCancellation = false;
            deletionWorker.WorkerReportsProgress = true;
            deletionWorker.DoWork += DeleteFilesAsync;
            deletionWorker.ProgressChanged += DeleteProgressUpdate;
            deletionWorker.RunWorkerCompleted += DeletionCompleted;

            // Each callback below is assigned before ScanForDuplicates is called.
            scanWrapper = new DuplicateScanWrapper(AbstractApplication.Log);
            scanWrapper.Configuration.ScanLocation = ScanLocation.UserFolder;
            scanWrapper.ProgressUpdateEvent = UpdateEvent;
            scanWrapper.ProcessCancelEvent = CancelEvent;
            scanWrapper.NotifyLongDurationEvent = LongEvent;
            scanWrapper.DuplicateScanFinishedEvent = FinishedEvent;

            scanWrapper.ScanForDuplicates();
            // UpdateEvent compares ProgressDescription with this same resource text to spot the
            // first progress report. The text must therefore be set before that report arrives.
            ProgressDescription = (string)Application.Current.Resources["WashFusion.Deduplication.Progress.Preperation"];
            DeleteFileCommand = new RelayCommand(DeleteFile);
            // Off while a run is busy, as RunWorkerAsync would throw then.
            BulkDeletionCommand = new RelayCommand(DeleteBulk, obj => !deletionWorker.IsBusy);
            CancelBulkDeletionCommand = new RelayCommand(CancelBulkDeletion);
            // The prompt can only open while ItemCheck finds at least one row marked for deletion.
            ConfirmationPromptCommand = new RelayCommand(ShowConfirmationPrompt, ItemCheck);
            ConfirmationPromptVisibility = Visibility.Collapsed;
            DeletionProgressVisibility = Visibility.Collapsed;
            IndeterminateProgress = Visibility.Visible;
            // Until FinishedEvent, the indeterminate bar shows and the result grid stays hidden.
            GridVisibility = Visibility.Hidden;
        }

        private void CancelBulkDeletion(object obj)
        {
            ConfirmationPromptVisibility = Visibility.Collapsed;
        }
        private bool ItemCheck(object obj)
        {
            // Walks the whole collection on every requery of the prompt command.
            if (DuplicateCollection.Where(x => x.Delete == true).Count() > 0)
            {
                return true;
            }
            return false;
        }
        private void ShowConfirmationPrompt(object obj)
        {
            ConfirmationPromptVisibility = Visibility.Visible;
        }
        /// <summary>
        /// Cancellation is off, so a started run always goes to the end.
        /// </summary>
        private void DeleteBulk(object obj)
        {
            DeletionProgressVisibility = Visibility.Visible;
            // DoWork runs DeleteFilesAsync on a pool thread. When started from the UI thread,
            // ProgressChanged and RunWorkerCompleted come back on it.
            deletionWorker.RunWorkerAsync();
        }
        /// <summary>
        /// A failed delete is only logged and the row stays. The exception never leaves this handler.
        /// </summary>
        private void DeleteFile(object obj)
        {
            try
            {
                // A parameter that is not a DeletionCandidate also ends in the catch and is only
                // logged.
                DeletionCandidate candidate = (DeletionCandidate)obj;
                AbstractApplication.Log.Debug("Delete: " + candidate.CandidateFile.FullPath);
                File.Delete(candidate.CandidateFile.FullPath);
                // File.Delete does not throw for a file that is already gone, so such a row is
                // removed as well.
                DuplicateCollection.Remove(candidate);
            }
            catch (Exception ex)
            {
                AbstractApplication.Log.Error("File cannot be deleted " + ex.Message);
            }
            
        }

        private void FinishedEvent(Dictionary<FileEntry, List<FileEntry>> result, Analytics analytics)
        {
            GridVisibility = Visibility.Visible;
            ProgressDescription = "";
            ProgressVisibility = Visibility.Collapsed;
            Duplicates = result;
            // Numbering starts at 1, and each dictionary entry gets one number. Example: a key
            // with two duplicates, then a key with one, gives rows with groups 1, 1, 1, 2, 2.
            ulong groupNumber = 1;
            foreach (KeyValuePair<FileEntry, List<FileEntry>> group in result)
            {
                // The key goes first and its duplicates follow, so each group's rows stay together
                // in the collection. Rows are added to what is already there, without clearing it.
                DuplicateCollection.Add(new DeletionCandidate() { CandidateFile = group.Key, Delete = false, Group = groupNumber });
                foreach (FileEntry entry in group.Value)
                {
                    DuplicateCollection.Add(new DeletionCandidate() { CandidateFile = entry, Delete = false, Group = groupNumber });
                }
                groupNumber++;
            }

        }
        /// <summary>
        /// A cancelled scan changes nothing here, so the progress view stays as it is.
        /// </summary>
        private void CancelEvent(Analytics analytics)
        {
        }
        private void UpdateEvent(int progress, Analytics analytics)
        {
            // The switch to the comparison text and the determinate bar happens only once. After
            // it, the description no longer equals the preparation text.
            if (ProgressDescription.Equals((string)Application.Current.Resources["WashFusion.Deduplication.Progress.Preperation"]))
            {
                IndeterminateProgress = Visibility.Collapsed;
                ProgressDescription = (string)Application.Current.Resources["WashFusion.Deduplication.Progress.Comparison"];
            }
            Progress = progress;
        }

        private void LongEvent(long filesize, int fileCount)
        {
            // 209715200 is 200 × 1024 × 1024 and 524288000 is 500 × 1024 × 1024. A size above the
            // first needs more than three files, and a size above the second logs alone. Only a
            // log entry results.
            if ((filesize > 209715200 && fileCount > 3) || filesize > 524288000)
            {
                AbstractApplication.Log.Info("Attention: Currently " + fileCount + " are comparing with each other. Each of these files have a size of " + filesize + ". This could take a while");
            }
        }

        /// <summary>
        /// Filled on the worker thread and read in DeletionCompleted. Each run starts a new list.
        /// </summary>
        private List<DeletionCandidate> tempCandidates;
        private void DeleteFilesAsync(object sender, DoWorkEventArgs e)
        {
            tempCandidates = new List<DeletionCandidate>();
            // Rows are not removed inside this loop, so index i stays on the same row while it
            // runs. Removal waits for DeletionCompleted.
            for (int i = 0; i < DuplicateCollection.Count; i++)
            {

                try
                {
                    if (DuplicateCollection[i].Delete)
                    {
                        AbstractApplication.Log.Debug("Delete: " + DuplicateCollection[i].CandidateFile.FullPath);
                        // If the delete throws, the row is neither recorded nor reported, so it
                        // stays in the list still marked.
                        File.Delete(DuplicateCollection[i].CandidateFile.FullPath);
                        tempCandidates.Add(DuplicateCollection[i]);
                        // The percent is measured against all rows, and only rows that are deleted
                        // report. Example: with 4 rows and rows 2 and 4 marked, it reports
                        // 25×2=50, then 25×4=100.
                        decimal percentage = 100 / (decimal)DuplicateCollection.Count * (i + 1);
                        deletionWorker.ReportProgress((int)Math.Round(percentage));
                    }
                }
                catch (Exception ex)
                {
                    AbstractApplication.Log.Error("File cannot be deleted " + ex.Message);
                }
            }
            // DeletionCompleted does not read this result.
            e.Result = true;
        }
        private void DeleteProgressUpdate(object sender, ProgressChangedEventArgs e)
        {
            DeletionProgress = e.ProgressPercentage;
        }
        private void DeletionCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork has finished, so every row recorded by the worker is removed here.
            // Failed rows remain.
            foreach (DeletionCandidate candidate in tempCandidates)
            {
                DuplicateCollection.Remove(candidate);
            }
            // The bar is set to 100, then reset to 0 and hidden, so the next run starts from zero.
            DeletionProgress = 100;
            ConfirmationPromptVisibility = Visibility.Collapsed;
            DeletionProgress = 0;
            DeletionProgressVisibility = Visibility.Collapsed;

        }
    }
}
