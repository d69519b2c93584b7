using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace FileFusion.View.Controls;

/// <summary>
///     Circle on the deduplication page: pulses while the run works, turns green at the end and grey on cancel
/// </summary>
public partial class PulsateCircleAnimation : UserControl
{
    public PulsateCircleAnimation()
    {
        InitializeComponent();
    }

    private Storyboard Pulse => (Storyboard)Resources["PulsateStoryboard"];

    public void StartPulsating()
    {
        Pulse.Begin(this, true);
    }

    public void PausePulsating()
    {
        Pulse.Pause(this);
    }

    public void ContinuePulsating()
    {
        Pulse.Resume(this);
    }

    public void StopPulsating()
    {
        Pulse.Stop(this);
    }

    public void StartEndAnimation()
    {
        ((Storyboard)Resources["EndStoryboard"]).Begin(this);
    }

    public void CancelAnimation()
    {
        ((Storyboard)Resources["CancelStoryboard"]).Begin(this);
    }
}
