namespace WashAndGo.CloseEmailClient
{
    /// <summary>
    /// What happens to an open email client before cleaning. Settings uses the values as the
    /// indexes of its email client combo, so the order is ignore, close.
    /// </summary>
    public enum Actions
    {
        IGNORE_EMAIL_CLIENT,
        CLOSE_EMAIL_CLIENT
    }
}
