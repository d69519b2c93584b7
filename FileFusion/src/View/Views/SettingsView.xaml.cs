/*
 * Builds the settings page from its markup; MainWindow sets its data context to a new
 * SettingsViewModel after construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace FileFusion.View.Views;

/// <summary>
///     Interaction logic for SettingsView.xaml
/// </summary>
public partial class SettingsView : UserControl
{
    public SettingsView()
    {
        InitializeComponent();
    }

    private void SupportSettingsControl_Loaded(object sender, RoutedEventArgs e)
    {
    }
}
