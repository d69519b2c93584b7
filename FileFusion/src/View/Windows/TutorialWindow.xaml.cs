using System.Windows;
using System.Windows.Controls.Primitives;
using FileFusion.Model.Mediator;
using FileFusion.ViewModel.ViewModels;

namespace FileFusion.View.Windows
{
    /// <summary>
    /// Interaction logic for TutorialWindow.xaml: plays the tutorial video in the VlcPlayer.
    /// </summary>
    public partial class TutorialWindow : Window
    {
        private readonly TutorialViewModel viewModel;

        public TutorialWindow(Window owner)
        {
            InitializeComponent();
            Owner = owner;
            DataContext = viewModel = new TutorialViewModel(Player);
            Closed += (sender, e) =>
            {
                Player.Stop();
                Mediator.Instance.NotifyColleagues(MediatorToken.CloseTutorial);
            };
        }

        /// <summary>
        /// While the slider is dragged, the player is not seeked; the time previews the drag position.
        /// </summary>
        private void PositionDragStarted(object sender, DragStartedEventArgs e)
        {
            viewModel.IsPositionUpdateBlocked = true;
        }

        private void PositionDragDelta(object sender, DragDeltaEventArgs e)
        {
            viewModel.dragPosition = PositionSlider.Value;
        }

        /// <summary>
        /// Releasing the block seeks the player to the dropped position.
        /// </summary>
        private void PositionDragCompleted(object sender, DragCompletedEventArgs e)
        {
            viewModel.IsPositionUpdateBlocked = false;
        }
    }
}
