/*
 * Code-behind that only loads its XAML through InitializeComponent; it holds no state or handlers
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;
using AbAutostartManager;
using AbAutostartManager.Enum;
using AbAutostartManager.Model;
using AbAutostartManager.Model.TimeTriggers;
using AbCommons.Helper;
using FileFusion.Model.Mediator;

namespace FileFusion.View.Controls.Settings
{
    /// <summary>
    /// Interaction logic for ReminderSettings.xaml
    /// </summary>
    public partial class ReminderSettings : UserControl
    {
        public ReminderSettings()
        {
            InitializeComponent();
        }
    }
}
