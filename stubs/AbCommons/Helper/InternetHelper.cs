/* Stand-in for the outside library AbCommons (its InternetHelper: open links, tell whether a network is up). */
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace AbCommons.Helper
{
    public static class InternetHelper
    {
        /* Opens the link in the default browser */
        public static void OpenUrl(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        public static bool IsOnline => NetworkInterface.GetIsNetworkAvailable();
    }
}
