/*
 * Holds a single static stop flag, which is false until something sets it.
 */
namespace Zaltenor.Export
{
    public static class ExportStatus
    {
        public static bool stopped
        {
            get;
            set;
        }
    }
}
