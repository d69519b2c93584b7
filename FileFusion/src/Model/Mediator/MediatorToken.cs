/*
 * Names the messages passed through the Mediator. A token carries no data itself; any argument
 * goes separately to each callback registered for it.
 */
namespace FileFusion.Model.Mediator
{
    /// <summary>
    /// The messages views and view models exchange through the Mediator.
    /// </summary>
    public enum MediatorToken
    {
        ChangeView,
        ChangeToScanView,
        ChangeViewToExpertSettings,
        ChangeToReportView,
        ChangeToLastView,
        ChangeToTrialExpiredView,
        UpdateBreadcrumb,
        Eclipse,
        Sunrise,
        HideNavigation,
        ToggleNavigationPanel,
        /// <summary>
        /// Sent by NavigationPanel each time its buttons are shown or hidden, after isNaviExpanded
        /// has changed.
        /// </summary>
        RotateToggleButon,
        LockNavigation,
        UnlockNavigation,
        BlockNavigation,
        UnblockNavigation,
        BlockSettings,
        UnblockSettings,
        SetOptimizingFlag,
        UnsetOptimizingFlag,
        RaiseShutdownDialog,
        CloseShutdownDialog,
        OpenTutorial,
        CloseTutorial,
        TriggerScanCompleteAnimation,
        SwitchShareMethod,
        SwitchShareMethodBack
    }
}
