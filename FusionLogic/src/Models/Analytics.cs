using System;
using System.Collections.Generic;

namespace FusionLogic.Models
{
    /*
     * Figures of a scan and its replacement run; saved with the undo backups
     */
    public class Analytics
    {
        /* Every file of every set of equal files, the kept ones included */
        public long TotalDuplicates { get; set; }
        public long PossibleSavings { get; set; }
        public long ActualSavings { get; set; }
        public long Replacements { get; set; }
        public bool ReplacementCanceled { get; set; }
        public bool IsUndoAvailable { get; set; }
        public TimeSpan TotalTime { get; set; }
        public string CurrentScanSource { get; set; } = string.Empty;
        public List<string> ScannedSources { get; set; } = new List<string>();
        public List<string> SkippedFiles { get; set; } = new List<string>();

        /* Kept file path -> paths of the duplicates replaced by hardlinks to it */
        public Dictionary<string, List<string>> ReplacedFiles { get; set; } = new Dictionary<string, List<string>>();
    }
}
