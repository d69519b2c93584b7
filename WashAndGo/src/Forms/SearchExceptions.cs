using WashFusion;

namespace WashAndGo.Forms
{
    /// <summary>
    /// The folders kept out of the search.
    /// </summary>
    public class SearchExceptions : FolderList
    {
        public SearchExceptions() : base("dlg.forms.settings.searchexception", App.Settings.SearchExceptions)
        {
        }
    }
}
