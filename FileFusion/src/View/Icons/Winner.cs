using System.Windows.Controls;

namespace FileFusion.View.Icons
{
    /// <summary>
    /// The report page's winner icon. The artwork is missing: a blank placeholder.
    /// </summary>
    public class Winner : UserControl
    {
    }
}
