// Stand-in for the outside library AbAutostartManager: AbAutostartManager.Model.TimeTriggers.DailyTimeTrigger.
using System;

namespace AbAutostartManager.Model.TimeTriggers
{
    /// <summary>Every daysInterval days from start; enabled says whether the trigger is active.</summary>
    public class DailyTimeTrigger
    {
        public DailyTimeTrigger(DateTime start, short daysInterval, bool enabled)
        {
            Start = start;
            DaysInterval = daysInterval;
            Enabled = enabled;
        }

        public DateTime Start { get; }
        public short DaysInterval { get; }
        public bool Enabled { get; }
    }
}
