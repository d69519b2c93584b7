namespace FusionLogic.Hardlink_Reversion.Models
{
    /*
     * Undo mode chosen for a run; carried with the configuration and logged
     */
    public enum ReversionType
    {
        Conservative,
        Simulation,
        NoReversion
    }
}
