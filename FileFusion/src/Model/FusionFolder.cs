using AbCommons.ViewModels;
using System.IO;

namespace FileFusion.Model
{
    /// <summary>
    /// A favourite folder in the folder selection and whether it is ticked for the scan.
    /// </summary>
    public class FusionFolder : BaseViewModel
    {
        private bool _isSelected;

        public DirectoryInfo Info { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
