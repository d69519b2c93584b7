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
        /// Only loads the XAML; there is no code-behind logic.
        /// </summary>
        public TutorialSettings()
        {
            InitializeComponent();
        }
    }
}
