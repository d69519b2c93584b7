using System.ComponentModel;
using System.IO;

namespace FileFusion.Model
{
    /// <summary>
    /// A favourite folder in the folder selection and whether it is ticked for the scan.
    /// </summary>
    public class FusionFolder : INotifyPropertyChanged
    {
        private bool _isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public DirectoryInfo Info { get; set; }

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
