// Stand-in for the outside library AbDefault: AbDefault.AbstractApplication, the base of the program's App.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using AbCommons.Helper;
using AbCommons.Interfaces;
using AbCommons.Models;
using AbLanguage;
using AbLog.Commons.Interfaces;

namespace AbDefault
{
    /// <summary>
    /// Starts the program: app information, log (a file in the data folder), language, settings, main
    /// window (shown unless the command line has -silent), then AppInitialization. On exit the
    /// settings are saved to the JSON settings file.
    /// </summary>
    public abstract class AbstractApplication : Application
    {
        public static IAbLog Log { get; private set; }
        public static ISettings Settings { get; private set; }
        public static AppInformation AppInformation { get; private set; }
        public static LanguageManager Language { get; private set; }

        protected abstract AppInformation CreateAppInformation();
        protected abstract Window CreateMainWindow();
        protected abstract ISettings InitializeSettings(AppInformation appInformation);
        protected abstract void AppInitialization();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            AppInformation = CreateAppInformation();
            Log = new AbLog.AbLogger(Path.Combine(ApplicationPathHelper.GetApplicationDataPath(AppInformation), AppInformation.AppName + ".log"));
            Language = new LanguageManager();
            Settings = InitializeSettings(AppInformation);
            MainWindow = CreateMainWindow();
            if (!e.Args.Contains("-silent", StringComparer.OrdinalIgnoreCase))
            {
                MainWindow.Show();
            }
            AppInitialization();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Settings?.Save(ApplicationPathHelper.GetApplicationJsonSettingsPath(AppInformation));
            base.OnExit(e);
        }
    }
}
