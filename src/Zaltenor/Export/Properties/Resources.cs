/*
 * The shipped defaults, embedded in the program: the export profiles (Profiles.xml) and the
 * attachment file types (AttachmentFileTypes.xml) beside this file.
 */
using System.IO;
using System.Text;

namespace Zaltenor.Export.Properties
{
    internal static class Resources
    {
        private static string Read(string name)
        {
            using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("Zaltenor.Export.Properties." + name))
            using (StreamReader r = new StreamReader(s, Encoding.UTF8))
                return r.ReadToEnd();
        }

        internal static string Profiles => Read("Profiles.xml");

        internal static string AttachmentFileTypes => Read("AttachmentFileTypes.xml");
    }
}
