namespace WashAndGo.Controls
{
    /// <summary>
    /// One delete method in the combo of Settings: its title above its description.
    /// </summary>
    public partial class DeleteMethodesItem
    {
        public DeleteMethodesItem()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return m_title.Text; }
            set { m_title.Text = value; }
        }

        public string Text
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }
    }
}
