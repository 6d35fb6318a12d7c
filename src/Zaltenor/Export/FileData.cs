/*
 * One stored file of an export: its path, its size in bytes and the file name it came from.
 */
namespace Zaltenor.Export
{
    public class FileData
    {
        public string name;
        public long size;
        public string sourceFileName;

        public override string ToString()
        {
            return name;
        }
    }
}
