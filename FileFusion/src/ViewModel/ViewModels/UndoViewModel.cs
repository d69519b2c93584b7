using System.Collections.ObjectModel;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using FusionLogic.AsyncWorker;
using FusionLogic.Hardlink_Reversion;
using FusionLogic.Hardlink_Reversion.Models;

namespace FileFusion.ViewModel.ViewModels
{
    /// <summary>
    /// Lists the saved runs and turns the hard links of a chosen run back into copies; a run is
    /// dropped from the list and its backup deleted once it is undone.
    /// </summary>
    public class UndoViewModel : BaseViewModel
    {
        private ReversionManager manager;
        private AsyncReversionWorker worker;
        private int _progress;

        public ObservableCollection<ReversionBackup> Backups { get; }

        public int Progress
        {
            get { return _progress; }
            set { SetProperty(ref _progress, value); }
        }

        public ICommand UndoCommand { get; set; }

        public UndoViewModel()
        {
            manager = new ReversionManager(AbstractApplication.AppInformation, AbstractApplication.Log);
            Backups = new ObservableCollection<ReversionBackup>(manager.LoadBackups());
            // One run at a time.
            UndoCommand = new RelayCommand(Undo, obj => worker == null);
        }

        private void Undo(object obj)
        {
            var backup = (ReversionBackup)obj;
            Progress = 0;
            worker = new AsyncReversionWorker(backup.Entries, AbstractApplication.Log);
            worker.ReversionUpdateEvent = progress => Progress = progress;
            worker.ReversionCompletedEvent = () =>
            {
                Progress = 100;
                manager.RemoveBackup(backup);
                Backups.Remove(backup);
                worker = null;
                CommandManager.InvalidateRequerySuggested();
            };
            worker.Execute();
        }
    }
}
