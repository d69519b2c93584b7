/*
 * Collects the advanced scan options chosen before a scan and turns them into a
 * FusionConfiguration. Groups of boolean properties act as choices for the view: setting one to
 * true writes its value into SelectedComparisonAlgorithm or SelectedMinSize. The constructor takes
 * the scan location and sources from a given configuration, and init then sets the defaults Sha1
 * and 4096 bytes. StartScan packs the selections into a new configuration and sends it through the
 * mediator, while GoBack returns to the previous view.
 */
using System.Collections.Generic;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using FileFusion.Model.Mediator;
using FusionLogic.File_Comparison;
using FusionLogic.Hardlink_Reversion.Models;
using FusionLogic.Models;
using FileFusion.View.Views;

namespace FileFusion.ViewModel.ViewModels
{
    public class ExpertSettingsViewModel : BaseViewModel
    {
        private const ComparisonAlgorithm DEFAULT_COMPARISON_ALGORITHM = ComparisonAlgorithm.Sha1;
        /// <summary>
        /// Minimum file size in bytes, selected by default through MinSizeFour; the other choices
        /// are 2048, 1024 and 0.
        /// </summary>
        private const int DEFAULT_MINSIZE_THRESHOLD = 4096;
        private IMediator mediator;
        private FusionConfiguration config;


        private List<ComparisonAlgorithm> _userComparisonAlgorithms;
        private ComparisonAlgorithm _selectedComparisonAlgorithm;

        private ExpertSettings _expertSettingsView;
        private ScanLocation _scanLocation;
        private int _selectedMinSize;
        private string[] _sources;
        private string _externBackupPath;

        private bool _safeScan;

        public ExpertSettings ExpertSettingsView
        {
            get { return _expertSettingsView; }
            set { SetProperty(ref _expertSettingsView, value); }
        }

        public string ExternBackupPath
        {
            get { return _externBackupPath; }
            set { SetProperty(ref _externBackupPath, value); }
        }

        public bool IsSHA1
        {
            get { return _isSHA1; }
            set
            {
                SetProperty(ref _isSHA1, value);
                // Only true selects an algorithm. The five flags are independent fields, so
                // clearing one leaves SelectedComparisonAlgorithm at its last value: IsSHA256 =
                // true followed by IsSHA256 = false keeps Sha256.
                if (value) SelectedComparisonAlgorithm = ComparisonAlgorithm.Sha1;
            }
        }

        public bool IsSHA256
        {
            get { return _isSHA256; }
            set
            {
                SetProperty(ref _isSHA256, value);
                if (value) SelectedComparisonAlgorithm = ComparisonAlgorithm.Sha256;
            }
        }

        public bool IsSHA512
        {
            get { return _isSHA512; }
            set
            {
                SetProperty(ref _isSHA512, value);
                if (value) SelectedComparisonAlgorithm = ComparisonAlgorithm.Sha512;
            }
        }

        public bool IsByteRange
        {
            get { return _isByteRange; }
            set
            {
                SetProperty(ref _isByteRange, value);
                if (value) SelectedComparisonAlgorithm = ComparisonAlgorithm.ByteRange;
            }
        }

        public bool IsByteToByte
        {
            get { return _isByteToByte; }
            set
            {
                SetProperty(ref _isByteToByte, value);
                if (value) SelectedComparisonAlgorithm = ComparisonAlgorithm.ByteToByte;
            }
        }

        public bool ExternBackup
        {
            get { return _externBackup; }
            set { SetProperty(ref _externBackup, value); }
        }

        public ComparisonAlgorithm SelectedComparisonAlgorithm
        {
            get { return _selectedComparisonAlgorithm; }
            set { SetProperty(ref _selectedComparisonAlgorithm, value); }
        }

        public bool MinSizeFour
        {
            get { return _minSizeFour; }
            set
            {
                SetProperty(ref _minSizeFour, value);
                // The size flags follow the same pattern: MinSizeTwo = true sets 2048, and setting
                // it back to false keeps whatever size was last chosen.
                if (value) SelectedMinSize = DEFAULT_MINSIZE_THRESHOLD;
            }
        }

