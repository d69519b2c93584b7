using System.Windows.Controls;

namespace FileFusion.View.Views;

/// <summary>
///     Interaction logic for UndoView.xaml
/// </summary>
public partial class UndoView : UserControl
{
    /// <summary>
    ///     Constructor of UndoView
    /// </summary>
    public UndoView()
    {
        // No code-behind logic; all content comes from the XAML.
        InitializeComponent();
    }
}
