using System.Windows;
using System.Windows.Controls;
using FileFusion.Model.Mediator;

namespace FileFusion.View.Controls.Navigation
{
    /// <summary>
    /// Interaction logic for NavigationPanel.xaml: the page buttons, shown or hidden through the
    /// mediator, and disabled while a run locks them.
    /// </summary>
    public partial class NavigationPanel : UserControl
    {
        /// <summary>
        /// True while the page buttons are shown; MainWindow turns its toggle arrow by it.
        /// </summary>
        public bool isNaviExpanded = true;

        public NavigationPanel()
        {
            InitializeComponent();
            IMediator mediator = Mediator.Instance;
            mediator.Register(MediatorToken.ToggleNavigationPanel, obj => SetExpanded(!isNaviExpanded));
            mediator.Register(MediatorToken.HideNavigation, obj => SetExpanded(false));
            mediator.Register(MediatorToken.LockNavigation, obj => NaviButtons.IsEnabled = false);
            mediator.Register(MediatorToken.UnlockNavigation, obj => NaviButtons.IsEnabled = true);
            mediator.Register(MediatorToken.BlockSettings, obj => SettingsButton.IsEnabled = false);
            mediator.Register(MediatorToken.UnblockSettings, obj => SettingsButton.IsEnabled = true);
        }

        private void SetExpanded(bool expanded)
        {
            isNaviExpanded = expanded;
            NaviButtons.Visibility = expanded ? Visibility.Visible : Visibility.Collapsed;
            Mediator.Instance.NotifyColleagues(MediatorToken.RotateToggleButon);
        }
    }
}
