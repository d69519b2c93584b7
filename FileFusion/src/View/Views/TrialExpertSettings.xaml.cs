using System.Windows.Controls;

namespace FileFusion.View.Views;

/// <summary>
///     Interaction logic for TrialExpertSettings.xaml
/// </summary>
public partial class TrialExpertSettings : UserControl
{
    public TrialExpertSettings()
    {
        // No code-behind logic; all content comes from the XAML.
        InitializeComponent();
    }
}
