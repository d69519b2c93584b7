/* Stand-in for the outside library AbCommons (its AppInformation: who the program is and what it may do). */
namespace AbCommons.Models
{
    public class AppInformation
    {
        public string AppName { get; set; }
        public string CompanyName { get; set; }
        public string Version { get; set; }
        public Purpose Purpose { get; set; }
        public AppFeatures Features { get; set; } = new AppFeatures();
    }

    /* Feature flags the program sets at start-up */
    public class AppFeatures
    {
        public bool LiteRegistration { get; set; }
        public bool Advertisements { get; set; }
        public bool TipScreen { get; set; }
        public bool Expires { get; set; }
    }
}
