namespace WashAndGo.Api
{
    /// <summary>
    /// The kind of protocol written after cleaning. Settings uses the values as the indexes of its
    /// protocol combo, so the order is pdf, text, none.
    /// </summary>
    public enum ProtocolsType
    {
        PDF,
        TEXT,
        NONE
    }
}
