using System;
using RenvaZa;
using RenvaZa.Utils.Exceptions;

namespace RenvaZaExample
{
    /// <summary>
    /// Usage: RenvaZaExample link [message] [via]. Opens the Twitter share page for the link in the
    /// default browser, then shows the EmptyUrlException that an empty link gives.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: RenvaZaExample link [message] [via]");
                return 1;
            }
            SocialManager.PostBadgeOnTwitter(args[0], args.Length > 1 ? args[1] : null, args.Length > 2 ? args[2] : null);
            Console.WriteLine("Opened the Twitter share page for " + args[0]);
            try
            {
                SocialManager.PostBadgeOnTwitter("");
            }
            catch (EmptyUrlException e)
            {
                Console.WriteLine("An empty link gives " + e.GetType().Name + ": " + e.Message);
            }
            return 0;
        }
    }
}
