using System.Windows;
using System.Windows.Controls;

namespace FileFusion.View.Views;

/// <summary>
///     Interaction logic for TrialExpiredView.xaml
/// </summary>
public partial class TrialExpiredView : UserControl
{
    public TrialExpiredView()
    {
        InitializeComponent();

        // The marker is placed on first load and again on every bar resize, so it follows the
        // bar's width.
        Loaded += loaded;
        pbar.SizeChanged += pbarSizeChanged;
    }

    private void pbarSizeChanged(object sender, SizeChangedEventArgs e)
    {
        updatePolygon();
    }

    private void loaded(object sender, RoutedEventArgs e)
    {
        updatePolygon();
    }

    /// <summary>
    /// updatePolygon moves the polygon to a quarter of the progress bar's width
    /// </summary>
    private void updatePolygon()
    {
        // For a 400 px bar, aim is 100 and the left margin is 78.
        var aim = (float)pbar.ActualWidth * 0.25f;

        polygon.Margin = new Thickness(aim - 22f, 0, 0, 0);
    }
}
