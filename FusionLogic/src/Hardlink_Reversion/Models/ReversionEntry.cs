using System.Collections.Generic;

namespace FusionLogic.Hardlink_Reversion.Models
{
    /*
     * One kept file and the duplicates that were replaced by hardlinks to it
     */
    public class ReversionEntry
    {
        public string SourceFile { get; set; }
        public List<string> References { get; set; }
    }
}
