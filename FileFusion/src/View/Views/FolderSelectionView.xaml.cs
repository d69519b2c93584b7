using System.Windows.Controls;

namespace FileFusion.View.Views;

/// <summary>
///     Interaction logic for FolderSelectionView.xaml
/// </summary>
public partial class FolderSelectionView : UserControl
{
    public FolderSelectionView()
    {
        // No code-behind logic; all content comes from the XAML.
        InitializeComponent();
    }
}
