/*
 * Lets the user pick folders for a scan and starts either a scan or the expert-settings view. The
 * list starts from FavouriteHelper's saved favourites; AddFolder then either selects an existing
 * entry or inserts a new one at the top. NewPath is shared status text: it shows either a folder
 * path or a localized message from application resources. Both commands that leave this view stay
 * disabled while no folder is selected, and both send HideNavigation before a view-change token
 * through the mediator. MainViewModel registers the handlers that switch the view.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using FileFusion.Helper;
using FileFusion.Model;
using FileFusion.Model.Enum;
using FileFusion.Model.Mediator;
using FusionLogic.File_Comparison;
using FusionLogic.Hardlink_Reversion.Models;
using FusionLogic.Models;
using Ookii.Dialogs.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace FileFusion.ViewModel.ViewModels
{
    using View = FileFusion.Model.Enum.View;

    public class FolderSelectionViewModel : BaseViewModel
    {
        #region Members

        /// <summary>
        /// Taken from Mediator.Instance in the constructor; only used to send navigation and
        /// view-change tokens, never to register handlers.
        /// </summary>
        private IMediator mediator;

        /// <summary>
        /// Supplies the initial Directories and receives the whole list again in ScanFolders, so
        /// favourites are written only when a scan is started.
        /// </summary>
        private FavouriteHelper favHelper;

        #endregion Members

        #region Properties

        private ObservableCollection<FusionFolder> _directories;
        private string _newPath;
        private FusionFolder _selectedFolder;

        /// <summary>
        /// Holds either a real path or a localized message such as the error text, so code that
        /// reads it must not treat it as a path.
        /// </summary>
        public string NewPath
        {
            get { return _newPath; }
            set { SetProperty(ref _newPath, value); }
        }

        public FusionFolder SelectedFolder
        {
            get { return _selectedFolder; }
            set
            {
                SetProperty(ref _selectedFolder, value);
                // NewPath mirrors the chosen folder's full path; a cleared selection clears it.
                NewPath = value?.Info.FullName;
            }
        }

        /// <summary>
        /// The CanExecute checks and the scan read whichever collection is current, so replacing it
        /// also changes what those commands see.
        /// </summary>
        public ObservableCollection<FusionFolder> Directories
        {
            get
            {
                return _directories;
            }

            set
            {
                SetProperty(ref _directories, value);
            }
        }

        #endregion Properties

        #region Commands

        public ICommand AddFolderCommand { get; set; }

        public ICommand ScanCommand { get; set; }

        public ICommand GotoExpertSettingsCommand { get; set; }

        public ICommand RefreshPathCommand { get; set; }

        #endregion Commands

        #region Constructor

        public FolderSelectionViewModel()
        {
            favHelper = new FavouriteHelper();

            // Favourites are loaded once per instance; later additions exist only in memory until
            // ScanFolders saves them.
            Directories = new ObservableCollection<FusionFolder>(favHelper.LoadFavourites());

            AddFolderCommand = new RelayCommand(AddFolder);

            // ConditionToContinue gates the scan, so the command reports disabled while every
            // folder is unselected.
            ScanCommand = new RelayCommand(ScanFolders, ConditionToContinue);

            GotoExpertSettingsCommand = new RelayCommand(GotoExpertSettings, ConditionToContinueExperts);

            RefreshPathCommand = new RelayCommand(RefreshPath);

            mediator = Mediator.Instance;
        }
        #endregion Constructor

        #region Creator
        /// <summary>
        /// The command parameter must be a FusionFolder: any other type throws
        /// InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        private void RefreshPath(object obj)
        {
            NewPath = ((FusionFolder)obj).Info.FullName;
        }

        /// <summary>
        /// Stops at the first selected folder; an empty collection returns false and disables the
        /// command.
        /// </summary>
        private bool ConditionToContinue(object obj)
        {
            foreach (var item in Directories)
            {
                if (item.IsSelected) return true;
            }
            return false;
        }

        private bool ConditionToContinueExperts(object obj)
        {
            foreach (var item in Directories)
            {
                if (item.IsSelected) return true;
            }
            return false;
        }

        /// <summary>
        /// Sends HideNavigation, then a ChangeView token carrying View.TrialExpertSettings, which
        /// MainViewModel.ChangeView turns into a ViewChanged event.
        /// </summary>
        private void GotoExpertSettings(object obj)
        {
            var folderPathes = new List<string>();
            foreach (var item in Directories)
            {
                if (item.IsSelected) folderPathes.Add(item.Info.FullName);
            }
            mediator.NotifyColleagues(MediatorToken.HideNavigation);
            mediator.NotifyColleagues(MediatorToken.ChangeView, View.TrialExpertSettings);
        }
       
        private void ScanFolders(object obj)
        {
            // Paths follow the order of Directories, so folders inserted at index 0 by AddFolder
            // come first in the configuration.
            var folderPathes = new List<string>();
            foreach (var item in Directories)
            {
                if (item.IsSelected) folderPathes.Add(item.Info.FullName);
            }
            // Only the folder list varies between scans; every other argument is passed as the
            // fixed value shown.
            var config = new FusionConfiguration(
                ScanLocation.Folder,
                folderPathes.ToArray(),
                ReversionType.Conservative,
                ComparisonAlgorithm.MD5,
                false,
                4096,
                false,
                true,
                false);
            // Favourites are saved before the restriction check, so the list is kept even when the
            // scan is redirected to the expired view.
            favHelper.UpdateFavourites(Directories.ToList());

            // check trial version expiration
            AbDefault.AbstractApplication.Log.Info("Restriction: Website -> go to TrialExpertSettingsView");
            VersionRestrictionHelper helper = new VersionRestrictionHelper();
            VersionRestriction r = helper.getVersionRestriction();

            // A null restriction counts as not expired; only IsExpired == true leads to the
            // TrialExpired view.
            if (r != null && r.IsExpired == true)
            {
                mediator.NotifyColleagues(MediatorToken.HideNavigation);
                mediator.NotifyColleagues(MediatorToken.ChangeView, View.TrialExpired);
            }
            else
            {
                mediator.NotifyColleagues(MediatorToken.HideNavigation);
                // MainViewModel forwards this payload to the Deduplication view only when its
                // runtime type is exactly FusionConfiguration.
                mediator.NotifyColleagues(MediatorToken.ChangeToScanView, config);
            }
        }

        private void AddFolder(object obj)
        {
            VistaFolderBrowserDialog dialog = new VistaFolderBrowserDialog();
            // ShowDialog returns bool?, so both cancel and null skip the whole block, including
            // the HideNavigation at the end.
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // check if new Drive is Network or CDROM, because they wont get log events and cant be accessed
                    DriveInfo drive = new DriveInfo(dialog.SelectedPath.Substring(0, 1));
                    // The drive is named by the first character of the chosen path: for "D:\Data"
                    // it is "D". Network and CD-ROM drives are refused, and NewPath is left
                    // holding a drive-type message.
                    if (drive.DriveType == DriveType.Network || drive.DriveType == DriveType.CDRom)
                    {
                        NewPath = (string) Application.Current.FindResource("FileFusion.FolderSelection.FolderActivated");
                        switch (drive.DriveType)
                        {
                            case DriveType.Network:
                                NewPath = (string) Application.Current.FindResource("FileFusion.FolderSelection.DriveType.Network");
                                break;

                            case DriveType.CDRom:
                                NewPath = (string) Application.Current.FindResource("FileFusion.FolderSelection.DriveType.CDROM");
                                break;
                        }
                        AbDefault.AbstractApplication.Log.Error("Failed to add a Folder from DriveType: " + drive.DriveType.ToString());
                    }
                    else
                    {
                        // proof the existence of the new Folder in the Collection
                        var result = Directories.Where(x => x.Info.FullName.Equals(dialog.SelectedPath));
                        // The match is an exact, case-sensitive comparison of full names; zero
                        // matches, and also two or more, fall through to inserting a new entry.
                        if (result.Count() == 1)
                        {
                            // Picking a folder that is listed but unselected selects it instead of
                            // adding a duplicate.
                            if (!result.First().IsSelected)
                            {
                                result.First().IsSelected = true;
                                NewPath = (string) Application.Current.FindResource("FileFusion.FolderSelection.FolderActivated");
                                AbDefault.AbstractApplication.Log.Info("Add Folder: " + NewPath);
                            }
                            else // Folder is already selected
                            {
                                NewPath = (string) Application.Current.FindResource("FileFusion.FolderSelection.FolderAlreadySelected");
                                AbDefault.AbstractApplication.Log.Info("Tried to add an already selected Folder: " + NewPath);
                            }
                        }
                        else
                        {
                            NewPath = dialog.SelectedPath;
                            // The new folder goes to the top, already selected, so the scan
                            // command becomes available without a further click.
                            Directories.Insert(0, new FusionFolder() { Info = new DirectoryInfo(NewPath), IsSelected = true });
                            AbDefault.AbstractApplication.Log.Info("Add Folder: " + NewPath);
                        }
                    }
                }
                catch (UnauthorizedAccessException e)
                {
                    // All three handled exceptions are logged and show the generic error resource;
                    // any other exception type propagates out of the command.
                    AbDefault.AbstractApplication.Log.Error(e.Message);
                    NewPath = (string)Application.Current.FindResource("FileFusion.Error");
                }
                catch (PathTooLongException e)
                {
                    AbDefault.AbstractApplication.Log.Error(e.Message);
                    NewPath = (string)Application.Current.FindResource("FileFusion.Error");
                }
                catch (ArgumentException e)
                {
                    // For example, a UNC path such as "\\server\share" gives "\" as the drive
                    // name, which DriveInfo rejects with ArgumentException.
                    AbDefault.AbstractApplication.Log.Error(e.Message);
                    NewPath = (string)Application.Current.FindResource("FileFusion.Error");
                }
                // Sent after every confirmed dialog, whether the folder was added, refused or
                // failed.
                mediator.NotifyColleagues(MediatorToken.HideNavigation);
            }
        }
        #endregion Creator
    }
}
