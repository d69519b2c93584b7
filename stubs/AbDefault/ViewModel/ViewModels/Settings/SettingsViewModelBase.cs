// Stand-in for the outside library AbDefault: AbDefault.ViewModel.ViewModels.Settings.SettingsViewModelBase, the view model of SupportSettingsControl.
using AbCommons.Interfaces;
using AbCommons.Models;
using AbCommons.ViewModels;
using AbLanguage;
using AbLog.Commons.Interfaces;

namespace AbDefault.ViewModel.ViewModels.Settings
{
    public abstract class SettingsViewModelBase : BaseViewModel
    {
        protected SettingsViewModelBase(AppInformation appInformation, ISettings settings, IAbLog log, LanguageManager language, string userEmail)
        {
            AppInformation = appInformation;
            Settings = settings;
            Log = log;
            Language = language;
            UserEmail = userEmail;
        }

        public AppInformation AppInformation { get; }
        public ISettings Settings { get; }
        public IAbLog Log { get; }
        public LanguageManager Language { get; }
        /// <summary>The registered user's e-mail, empty when nobody is registered.</summary>
        public string UserEmail { get; }
    }
}
