// Stand-in for the outside library AbAutostartManager: AbAutostartManager.Enum.StartTrigger.
namespace AbAutostartManager.Enum
{
    /// <summary>What starts an autostart entry: Time, the entry's time trigger.</summary>
    public enum StartTrigger
    {
        Time
    }
}
