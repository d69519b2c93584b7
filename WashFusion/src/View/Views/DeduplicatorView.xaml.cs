using System.Windows.Controls;

namespace WashFusion.View.Views
{
    /// <summary>
    ///     Interaction logic for DeduplicatorView.xaml
    /// </summary>
    public partial class DeduplicatorView : UserControl
    {
        /// <summary>
        ///     Constructor of DeduplicatorView; its DeduplicatorViewModel is created by the XAML
        /// </summary>
        public DeduplicatorView()
        {
            InitializeComponent();
        }
    }
}
