/*
 * Reads and writes an AttachmentFileTypes object as XML with XmlSerializer, either from a file or
 * from a string. The load methods replace the caller's object through the ref parameter instead of
 * filling it. Save truncates any existing file at the path before writing.
 */
using System.IO;
using System.Xml.Serialization;

namespace Zaltenor.Export
{
    public class AttachmentFileTypesSerializator
    {

        public void Load(string path, ref AttachmentFileTypes profiles)
        {

            XmlSerializer xmlSer = new XmlSerializer(typeof(AttachmentFileTypes));
            using (Stream loadStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                profiles = (AttachmentFileTypes)xmlSer.Deserialize(loadStream);
            }

        }

        /// <summary>
        /// Gives the same result as Load, but reads from XML text held in memory.
        /// </summary>
        public void LoadString(string str, ref AttachmentFileTypes profiles)
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(AttachmentFileTypes));
            using (TextReader loadText = new StringReader(str))
            {
                profiles = (AttachmentFileTypes)xmlSer.Deserialize(loadText);
            }

        }


        public void Save(string path, AttachmentFileTypes profiles)
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(AttachmentFileTypes));
            using (Stream saveStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                xmlSer.Serialize(saveStream, profiles);
            }
        }

    }
}
