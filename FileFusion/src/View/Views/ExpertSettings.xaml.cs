/*
 * WPF user control code-behind that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace FileFusion.View.Views
{
    public partial class ExpertSettings : UserControl
    {
        public ExpertSettings()
        {
            InitializeComponent();
        }
    }
}
