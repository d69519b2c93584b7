using AbCommons.Models;

namespace WashFusion.Model
{
    /// <summary>
    /// Provides the main settings object thats persist to an settings JSON file
    /// </summary>
    public class AppSettings : BaseSettings
    {
        /// <summary>
        ///     Loads setings from a given file path
        /// </summary>
        /// <param name="filePath">A valid, readable JSON file path to the
        ///     settings file</param>
        /// <returns>The loaded settings object</returns>
        public static new AppSettings Load(string filePath)
        {
            // May return null or throw. App.InitializeSettings replaces a null with defaults and
            // catches exceptions.
            return BaseSettings.Load<AppSettings>(filePath);
        }
    }
}
