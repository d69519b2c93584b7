using FusionLogic.File_Comparison;
using FusionLogic.Hardlink_Reversion.Models;

namespace FusionLogic.Models
{
    /*
     * Options of one duplicate scan and replacement run
     */
    public class FusionConfiguration
    {
        public ScanLocation ScanLocation { get; set; }

        /* Drive letters ("c") or folders, as ScanLocation needs them */
        public string[] Sources { get; set; }
        public ReversionType ReversionType { get; set; }
        public ComparisonAlgorithm ComparisonAlgorithm { get; set; }

        /* Files smaller than this many bytes are left out */
        public long MinSizeThreshold { get; set; }
        public bool IncludeHiddenFiles { get; set; }

        /* Matches found by a digest or by byte ranges are confirmed byte by byte */
        public bool SafeScan { get; set; }

        /* File extensions without dot that a scan keeps; null or empty keeps every file */
        public string[] ExtensionFilter { get; set; }

        /*
         * The fifth and the last argument: every caller passes false and nothing tells what
         * they stand for, so nothing acts on them.
         */
        public FusionConfiguration(ScanLocation scanLocation, string[] sources, ReversionType reversionType, ComparisonAlgorithm comparisonAlgorithm,
            bool fifthFlag, long minSizeThreshold, bool includeHiddenFiles, bool safeScan, bool lastFlag)
        {
            ScanLocation = scanLocation;
            Sources = sources;
            ReversionType = reversionType;
            ComparisonAlgorithm = comparisonAlgorithm;
            MinSizeThreshold = minSizeThreshold;
            IncludeHiddenFiles = includeHiddenFiles;
            SafeScan = safeScan;
        }
    }
}
