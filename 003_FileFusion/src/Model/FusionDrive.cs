using System.ComponentModel;
using System.IO;

namespace FileFusion.Model
{
    /// <summary>
    /// A drive in the drive selection and whether it is ticked for the scan.
    /// </summary>
    public class FusionDrive : INotifyPropertyChanged
    {
        private bool _isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public DriveInfo Drive { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
    }
}
