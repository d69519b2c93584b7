/* Stand-in for the outside library AbCommons (its ApplicationPathHelper: where the program and its data live). */
using System;
using System.IO;
using AbCommons.Models;

namespace AbCommons.Helper
{
    public static class ApplicationPathHelper
    {
        /* The program's folder */
        public static string GetApplicationPath()
        {
            return AppContext.BaseDirectory;
        }

        /* The program's data folder (local application data / company / program), created if missing */
        public static string GetApplicationDataPath(AppInformation appInformation)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                appInformation.CompanyName, appInformation.AppName);
            Directory.CreateDirectory(path);
            return path;
        }

        /* The settings file in the program's data folder */
        public static string GetApplicationJsonSettingsPath(AppInformation appInformation)
        {
            return Path.Combine(GetApplicationDataPath(appInformation), "settings.json");
        }
    }
}
