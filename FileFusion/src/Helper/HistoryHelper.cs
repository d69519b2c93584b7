using System.Linq;
using AbDefault;
using FusionLogic.Hardlink_Reversion;

namespace FileFusion.Helper
{
    /// <summary>
    /// Reads what earlier runs saved, from the undo backups FusionLogic keeps.
    /// </summary>
    public class HistoryHelper
    {
        /// <summary>
        /// The bytes saved by the runs whose undo backups are still kept.
        /// </summary>
        public long LoadHistorySavings()
        {
            return new ReversionManager(AbstractApplication.AppInformation, AbstractApplication.Log).LoadBackups().Sum(b => b.Analytics.ActualSavings);
        }
    }
}
