using AbCommons.ViewModels;
using System.IO;

namespace FileFusion.Model
{
    /// <summary>
    /// A drive in the drive selection and whether it is ticked for the scan.
    /// </summary>
    public class FusionDrive : BaseViewModel
    {
        private bool _isSelected;

        public DriveInfo Drive { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
