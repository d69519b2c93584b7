using System.Windows.Controls;

namespace FileFusion.View.Views;

/// <summary>
///     Interaction logic for OneClickView.xaml
/// </summary>
public partial class OneClickView : UserControl
{
    /// <summary>
    ///     Constructor of the View
    /// </summary>
    public OneClickView()
    {
        // No code-behind logic; all content comes from the XAML.
        InitializeComponent();
    }
}
