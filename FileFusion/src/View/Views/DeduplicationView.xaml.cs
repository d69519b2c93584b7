/*
 * Starts the deduplication scan once the view is both loaded and has its data context, whichever
 * of the two events arrives second. Each handler sets its own flag, then checks all three flags,
 * and the completed flag stops a second start. The scan itself runs through a background task.
 * That task starts the pulsing animation on the UI thread, waits one second, hands the animation
 * to the view model and then executes its scan command. A mediator message later plays the
 * scan-complete storyboard.
 */
using System.Windows;
using System.Windows.Controls;
using FileFusion.Model.Mediator;
using FileFusion.View.Controls;
using FileFusion.ViewModel.ViewModels;
using Storyboard = System.Windows.Media.Animation.Storyboard;

namespace FileFusion.View.Views;

/// <summary>
///     Interaction logic for DeduplicationView.xaml
/// </summary>
public partial class DeduplicationView : UserControl
{
    private IMediator mediator;

    private bool loaded;

    private bool contextChanged;

    private bool completed;

    public DeduplicationView()
    {
        InitializeComponent();
        mediator = Mediator.Instance;
        // Every new instance registers its own handler for the scan-complete token, and drops it
        // once the view leaves the window.
        mediator.Register(MediatorToken.TriggerScanCompleteAnimation, TriggerScanFinishedAnimation);
        Unloaded += (sender, e) => mediator.Unregister(MediatorToken.TriggerScanCompleteAnimation, TriggerScanFinishedAnimation);

        Loaded += ViewLoaded;
        DataContextChanged += StartScanning;
    }

    private void ViewLoaded(object sender, RoutedEventArgs e)
    {
        loaded = true;
        if (loaded && contextChanged && !completed)
        {
            // Runs off the UI thread so the one-second wait does not freeze the window; every UI
            // access inside goes back through the Dispatcher.
            System.Threading.Tasks.Task.Run(() => { StartDelayedOperation(); });

            completed = true;
        }
    }

    private void StartScanning(object sender, DependencyPropertyChangedEventArgs e)
    {
        contextChanged = true;
        if (loaded && contextChanged && !completed)
        {
            System.Threading.Tasks.Task.Run(() => { StartDelayedOperation(); });
            completed = true;
        }
    }

    private void StartDelayedOperation()
    {
        Dispatcher.Invoke(() => { animation.StartPulsating(); });
        System.Threading.Thread.Sleep(1000);

        // DataContext must be a DeduplicationViewModel here, or the cast throws; MainWindow
        // assigns one right after constructing this view.
        Dispatcher.Invoke(() => ((DeduplicationViewModel)DataContext).PulsateAnimation = animation);
        Dispatcher.Invoke(() => { ((DeduplicationViewModel)DataContext).ExecuteScanProcessCommand.Execute(null); });
    }

    /// <param name="param"></param>
    public void TriggerScanFinishedAnimation(object param)
    {
        ((Storyboard)control.Resources["ScanCompleteStoryboard"]).Begin();
    }
}
