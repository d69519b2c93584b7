namespace FusionLogic.Models
{
    /*
     * Where a scan looks for duplicates
     */
    public enum ScanLocation
    {
        All,
        wholePC,
        selectedDrivesAndFolders,
        Folder,
        UserFolder
    }
}
