// Stand-in for the outside library AbDefault: AbDefault.View.Controls.Settings.SupportSettingsControl.
using System.Windows.Controls;

namespace AbDefault.View.Controls.Settings
{
    /// <summary>Shows the program's name and version and the registered e-mail of its SettingsViewModelBase.</summary>
    public partial class SupportSettingsControl : UserControl
    {
        public SupportSettingsControl()
        {
            InitializeComponent();
        }
    }
}
