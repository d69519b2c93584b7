using System.Windows.Controls;

namespace FileFusion.View.Controls
{
    /// <summary>
    /// The area of the main window that shows the current page.
    /// </summary>
    public class PageSwitcher : ContentControl
    {
        public void ShowPage(UserControl page)
        {
            Content = page;
        }
    }
}
