namespace WashAndGo.Controls
{
    /// <summary>
    /// One delete method in the combo of Settings: its title above its description (the combo's item template shows them).
    /// </summary>
    public class DeleteMethodesItem
    {
        public string Title { get; set; }

        public string Text { get; set; }
    }
}