        public bool MinSizeTwo
        {
            get { return _minSizeTwo; }
            set
            {
                SetProperty(ref _minSizeTwo, value);
                if (value) SelectedMinSize = 2048;
            }
        }

        public bool MinSizeOne
        {
            get { return _minSizeOne; }
            set
            {
                SetProperty(ref _minSizeOne, value);
                if (value) SelectedMinSize = 1024;
            }
        }

        public bool MinSizeNull
        {
            get { return _minSizeNull; }
            set
            {
                SetProperty(ref _minSizeNull, value);
                if (value) SelectedMinSize = 0;
            }
        }

        public bool IncludeHiddenFiles
        {
            get { return _includeHiddenFiles; }
            set { SetProperty(ref _includeHiddenFiles, value); }
        }

        public string[] Sources
        {
            get { return _sources; }
            set { SetProperty(ref _sources, value); }
        }

        public ScanLocation ScanLocation
        {
            get { return _scanLocation; }
            set { SetProperty(ref _scanLocation, value); }
        }

        /// <summary>
        /// The order of this list is the order in which bound controls see the entries:
        /// byte-to-byte, byte range, then the three SHA variants.
        /// </summary>
        public List<ComparisonAlgorithm> UserComparisonAlgorithms
        {
            get { return _userComparisonAlgorithms; }
            set { SetProperty(ref _userComparisonAlgorithms, value); }
        }

        /// <summary>
        /// Passed as the minimum-size argument to FusionConfiguration in StartScan.
        /// </summary>
        public int SelectedMinSize
        {
            get { return _selectedMinSize; }
            set { SetProperty(ref _selectedMinSize, value); }
        }

       
        public bool SafeScan
        {
            get { return _safeScan; }
            set { SetProperty(ref _safeScan, value); }
        }

        public ICommand StartScanCommand { get; set; }

        public ICommand GoBackCommand { get; set; }

        private bool _isByteRange;
        private bool _isByteToByte;
        private bool _isSHA1;
        private bool _isSHA256;
        private bool _isSHA512;
        private bool _minSizeNull;
        private bool _minSizeOne;
        private bool _minSizeTwo;
        private bool _minSizeFour;
        private bool _includeHiddenFiles;
        private bool _externBackup;

        public ExpertSettingsViewModel(FusionConfiguration config)
        {
            // Only the location and sources come from the given configuration; every other option
            // starts from the defaults set in init.
            ScanLocation = config.ScanLocation;
            Sources = config.Sources;
            init();
        }

        private void init()
        {
            mediator = Mediator.Instance;
            StartScanCommand = new RelayCommand(StartScan);
            GoBackCommand = new RelayCommand(GoBack);
            // The defaults go through the public setters. IsSHA1 = true therefore also sets
            // SelectedComparisonAlgorithm to Sha1, and MinSizeFour = true sets SelectedMinSize to
            // 4096, each with change notifications.
            SafeScan = true;

            IsSHA1 = true;

            MinSizeFour = true;
            UserComparisonAlgorithms = new List<ComparisonAlgorithm>()
            {
                ComparisonAlgorithm.ByteToByte,
                ComparisonAlgorithm.ByteRange,
                ComparisonAlgorithm.Sha1,
                ComparisonAlgorithm.Sha256,
                ComparisonAlgorithm.Sha512
            };
        }

        private void StartScan(object obj)
        {
            // Builds a fresh configuration from the current selections. Reversion is fixed to
            // NoReversion, and the two other boolean arguments are fixed to false.
            config = new FusionConfiguration(ScanLocation, Sources,
                ReversionType.NoReversion,
                SelectedComparisonAlgorithm, 
                false,
                SelectedMinSize,
                IncludeHiddenFiles,
                SafeScan, false); 
            // Navigation is hidden before the scan view is requested, and the configuration
            // travels as the argument of the ChangeToScanView message.
            mediator.NotifyColleagues(MediatorToken.HideNavigation);
            mediator.NotifyColleagues(MediatorToken.ChangeToScanView, config);
        }

        private void GoBack(object obj)
        {
            // Returns through the mediator without building a configuration, so the choices made
            // here are not passed on.
            mediator.NotifyColleagues(MediatorToken.ChangeToLastView);
        }
    }
}
