/*
 * Holds one download's file name, full path and status text.
 */
namespace DataClient
{
    public class DataFileInfo
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string State { get; set; }
    }
}
