/*
 * Builds the shared settings page base from this program's app information, AppSettings, log,
 * language and the registered user's email.
 */
using AbDefault;
using AbDefault.ViewModel.ViewModels.Settings;
using AbRegistration;

namespace WashFusion.ViewModel.ViewModels
{
    public class SettingsViewModel : SettingsViewModelBase
    {
        public SettingsViewModel() : base(AbstractApplication.AppInformation, App.Settings, AbstractApplication.Log, AbstractApplication.Language, AbRegistrationFacade.GetUserEmail())
        {
        }
    }
}
