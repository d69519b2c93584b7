using System.Windows.Controls;
using FileFusion.Model;
using FileFusion.Model.Mediator;

namespace FileFusion.View.Controls.Settings
{
    /// <summary>
    /// Interaction logic for TutorialSettings.xaml
    /// </summary>
    public partial class TutorialSettings : UserControl
    {
        /// <summary>
        /// Binds the choice to App.Settings.ShowTutorial; the button opens the tutorial through the mediator.
        /// </summary>
        public TutorialSettings()
        {
            InitializeComponent();
            ShowTutorialBox.DataContext = WashFusion.App.Settings;
        }

        private void OpenTutorial(object sender, System.Windows.RoutedEventArgs e)
        {
            Mediator.Instance.NotifyColleagues(MediatorToken.OpenTutorial);
        }
    }
}
