/*
 * Where the export goes: asked each time or a predefined folder (ExportHelper converts it to and
 * from the profile's Dir and DirPath properties).
 */
namespace Zaltenor.Export
{
    public class OutputFolder
    {
        public OutputFolderSelect OutputFolderSelected { get; set; }
        public string PredefinedFolder { get; set; }
    }
}
