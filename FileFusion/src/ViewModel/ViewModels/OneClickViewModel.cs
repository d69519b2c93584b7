/*
 * Each click reads the version restriction and then sends two mediator messages in a fixed order:
 * first hide the navigation, then either switch to the expired view or open the scan view with a
 * new configuration as the payload. The shell view model, registered on the same mediator
 * instance, turns these messages into its view change.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using FileFusion.Helper;
using FileFusion.Model;
using FileFusion.Model.Enum;
using FileFusion.Model.Mediator;
using FusionLogic.File_Comparison;
using FusionLogic.Hardlink_Reversion.Models;
using FusionLogic.Models;
using System.Windows.Input;

namespace FileFusion.ViewModel.ViewModels
{
    using View = FileFusion.Model.Enum.View;

    /// <summary>
    /// Starts a scan of all locations in one step after checking whether the trial quota has run
    /// out.
    /// </summary>
    public class OneClickViewModel : BaseViewModel
    {
        #region Members

        /// <summary>
        /// This is the shared singleton mediator, so any view model registered for these tokens
        /// reacts to the messages.
        /// </summary>
        private IMediator mediator;

        #endregion Members

        #region Commands

        public ICommand StartOneClickCommand { get; set; }

        #endregion Commands

        #region Constructor

        public OneClickViewModel() : base()
        {
            mediator = Mediator.Instance;
            StartOneClickCommand = new RelayCommand(InitiateOneClick);
        }

        #endregion Constructor

        #region Creator

        /// <summary>
        /// The command parameter is ignored, and the restriction is fetched again on each click
        /// instead of being cached.
        /// </summary>
        private void InitiateOneClick(object obj)
        {
            // check trial version expiration
            AbDefault.AbstractApplication.Log.Info("Restriction: Website -> go to TrialExpertSettingsView");
            VersionRestrictionHelper helper = new VersionRestrictionHelper();
            VersionRestriction r = helper.getVersionRestriction();

            // A missing restriction counts as not expired, the same way the folder scan treats it.
            if (r != null && r.IsExpired == true)
            {
                AbDefault.AbstractApplication.Log.Info("Trial version is expired");
                // Both branches hide the navigation before changing the view, so the next view
                // opens without the panel.
                mediator.NotifyColleagues(MediatorToken.HideNavigation);
                mediator.NotifyColleagues(MediatorToken.ChangeView, View.TrialExpired);
            } else
            {
                AbDefault.AbstractApplication.Log.Info("This is a trial version, but free quota not yet used up");
                mediator.NotifyColleagues(MediatorToken.HideNavigation);
                // A new configuration is built on every click and sent as the payload; the shell
                // opens the scan view only because the payload's exact type is
                // FusionConfiguration.
                mediator.NotifyColleagues(MediatorToken.ChangeToScanView, new FusionConfiguration(
                      ScanLocation.All,
                      null,
                      ReversionType.Conservative,
                      ComparisonAlgorithm.MD5,
                      false,
                      4096,
                      false,
                      true,
                      false));
            }
        }

        #endregion Creator
    }
}
