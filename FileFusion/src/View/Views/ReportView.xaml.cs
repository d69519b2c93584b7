/*
 * Creates the report page with its share and back-to-start buttons hidden; Hidden keeps their
 * layout space reserved, unlike Collapsed, so showing them later shifts nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using FileFusion.View.Controls;
using FileFusion.ViewModel.ViewModels;
using FusionLogic.Models;
using Size = System.Windows.Size;

namespace FileFusion.View.Views;

/// <summary>
///     Interaction logic for ReportView.xaml
/// </summary>
public partial class ReportView : UserControl
{
    public ReportView()
    {
        InitializeComponent();
        ShareButton.Visibility = Visibility.Hidden;
        ToStartViewButton.Visibility = Visibility.Hidden;
    }
}
