using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using FusionLogic.Models;

namespace FusionLogic.Hardlink_Reversion.Models
{
    /*
     * Everything one replacement run needs for its undo, saved as one JSON file
     */
    public class ReversionBackup
    {
        public DateTime Date { get; set; }
        public List<ReversionEntry> Entries { get; set; }
        public Analytics Analytics { get; set; }

        /*
         * The file the backup was loaded from
         */
        [JsonIgnore]
        public string FilePath { get; set; }
    }
}
