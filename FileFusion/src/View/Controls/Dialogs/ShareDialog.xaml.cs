/*
 * Plays one of two storyboards from SharingUserControl's resources when the mediator broadcasts
 * the matching token. SwitchShareMethod starts the forward animation and SwitchShareMethodBack
 * starts the reverse one.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FileFusion.Model.Mediator;

namespace FileFusion.View.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ShareDialog.xaml
    /// </summary>
    public partial class ShareDialog : UserControl
    {
        private IMediator mediator;

        public ShareDialog()
        {
            InitializeComponent();
            // Registration comes after InitializeComponent, so SharingUserControl and its
            // resources exist before any callback can run.
            mediator = Mediator.Instance;
            mediator.Register(MediatorToken.SwitchShareMethod, switchShareMethod);
            mediator.Register(MediatorToken.SwitchShareMethodBack, SwitchShareMethodBack);

        }

        private void SwitchShareMethodBack(object obj)
        {
            ((Storyboard)SharingUserControl.Resources["SwitchShareMethodBack"]).Begin();
        }

        private void switchShareMethod(object obj)
        {
            ((Storyboard)SharingUserControl.Resources["SwitchShareMethod"]).Begin();
        }
    }
}
