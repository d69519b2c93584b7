using WashFusion;

namespace WashAndGo.Forms
{
    /// <summary>
    /// The cleaning selection: the folders to clean.
    /// </summary>
    public class CleaningRange : FolderList
    {
        public CleaningRange() : base("dlg.forms.settings.cleanselection", App.Settings.CleaningRange)
        {
        }
    }
}
