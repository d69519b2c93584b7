/*
 * Supplies the startup hooks of the shared AbstractApplication base for this program.
 * CreateAppInformation builds the app information from the project's Properties settings and then
 * fixes its purpose and feature flags. InitializeSettings reads AppSettings from the JSON path
 * derived from that information and falls back to defaults. CreateMainWindow returns a new
 * MainWindow. AppInitialization gives the shared log instance to AbLogHelper and opens the
 * reminder popup when the program was started with "-remind".
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using AbCommons.Factories;
using AbCommons.Helper;
using AbCommons.Interfaces;
using AbCommons.Models;
using AbDefault;
using AbLogHelper;
using WashFusion.Model;
using FileFusion.View.Windows;

namespace WashFusion
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : AbstractApplication
    {

        #region Properties

        /// <inheritdoc />
        public static new AppSettings Settings => AbstractApplication.Settings as AppSettings;
        #endregion

        protected override AppInformation CreateAppInformation()
        {
            // The null second argument goes to the factory unchanged. Whatever the factory sets
            // for purpose or features is then replaced by EvaluateCompilerFeatureFlags.
            return EvaluateCompilerFeatureFlags(AppInformationFactory.Create(WashFusion.Properties.Settings.Default.Properties, null));
        }

        protected override Window CreateMainWindow()
        {
            return new MainWindow();
        }

        protected override ISettings InitializeSettings(AppInformation appInformation)
        {
            var jsonPath = ApplicationPathHelper.GetApplicationJsonSettingsPath(appInformation);
            AppSettings settings = new AppSettings();
            try
            {
                // With no file, a fresh AppSettings with its property defaults is returned. A Load
                // that yields null gives the same result.
                if (File.Exists(jsonPath))
                {
                    settings = AppSettings.Load(jsonPath) ?? new AppSettings();
                }
            }
            catch (Exception ex)
            {
                // If Load throws, the default instance made before the try stays in place, so the
                // caller always gets a non-null settings object.
                Log.Error("Loading settings failed!", ex);
            }
            return settings;
        }

        /// <inheritdoc />
        protected override void AppInitialization()
        {
            // Runs before the popup, so AbLogHelper code has its logger from here on.
            AbLogInstance.Instance = Log;
            // The reminder task starts the program with -remind -silent: only the popup shows.
            if (Environment.GetCommandLineArgs().Contains("-remind"))
            {
                // Contains compares whole arguments exactly and with case, so "-Remind" or
                // "-remind=1" do not open the popup.
                new ReminderPopup().Show();
            }
        }

        /// <summary>
        ///     Sets the purpose and the feature flags of the given
        ///     app information
        /// </summary>
        /// <param name="appInformation"></param>
        /// <returns>Modified AppInformation</returns>
        private static AppInformation EvaluateCompilerFeatureFlags(AppInformation appInformation)
        {
            // The fixed result is purpose Setup, with lite registration and advertisements on and
            // the tip screen and expiry off, whatever the settings file holds.
            appInformation.Purpose = Purpose.Setup;

            appInformation.Features.LiteRegistration = true;
            appInformation.Features.Advertisements = true;
            appInformation.Features.TipScreen = false;
            appInformation.Features.Expires = false;

            return appInformation;
        }
    }
}
