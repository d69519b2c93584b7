/*
 * Builds the trial-expired message that shows disk space in use. init adds up used bytes on the
 * drives, and the constructor subtracts recorded savings and formats the result into a resource
 * string.
 */
using System;
using System.IO;
using System.Windows;
using System.Globalization;
using FusionLogic.Models;
using AbCommons.ViewModels;
using FileFusion.Helper;
using WashFusion.ViewModel.Converter;

namespace FileFusion.ViewModel.ViewModels
{
    public class TrialExpiredViewModel : BaseViewModel
    {
        private string _isExpiredDescription;
        private long totalSpace;

        public string IsExpiredDescription
        {
            get { return _isExpiredDescription; }
            set { SetProperty(ref _isExpiredDescription, value); }
        }

        public TrialExpiredViewModel() : this(null)
        {
        }

        private void init()
        {
            foreach (var drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.Fixed || drive.DriveType == DriveType.Removable)
                {
                    // The order of the && checks matters: DriveFormat is read only on ready
                    // drives, because reading it from a drive that is not ready throws. Only NTFS
                    // drives are counted.
                    if (drive.IsReady && drive.DriveFormat == "NTFS")
                    {
                        // Used space is the drive size minus its free space; a 500 GB drive with
                        // 200 GB free adds 300 GB.
                        totalSpace += drive.TotalSize - drive.TotalFreeSpace;
                    }
                }
            }
        }

        public TrialExpiredViewModel(Analytics analytics)
        {
            init();
            ByteConverter byteConverter = new ByteConverter();
            VersionRestrictionHelper restrictionHelper = new VersionRestrictionHelper();
            Model.VersionRestriction versionRestriction = restrictionHelper.getVersionRestriction();
            if (versionRestriction != null)
            {
                // If a version restriction is stored, its ActualSavings is subtracted, so 300 GB
                // used minus 10 GB saved gives 290 GB.
                totalSpace -= (long)versionRestriction.Analytics.ActualSavings;
            }
            string usedSpace = (string) byteConverter.Convert(totalSpace, typeof(string), true, CultureInfo.CurrentCulture);
            IsExpiredDescription = string.Format((string)Application.Current.FindResource("FileFusion.Trial.ExpiredView.UpgradeNow"), usedSpace);
        }
    }
}
