using System.Windows.Controls;

namespace FileFusion.View.Views;

/// <summary>
///     Interaction logic for DriveSelectionView.xaml
/// </summary>
public partial class DriveSelectionView : UserControl
{
    public DriveSelectionView()
    {
        // No code-behind logic; all content comes from the XAML.
        InitializeComponent();
    }
}
