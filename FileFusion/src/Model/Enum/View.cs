namespace FileFusion.Model.Enum
{
    /// <summary>
    /// The pages MainWindow's PageSwitcher can show.
    /// </summary>
    public enum View
    {
        OneClick,
        Drives,
        Folders,
        Settings,
        Undo,
        ExpertSettings,
        TrialExpertSettings,
        Deduplication,
        Report,
        TrialExpired,
        Deduplicator
    }
}
