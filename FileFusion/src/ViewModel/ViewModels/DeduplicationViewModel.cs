/*
 * Runs a duplicate-file job in two phases for the UI: a scan worker finds duplicate groups, and a
 * replace worker then acts on them, either at once or after a confirmation step. The constructor
 * wires the scan worker's callbacks to this view model. The finished scan's groups are kept in
 * scanResult and handed to a replace worker that is created afresh on each replace. One stopwatch
 * and dispatcher timer time both phases and copy the elapsed time into Analytics. Navigation and
 * settings are locked through the shared mediator when a scan starts, and they are released when a
 * scan finds nothing, a replacement finishes, a run is cancelled, or the confirmation step is
 * backed out of.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AbMft.FileSystemScanner;
using FileFusion.Helper;
using FileFusion.Model;
using FileFusion.View.Controls;
using WashFusion.ViewModel.Converter;
using FusionLogic.AsyncWorker;
using FusionLogic.File_Comparison;
using FusionLogic.Hardlink_Reversion.Models;
using FusionLogic.Helper;
using FusionLogic.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace FileFusion.ViewModel.ViewModels {
    public class DeduplicationViewModel : BaseViewModel {
        private Model.Mediator.IMediator mediator;

        private AsyncScanWorker scanWorker;

        private AsyncReplaceWorker replaceWorker;

        /// <summary>
        /// The stopwatch is stopped but never reset, so Start resumes from the earlier total: a 10
        /// s scan followed by a 5 s replacement shows 15 s.
        /// </summary>
        private Stopwatch watch;

        private DispatcherTimer timer;

        /// <summary>
        /// Assigned by finishedScanEvent and passed unchanged to each new AsyncReplaceWorker.
        /// </summary>
        private Dictionary<FileEntry, List<FileEntry>> scanResult;

        private FusionConfiguration fusionConfig;

        private Analytics _analytics;

        private FileInfo _currentComparisonFile;

        private int _scanProgress;

        private int _currentFileComparisonCount;

        private bool _forceReplacement;

        private long _totalDuplicates;

        private long _replacements;

        private long _processedDuplicates;

        private long _possibleSavings;

        private long _currentSavings;

        private long _actualSavings;

        private long _currentComparisonFileSize;

        private string[] _sources;

        private string _currentOperationStatus;

        private string _scanHint;

        private string _dialogDescription;

        private Visibility _checkboxVisibility;

        private Visibility _stepBetweenVisibility;

        private bool _isActive;

        #region Properties

        public bool IsActive {
            get => _isActive;
            set { SetProperty(ref _isActive, value); }
        }

        public Visibility CheckboxVisibility {
            get => _checkboxVisibility;
            set { SetProperty(ref _checkboxVisibility, value); }
        }

        public int ScanProgress {
            get => _scanProgress;
            set { SetProperty(ref _scanProgress, value); }
        }

        public string CurrentOperationStatus {
            get => _currentOperationStatus;
            set { SetProperty(ref _currentOperationStatus, value); }
        }

        public string DialogDescription {
            get => _dialogDescription;
            set { SetProperty(ref _dialogDescription, value); }
        }

        public long TotalDuplicates {
            get => _totalDuplicates;
            set { SetProperty(ref _totalDuplicates, value); }
        }

        public bool ForceReplacement {
            get => _forceReplacement;
            set { SetProperty(ref _forceReplacement, value); }
        }

        public long ProcessedDuplicates {
            get => _processedDuplicates;
            set { SetProperty(ref _processedDuplicates, value); }
        }

        public long PossibleSavings {
            get => _possibleSavings;
            set { SetProperty(ref _possibleSavings, value); }
        }

        public long ActualSavings {
            get => _actualSavings;
            set { SetProperty(ref _actualSavings, value); }
        }

        public long CurrentSavings {
            get => _currentSavings;
            set { SetProperty(ref _currentSavings, value); }
        }

        public long Replacements {
            get => _replacements;
            set { SetProperty(ref _replacements, value); }
        }

        public string[] Sources {
            get => _sources;
            set { SetProperty(ref _sources, value); }
        }

        public String CurrentScanSource {
            get => _currentScanSource;
            set { SetProperty(ref _currentScanSource, value); }
        }

        public String ScanHint {
            get => _scanHint;
            set { SetProperty(ref _scanHint, value); }
        }

        public int CurrentFileComparisonCount {
            get => _currentFileComparisonCount;
            set { SetProperty(ref _currentFileComparisonCount, value); }
        }

        public long CurrentComparisonFileSize {
            get => _currentComparisonFileSize;
            set { SetProperty(ref _currentComparisonFileSize, value); }
        }

        public FileInfo CurrentComparisonFile {
            get => _currentComparisonFile;
            set { SetProperty(ref _currentComparisonFile, value); }
        }

        /// <summary>
        /// This is a plain auto-property, so unlike the properties above it raises no change
        /// notification when set.
        /// </summary>
        public bool IsScanning { get; set; }

        /// <summary>
        /// Initialised to empty so that the Equals call in updateScanEvent always has a non-null
        /// receiver.
        /// </summary>
        private string _currentScanSource = string.Empty;

        public Analytics Analytics {
            get => _analytics;
            set {
                SetProperty(ref _analytics, value);
            }
        }

        public Visibility StepBetweenVisibility {
            get => _stepBetweenVisibility;
            set {
                SetProperty(ref _stepBetweenVisibility, value);
            }
        }


        #endregion Properties

        #region Commands

        public ICommand ExecuteScanProcessCommand { get; set; }

        public ICommand CancelScanProcessCommand { get; set; }

        public ICommand ExecuteReplaceCommand { get; set; }

        public ICommand CancelReplaceCommand { get; set; }

        public ICommand CancelInBetweenCommand { get; set; }

        /// <summary>
        /// Set from outside this class; the finish, replace and cancel paths call it without a null
        /// check, so it must be assigned before a scan completes.
        /// </summary>
        public PulsateCircleAnimation PulsateAnimation { get; set; }

        #endregion Commands

        #region Methods

        public DeduplicationViewModel(FusionConfiguration config) {
            this.fusionConfig = config;
            init();
        }

        /// <summary>
        /// Analytics is created before scanWorker because the worker receives this same instance;
        /// later callbacks overwrite Analytics with the instance they pass back.
        /// </summary>
        private void init() {
            IsActive = true;
            Analytics = null;
            CheckboxVisibility = Visibility.Visible;
            ForceReplacement = false;
            StepBetweenVisibility = Visibility.Collapsed;

            timer = new DispatcherTimer();
            watch = new Stopwatch();
            mediator = Model.Mediator.Mediator.Instance;

            mediator.NotifyColleagues(Model.Mediator.MediatorToken.SetOptimizingFlag);

            timer.Tick += timerTick;

            Analytics = new Analytics();
            ExecuteScanProcessCommand = new RelayCommand(ExecuteScanProcess);
            CancelScanProcessCommand = new RelayCommand(CancelScanProcess);
            ExecuteReplaceCommand = new RelayCommand(ExecuteReplaceProcess);
            CancelInBetweenCommand = new RelayCommand(CancelInBetween);

            ScanProgress = 0;

            LogScanConfiguration(this.fusionConfig);
            scanWorker = new AsyncScanWorker(this.fusionConfig, Analytics, AbstractApplication.Log);
            // These are delegate assignments, not event subscriptions, so each callback has
            // exactly this one handler.
            scanWorker.ProgressUpdateEvent = updateScanEvent;
            scanWorker.DuplicateScanFinishedEvent = finishedScanEvent;
            scanWorker.ProcessCancelEvent = cancelScanEvent;
            scanWorker.NotifyForLongScanEvent = LongScanNotificationEvent;
        }

        /// <summary>
        /// Backs out of the confirmation step shown after a scan that found duplicates: it releases
        /// the navigation and settings locks, returns to the previous view and drops the results'
        /// Analytics.
        /// </summary>
        private void CancelInBetween(object obj) {
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnlockNavigation);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnblockNavigation);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.ToggleNavigationPanel);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.ChangeToLastView);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.Sunrise);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnblockSettings);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnsetOptimizingFlag);
            Analytics = null;
        }

        private void ExecuteReplaceProcess(object obj) {
            // Sunrise is sent only when the confirmation step was visible, undoing the Eclipse
            // that finishedScanEvent sent when it showed that step; the forced path never showed
            // it, so it sends nothing.
            if (StepBetweenVisibility != Visibility.Collapsed) {
                StepBetweenVisibility = Visibility.Collapsed;
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.Sunrise);
            }

            mediator.NotifyColleagues(Model.Mediator.MediatorToken.TriggerScanCompleteAnimation);
            CurrentOperationStatus = (string)Application.Current.Resources["FileFusion.Deduplication.VM.OperationStatus.Replace"];
            // ScanProgress is reused as the replacement progress bar, so it restarts from 0 here.
            ScanProgress = 0;
            CurrentScanSource = string.Empty;
            PulsateAnimation.ContinuePulsating();

            watch.Start();
            timer.Start();
            // Built with the groups and Analytics from the finished scan; cancellation is routed
            // to the same handler the scan uses.
            replaceWorker = new AsyncReplaceWorker(scanResult, Analytics, this.fusionConfig, AbstractApplication.AppInformation, AbstractApplication.Log);
            replaceWorker.CancelReplaceEvent = cancelScanEvent;
            replaceWorker.ReplaceDuplicatesUpdateEvent = UpdateReplacement;
            replaceWorker.ReplaceDuplicatesFinishedEvent = FinishedReplacement;

            // Every replace run started from this view model is flagged as trial.
            replaceWorker.IsTrial = true;
            AbstractApplication.Log.Info("is Trialversion");
            AbstractApplication.Log.Info("Execute Replace Process");
            replaceWorker.Execute();
        }

        /// <summary>
        /// Only one worker is cancelled, and the scan worker is checked first. The UI cleanup
        /// happens later, when the worker calls back into cancelScanEvent.
        /// </summary>
        private void CancelScanProcess(object obj) {
            AbstractApplication.Log.Info("Cancel Scan Process");
            IsActive = false;
            if (scanWorker != null && scanWorker.IsActive) {
                scanWorker.Cancel();
            } else if (replaceWorker != null && replaceWorker.IsActive) {
                replaceWorker.Cancel();
            }

            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnsetOptimizingFlag);
            CurrentOperationStatus = (string)Application.Current.Resources["FileFusion.Deduplication.VM.OperationStatus.Cancel"];
        }

        /// <summary>
        /// Navigation locks and timing start after Execute has been called; the worker reports back
        /// through the callbacks wired up in init.
        /// </summary>
        private void ExecuteScanProcess(object obj) {
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.BlockSettings);
            CurrentOperationStatus = (string)Application.Current.Resources["FileFusion.Deduplication.VM.OperationStatus.Initialize"];
            scanWorker.Execute();
            IsScanning = true;
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.LockNavigation);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.BlockNavigation);
            timer.Start();
            watch.Start();
        }

        /// <summary>
        /// Pushes the running stopwatch time into Analytics on each timer tick while a phase is
        /// running.
        /// </summary>
        private void timerTick(object sender, EventArgs e) {
            Analytics.TotalTime = watch.Elapsed;
        }

        private void updateScanEvent(int progress, Analytics analytics) {
            CurrentOperationStatus = (string)Application.Current.Resources["FileFusion.Deduplication.VM.OperationStatus.Scan"];

            // Once finishedScanEvent has set 100, late progress reports are ignored, so a stray
            // report of 97 cannot pull a finished bar backwards.
            if (ScanProgress < 100) {
                ScanProgress = progress;
            }

            TotalDuplicates = analytics.TotalDuplicates;
            PossibleSavings = analytics.PossibleSavings;

            // Compares against the backing field so that only a real change of source is assigned.
            if (!_currentScanSource.Equals(analytics.CurrentScanSource)) {
                CurrentScanSource = analytics.CurrentScanSource;
            }
        }

        /// <summary>
        /// Shows a hint with the file count and the formatted size only when both are positive; a
        /// size of 0 or a count of 0 clears the hint.
        /// </summary>
        private void LongScanNotificationEvent(long filesize, int fileCount) {
            ByteConverter byteConverter = new ByteConverter();

            if (filesize > 0 && fileCount > 0) {
                ScanHint = string.Format((string)Application.Current.Resources["FileFusion.Deduplication.ScanHint"], fileCount, (string)byteConverter.Convert(filesize, typeof(string), null, CultureInfo.CurrentCulture));
            } else {
                ScanHint = "";
            }
        }

        /// <summary>
        /// Ends the scan phase. It settles the UI and stores the results, then picks one of three
        /// paths: forced replacement, a confirmation step, or a direct jump to the report when
        /// nothing was found.
        /// </summary>
        private void finishedScanEvent(Dictionary<FileEntry, List<FileEntry>> result, Analytics analytics) {
            ScanHint = "";
            PulsateAnimation.PausePulsating();
            ByteConverter byteConverter = new ByteConverter();
            string savedSpace = (string)byteConverter.Convert(analytics.PossibleSavings,
                                                              typeof(string),
                                                              null,
                                                              CultureInfo.CurrentCulture);
            DialogDescription = string.Format((string)Application.Current.Resources["FileFusion.Deduplication.Dialog.Description"], savedSpace);
            // The bar is forced to 100 whatever the last progress report said.
            ScanProgress = 100;
            CurrentComparisonFile = null;
            CheckboxVisibility = Visibility.Hidden;
            Analytics = analytics;

            LogSearchResult();

            // Timing is paused here; ExecuteReplaceProcess resumes it if replacement follows.
            watch.Stop();
            timer.Stop();
            scanResult = result;

            if (analytics.TotalDuplicates > 0) {
                if (ForceReplacement) {
                    AbstractApplication.Log.Info("Force auto replacement");
                    // Goes through the command rather than calling the method, so the flow is the
                    // same as pressing the button.
                    ExecuteReplaceCommand.Execute(null);
                } else {
                    AbstractApplication.Log.Info("Show Safety Query for replacement process");
                    // Navigation stays locked while the step is shown; it is released by either
                    // CancelInBetween or the replacement's completion.
                    StepBetweenVisibility = Visibility.Visible;
                    mediator.NotifyColleagues(Model.Mediator.MediatorToken.Eclipse);
                }
            } else {

                // No duplicates: the animation ends, every lock taken at scan start is released,
                // and the report opens with the scan's Analytics.
                PulsateAnimation.StopPulsating();
                PulsateAnimation.StartEndAnimation();
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.TriggerScanCompleteAnimation);
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnlockNavigation);
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnblockNavigation);
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnblockSettings);
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnsetOptimizingFlag);
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.ChangeToReportView, Analytics);
            }
        }

        /// <summary>
        /// Copies the replace worker's running totals into the bound properties.
        /// </summary>
        private void UpdateReplacement(int progress, Analytics analytics) {
            ScanProgress = progress;
            Replacements = analytics.Replacements;
            ActualSavings = analytics.ActualSavings;
        }

        /// <summary>
        /// Ends the replace phase: it stops the animation and timing and releases all navigation
        /// and settings locks.
        /// </summary>
        private void FinishedReplacement(Analytics analytics) {
            PulsateAnimation.StopPulsating();
            PulsateAnimation.StartEndAnimation();
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.TriggerScanCompleteAnimation);

            Analytics = analytics;

            LogReplacementResult();

            watch.Stop();
            timer.Stop();

            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnblockNavigation);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnlockNavigation);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnblockSettings);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnsetOptimizingFlag);

            // A restriction is saved only when at least one file was replaced; for example, a run
            // cancelled before its first replacement (Replacements = 0) saves nothing.
            if (Analytics.Replacements > 0) {
                AbstractApplication.Log.Info("Restrict further operations");
                VersionRestrictionHelper versionHelper = new VersionRestrictionHelper();
                versionHelper.SaveVesionRestriction(Analytics);
            }

            // A cancelled replacement stays on this view instead of opening the report.
            if (!Analytics.ReplacementCanceled) {
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.ChangeToReportView, Analytics);
            }
        }

        /// <summary>
        /// Shared by scan and replace cancellation, since both workers' cancel callbacks point
        /// here.
        /// </summary>
        private void cancelScanEvent(Analytics analytics) {
            AbstractApplication.Log.Info("Scan has been canceled by User");
            PulsateAnimation.StopPulsating();
            PulsateAnimation.CancelAnimation();
            CurrentScanSource = String.Empty;
            CurrentComparisonFile = null;
            Analytics = analytics;
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnlockNavigation);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnblockNavigation);
            watch.Stop();
            timer.Stop();
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnblockSettings);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.UnsetOptimizingFlag);
        }

        /// <summary>
        /// Sources are joined with ", " and the last one has no separator, so ["c", "d"] is logged
        /// as "c, d". A null Sources array is logged as the whole-PC location.
        /// </summary>
        private void LogScanConfiguration(FusionConfiguration config) {
            AbstractApplication.Log.Info("Current Scan Configuration");
            AbstractApplication.Log.Info("ScanLocation: " + config.ScanLocation.ToString());
            String sources = "";

            if (config.Sources != null) {
                for (int i = 0; i < config.Sources.Length; i++) {
                    if (i != config.Sources.Length - 1) {
                        sources += config.Sources[i] + ", ";
                    } else {
                        sources += config.Sources[i];
                    }
                }
            } else {
                sources = ScanLocation.wholePC.ToString();
            }

            AbstractApplication.Log.Info("Sources To Scan: " + sources);
            AbstractApplication.Log.Info("Algorithm: " + config.ComparisonAlgorithm.ToString());
            AbstractApplication.Log.Info("Minimal Size Threshold: " + config.MinSizeThreshold);
            AbstractApplication.Log.Info("Undo Type: " + config.ReversionType.ToString());
            AbstractApplication.Log.Info("SafeScan: " + config.SafeScan.ToString());
        }

        /// <summary>
        /// ScannedSources is joined the same way; an empty list logs an empty source string.
        /// </summary>
        private void LogSearchResult() {
            AbstractApplication.Log.Info("Finished Scan Process");
            AbstractApplication.Log.Info("Total Duplicates: " + Analytics.TotalDuplicates);
            String sources = "";

            for (int i = 0; i < Analytics.ScannedSources.Count; i++) {
                if (i != Analytics.ScannedSources.Count - 1) {
                    sources += Analytics.ScannedSources[i] + ", ";
                } else {
                    sources += Analytics.ScannedSources[i];
                }
            }

            AbstractApplication.Log.Info("Scanned Resources: " + sources);

            ByteConverter converter = new ByteConverter();

            AbstractApplication.Log.Info("Possible Savings: " + (string)converter.Convert(Analytics.PossibleSavings, typeof(string), null, CultureInfo.CurrentCulture));
        }

        private void LogReplacementResult() {
            AbstractApplication.Log.Info("Finished Replacement Process");
            String sources = "";

            for (int i = 0; i < Analytics.ScannedSources.Count; i++) {
                if (i != Analytics.ScannedSources.Count - 1) {
                    sources += Analytics.ScannedSources[i] + ", ";
                } else {
                    sources += Analytics.ScannedSources[i];
                }
            }

            AbstractApplication.Log.Info("Scanned Resources: " + sources);
            AbstractApplication.Log.Info("Replacements: " + Analytics.Replacements + " / " + Analytics.TotalDuplicates);

            ByteConverter converter = new ByteConverter();

            // Logs actual against possible savings, each formatted by ByteConverter, as "actual /
            // possible".
            AbstractApplication.Log.Info("Savings: " + (string)converter.Convert(Analytics.ActualSavings, typeof(string), null, CultureInfo.CurrentCulture)
                                                    + " / " + (string)converter.Convert(Analytics.PossibleSavings, typeof(string), null, CultureInfo.CurrentCulture));
        }
        #endregion Methods
    }
}
