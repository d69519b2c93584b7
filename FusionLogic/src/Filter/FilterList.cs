namespace FusionLogic.Filter
{
    /*
     * Extension lists (without dot) for scans limited to a kind of file
     */
    public static class FilterList
    {
        public static string[] DOCUMENTS = { "doc", "docx", "odt", "rtf", "txt", "pdf", "xls", "xlsx", "ods", "ppt", "pptx", "pps", "odp" };
    }
}
