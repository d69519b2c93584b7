using System.IO;
using System.Text.Json;
using AbCommons.Helper;
using AbDefault;
using FileFusion.Model;
using FusionLogic.Models;

namespace FileFusion.Helper
{
    /// <summary>
    /// Keeps the trial restriction as JSON in the program's data folder.
    /// </summary>
    public class VersionRestrictionHelper
    {
        private readonly string path = Path.Combine(ApplicationPathHelper.GetApplicationDataPath(AbstractApplication.AppInformation), "restriction.json");

        /// <summary>
        /// The saved restriction, or null while none has been saved.
        /// </summary>
        public VersionRestriction getVersionRestriction()
        {
            return File.Exists(path) ? JsonSerializer.Deserialize<VersionRestriction>(File.ReadAllText(path)) : null;
        }

        /// <summary>
        /// Saves an expired restriction with the analytics of the run that used the trial.
        /// </summary>
        public void SaveVesionRestriction(Analytics analytics)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(new VersionRestriction() { IsExpired = true, Analytics = analytics }));
        }
    }
}
