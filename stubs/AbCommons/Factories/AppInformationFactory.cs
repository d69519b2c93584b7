/* Stand-in for the outside library AbCommons (its AppInformationFactory: app information from the settings' default values). */
using System.Configuration;
using AbCommons.Models;

namespace AbCommons.Factories
{
    public static class AppInformationFactory
    {
        /*
         * Name, company and version come from the default values of the program's settings;
         * the second argument (the program passes null) is not read.
         */
        public static AppInformation Create(SettingsPropertyCollection properties, object second)
        {
            return new AppInformation
            {
                AppName = DefaultOf(properties, "AppName"),
                CompanyName = DefaultOf(properties, "CompanyName"),
                Version = DefaultOf(properties, "Version")
            };
        }

        private static string DefaultOf(SettingsPropertyCollection properties, string name)
        {
            return properties[name]?.DefaultValue as string;
        }
    }
}
