/*
 * The named attachment filters an export profile can choose from, each written as
 * "Name (*.ext1;*.ext2)" (ExportHelper reads the name and the pattern list back from that form).
 * Kept in AttachmentFileTypes.xml beside the profiles, with the shipped list as default.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaltenor.Export
{
    [XmlRoot("AttachmentFileTypes")]
    public class AttachmentFileTypes
    {
        [XmlElement("FileType")]
        public List<string> FileTypes { get; set; } = new List<string>();
    }
}
