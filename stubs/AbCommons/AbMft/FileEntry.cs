/* Stand-in for the outside file system scanner AbMft (its FileEntry: one file found by a scan). */
namespace AbMft.FileSystemScanner
{
    public class FileEntry
    {
        public FileEntry(string fullPath, long realSize)
        {
            FullPath = fullPath;
            RealSize = realSize;
        }

        public string FullPath { get; set; }

        /* Size of the file's content in bytes */
        public long RealSize { get; set; }
    }
}
