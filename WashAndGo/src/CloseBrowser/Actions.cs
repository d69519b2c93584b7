namespace WashAndGo.CloseBrowser
{
    /// <summary>
    /// What happens to open browsers before cleaning. Settings uses the values as the indexes of
    /// its browser combo, so the order is ignore, close.
    /// </summary>
    public enum Actions
    {
        IgnoreBrowser,
        CloseBrowser
    }
}
