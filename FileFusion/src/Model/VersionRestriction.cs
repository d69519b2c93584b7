using FusionLogic.Models;

namespace FileFusion.Model
{
    /// <summary>
    /// The trial restriction saved after a run with replacements, with that run's analytics.
    /// </summary>
    public class VersionRestriction
    {
        public bool IsExpired { get; set; }

        public Analytics Analytics { get; set; }
    }
}
