/*
 * Lists the NTFS drives as selectable entries, then either starts a scan of the selected drives
 * with a fixed configuration or switches to the expert-settings view. Both commands can run only
 * while at least one drive is selected. Before a scan starts, a stored version restriction is
 * read, and an expired one sends the user to the expired view instead.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using FileFusion.Helper;
using FileFusion.Model;
using FusionLogic.File_Comparison;
using FusionLogic.Helper;
using FusionLogic.Hardlink_Reversion.Models;
using FusionLogic.Models;
using System.Collections.Generic;
using System.Windows.Input;

namespace FileFusion.ViewModel.ViewModels {
    public class DriveSelectionViewModel : BaseViewModel {
        private Model.Mediator.IMediator mediator;

        private List<FusionDrive> _drives;

        #region Properties

        public List<FusionDrive> Drives {
            get => _drives;
            set { this.SetProperty(ref _drives, value); }
        }

        #endregion Properties

        #region Commands

        public ICommand ScanCommand { get; set; }

        public ICommand ExpertSettingsCommand { get; set; }

        #endregion Commands

        #region Methods

        public DriveSelectionViewModel() {
            this.mediator = Model.Mediator.Mediator.Instance;
            Drives = new List<FusionDrive>();

            AbstractApplication.Log.Info("Get NTFS Drives");
            var drives = NtfsDriveHelper.getNtfsDrives(AbstractApplication.Log);

            foreach (var drive in drives) {
                // Every drive starts unselected, so both commands start disabled.
                var d = new FusionDrive() {
                    Drive = drive,
                    IsSelected = false
                };
                Drives.Add(d);
            }

            ScanCommand = new RelayCommand(ScanDrives, ConditionToContinue);
            ExpertSettingsCommand = new RelayCommand(GotoExpertSettings, ConditionToContinueExperts);
        }

        /// <summary>
        /// Returns on the first selected drive; an empty or wholly unselected list gives false,
        /// which disables the command.
        /// </summary>
        private bool ConditionToContinue(object obj) {
            foreach (var drive in Drives) {
                if (drive.IsSelected) {
                    return true;
                }
            }
            return false;
        }

        private bool ConditionToContinueExperts(object obj) {
            foreach (var drive in Drives) {
                if (drive.IsSelected) {
                    return true;
                }
            }
            return false;
        }

        private void GotoExpertSettings(object obj) {
            var selected = new List<string>();

            foreach (var drive in Drives) {
                if (drive.IsSelected) {
                    // Each drive is reduced to the first character of its name in lower case, so
                    // "C:\" becomes "c".
                    selected.Add(drive.Drive.Name.Substring(0, 1).ToLower());
                }
            }

            mediator.NotifyColleagues(Model.Mediator.MediatorToken.HideNavigation);
            mediator.NotifyColleagues(Model.Mediator.MediatorToken.ChangeView, FileFusion.Model.Enum.View.TrialExpertSettings);
        }

        private void ScanDrives(object obj) {
            var selected = new List<string>();

            foreach (var drive in Drives) {
                if (drive.IsSelected) {
                    selected.Add(drive.Drive.Name.Substring(0, 1).ToLower());
                }
            }

            // The scan settings are fixed here and not read from the user: simulation reversion
            // and byte-to-byte comparison, with the remaining values passed in the constructor's
            // positional order.
            var config = new FusionConfiguration(ScanLocation.selectedDrivesAndFolders,
                                                     selected.ToArray(),
                                                     ReversionType.Simulation,
                                                     ComparisonAlgorithm.ByteToByte,
                                                     false, 4096, false, true, false);

            AbstractApplication.Log.Info("Restriction: Website -> go to TrialExpertSettingsView");

            VersionRestrictionHelper versionHelper = new VersionRestrictionHelper();
            VersionRestriction res = versionHelper.getVersionRestriction();

            // A null result, meaning no stored restriction, counts as not expired, and the scan
            // goes ahead.
            if (res != null && res.IsExpired) {
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.HideNavigation);
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.ChangeView, FileFusion.Model.Enum.View.TrialExpired);

            } else {
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.HideNavigation);
                // The built configuration travels with the view-change message for the scan view
                // to use.
                mediator.NotifyColleagues(Model.Mediator.MediatorToken.ChangeToScanView, config);
            }
        }
        #endregion Methods
    }
}
