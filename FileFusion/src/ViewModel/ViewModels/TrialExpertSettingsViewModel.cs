/*
 * Holds no settings and offers only a back command, which asks the mediator to show the previous
 * view.
 */
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using FileFusion.Model.Mediator;

namespace FileFusion.ViewModel.ViewModels
{
    public class TrialExpertSettingsViewModel : BaseViewModel
    {
        public ICommand GoBackCommand { get; set; }

        public TrialExpertSettingsViewModel()
        {
            GoBackCommand = new RelayCommand(GoBack);
        }

        private void GoBack(object obj)
        {
            Mediator.Instance.NotifyColleagues(MediatorToken.ChangeToLastView);
        }
    }
}
