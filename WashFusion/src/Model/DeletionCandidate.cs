/*
 * Pairs a scanned file entry with a group number, a background brush and a delete flag, whose
 * setters go through SetProperty.
 */
using System.Windows.Media;
using AbCommons.ViewModels;
using AbMft.FileSystemScanner;

namespace WashFusion.Model {
    public class DeletionCandidate : BaseViewModel {
        private SolidColorBrush _bgColor;
        private bool            _delete;

        public FileEntry CandidateFile { get; set; }

        public ulong Group { get; set; }


        public SolidColorBrush BgColor {
            get => _bgColor;
            // The name is passed as a literal string, so it must be updated if the property is
            // renamed.
            set => SetProperty(ref _bgColor, value, "BgColor");
        }


        public bool Delete {
            get => _delete;
            set => SetProperty(ref _delete, value, "Delete");
        }
    }
}
