/*
 * Routes view changes for the main window: it registers mediator handlers for the view tokens and
 * raises ViewChanged with the target View and an optional payload such as a FusionConfiguration or
 * Analytics. It tracks ActualView and LastView so ChangeToLastView can step back, and after most
 * changes it sends UpdateBreadcrumb, which NavigationPanelViewModel handles. The Eclipse and
 * Sunrise tokens show and hide a dimming overlay, which is also used together with the expiry
 * dialog at startup.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using FileFusion.Model;
using FileFusion.Model.Enum;
using FileFusion.Model.Mediator;
using FusionLogic.Models;
using System.Windows;
using System.Windows.Input;

namespace FileFusion.ViewModel.ViewModels
{
    using View = FileFusion.Model.Enum.View;

    /// <summary>
    /// source is the payload for the new view, or null when it needs none.
    /// </summary>
    public delegate void ViewChanged(View viewType, object source);

    public class MainViewModel : BaseViewModel
    {
        #region Members

        private IMediator mediator;

        #endregion Members

        #region Events

        /// <summary>
        /// Raised with ?. so a missing subscriber is a no-op, while LastView and ActualView are
        /// still updated.
        /// </summary>
        public event ViewChanged ViewChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Copied from ActualView before most transitions and restored by ChangeToLastView; before
        /// any change it holds the default View value.
        /// </summary>
        private View _lastView;
        private View _actualView;
        /// <summary>
        /// Starts collapsed; only EclipseWindow makes it visible and only SunriseWindow collapses
        /// it again.
        /// </summary>
        private Visibility _eclipseWindowVisibility = Visibility.Collapsed;
        private Visibility _expiredDialogVisibility;

        public Visibility EclipseWindowVisibility
        {
            get { return _eclipseWindowVisibility; }
            set { SetProperty(ref _eclipseWindowVisibility, value); }
        }

        public Visibility ExpiredDialogVisibility
        {
            get { return _expiredDialogVisibility; }
            set { SetProperty(ref _expiredDialogVisibility, value); }
        }

        public View LastView
        {
            get { return _lastView; }
            set { SetProperty(ref _lastView, value);}
        }

        public View ActualView
        {
            get { return _actualView; }
            // Only ChangeView and ChangeToLastView set this. Scan, report and expert transitions
            // leave it alone, so after Folders → scan, LastView and ActualView are both Folders.
            private set { SetProperty(ref _actualView, value); }
        }

        #endregion Properties

        #region Commands

        public ICommand ToggleNavigationPanelCommand { get; set; }
        public ICommand ShutdownCommand { get; set; }
        public ICommand CancelShutdownCommand { get; set; }
        public ICommand ApproveExpirationCommand { get; set; }
    
        #endregion Commands

        #region Constructor

        public MainViewModel() : base()
        {
            mediator = Mediator.Instance;
            // The handlers take effect once this constructor has run, so view-change tokens sent
            // earlier have no handler here.
            mediator.Register(MediatorToken.ChangeView, ChangeView);
            mediator.Register(MediatorToken.ChangeToScanView, ChangeToScanViewWithSource);
            mediator.Register(MediatorToken.ChangeViewToExpertSettings, ChangeToExpertSettingsViewWithSource);
            mediator.Register(MediatorToken.ChangeToReportView, ChangeToReportView);
            mediator.Register(MediatorToken.ChangeToLastView, ChangeToLastView);
            mediator.Register(MediatorToken.ChangeToTrialExpiredView, ChangeToTrialView);
            mediator.Register(MediatorToken.Eclipse, EclipseWindow);
            mediator.Register(MediatorToken.Sunrise, SunriseWindow);

            ToggleNavigationPanelCommand = new RelayCommand(ToggleNavigationPanel);
            ShutdownCommand = new RelayCommand(ShutdownApplication);
            CancelShutdownCommand = new RelayCommand(CancelShutdownApplication);
            ApproveExpirationCommand = new RelayCommand(ApproveExpiration);

            // When the check returns true, the Eclipse token dims the window through the handler
            // registered above and the expiry dialog appears; ApproveExpiration reverses both.
            if (isLanvenexExpired())
            {
                mediator.NotifyColleagues(MediatorToken.Eclipse);
                ExpiredDialogVisibility = Visibility.Visible;
            } else
            {
                ExpiredDialogVisibility = Visibility.Collapsed;
            }
        }

        #endregion Constructor

        #region Creator

        /// <summary>
        /// Sunrise collapses the overlay through SunriseWindow, then the dialog itself is hidden.
        /// </summary>
        private void ApproveExpiration(object obj)
        {
            mediator.NotifyColleagues(MediatorToken.Sunrise);
            ExpiredDialogVisibility = Visibility.Collapsed;
        }

        private void CancelShutdownApplication(object obj)
        {
            // Only sends the token; closing the dialog is left to whichever view model registered
            // CloseShutdownDialog.
            mediator.NotifyColleagues(MediatorToken.CloseShutdownDialog);
        }

        private void ShutdownApplication(object obj)
        {
            Application.Current.Shutdown();
        }

        private void EclipseWindow(object obj)
        {
            EclipseWindowVisibility = Visibility.Visible;
        }

        private void SunriseWindow(object obj)
        {
            EclipseWindowVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The type test is exact, so a subclass of FusionConfiguration is ignored, and a null
        /// payload throws NullReferenceException at GetType.
        /// </summary>
        private void ChangeToScanViewWithSource(object config)
        {
            LastView = ActualView;
            if (config.GetType() == typeof(FusionConfiguration))
            {
                ViewChanged?.Invoke(View.Deduplication, config);
            }

        }


        /// <summary>
        /// Any non-Analytics payload still opens the report with a null source; a null payload
        /// throws at GetType. The breadcrumb handler keeps its text for View.Report.
        /// </summary>
        private void ChangeToReportView(object analytics)
        {
            if (analytics.GetType() == typeof(Analytics))
            {
                ViewChanged?.Invoke(View.Report, analytics);
            } else
            {
                ViewChanged?.Invoke(View.Report, null);
            }
            mediator.NotifyColleagues(MediatorToken.UpdateBreadcrumb, View.Report);
        }

        /// <summary>
        /// Null-safe: a payload that is not exactly a FusionConfiguration changes only LastView and
        /// raises nothing.
        /// </summary>
        private void ChangeToExpertSettingsViewWithSource(object source)
        {
            LastView = ActualView;
            if (source != null && source.GetType() == typeof(FusionConfiguration))
            {
                ViewChanged?.Invoke(View.ExpertSettings, source);
                mediator.NotifyColleagues(MediatorToken.UpdateBreadcrumb, View.Report);
            }
        }

        private void ChangeToTrialView(object analytics)
        {
            if (analytics.GetType() == typeof(Analytics))
            {
                ViewChanged?.Invoke(View.TrialExpired, analytics);
            }
            else
            {
                ViewChanged?.Invoke(View.TrialExpired, null);
            }
            mediator.NotifyColleagues(MediatorToken.UpdateBreadcrumb, View.TrialExpired);
        }

        private void ToggleNavigationPanel(object obj)
        {
            mediator.NotifyColleagues(MediatorToken.ToggleNavigationPanel);
        }

        /// <summary>
        /// The payload must be a boxed View. Null throws NullReferenceException and other types
        /// throw InvalidCastException at the cast, after LastView has already been overwritten.
        /// </summary>
        private void ChangeView(object view)
        {
            LastView = ActualView;
            ActualView = (View) view;
            if (view != null && view.GetType() == typeof(View))
            {

                ViewChanged?.Invoke((View)view, null);
            }
            mediator.NotifyColleagues(MediatorToken.UpdateBreadcrumb, view);
        }

        private void ChangeToLastView(object obj)
        {
            // LastView is a View value, so this test always passes and every call restores the
            // previous view; a second call returns to the same view, because LastView is not
            // changed.
            if (LastView.GetType() == typeof(View) )
            {
                ActualView = LastView;
                ViewChanged?.Invoke(LastView, null);
                mediator.NotifyColleagues(MediatorToken.UpdateBreadcrumb, LastView);
            }
        }

        #endregion Creator

        private bool isLanvenexExpired()
        {
            return false;
        }
    }
}
