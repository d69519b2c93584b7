// Stand-in for the outside library GuiUtils: GuiUtils.Helper.
using System.Diagnostics;

namespace GuiUtils
{
    public static class Helper
    {
        /// <summary>Opens the path (file, folder or link) with the shell.</summary>
        public static void CreateProcess(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
