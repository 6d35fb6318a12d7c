/*
 * Wraps one XmlWriter and writes the elements of the mail export. Callers pair the calls:
 * StartMailItems/EndMailItems around the whole document when there is one, and
 * StartMailItem/EndMailItem around each message. Between those come CreateMailItemXMLDocument and
 * one of the two attachment writers. EndDocument closes the writer and sets it to null, so no
 * other method can be used after it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Zaltenor.Mail;

namespace Zaltenor.Export.Exporters
{
    public class XmlExporterWriterHelper
    {
        internal XmlWriter XmlWriter { get; set; }

        public XmlExporterWriterHelper(XmlWriter xmlWriter)
        {
            XmlWriter = xmlWriter;
        }
        public void StartMailItems()
        {
            XmlWriter.WriteStartElement("MailItems");
        }
        /// <summary>
        /// WriteEndElement closes the innermost open element, so which element this ends depends
        /// only on the order of the earlier Start calls; the same holds for EndMailItem.
        /// </summary>
        public void EndMailItems()
        {
            XmlWriter.WriteEndElement();
        }
        public void StartMailItem()
        {
            XmlWriter.WriteStartElement("MailItem");
        }
        public void EndMailItem()
        {
            XmlWriter.WriteEndElement();
        }
        public void CreateMailItemXMLDocument(IMailItem item)
        {
            MailItemDTO exportMailItem = MailItemDTO.FromMailItem(item);
            XmlSerializer mailSerializer = new XmlSerializer(typeof(MailItemDTO));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from adding its
            // default xsi and xsd namespace declarations to the element.
            ns.Add("", "");
            mailSerializer.Serialize(XmlWriter, exportMailItem, ns);
        }
        public void WriteAttachmentsXML(List<FileData> storedFiles)
        {
            // Each Attachment holds Path (the stored file name as given), Size and Extension; for
            // example, a stored name of report.pdf gives the extension .pdf.
            XmlWriter.WriteStartElement("Attachments");
            for (int i = 0; i < storedFiles.Count; i++)
            {
                XmlWriter.WriteStartElement("Attachment");
                XmlWriter.WriteStartElement("Path");
                XmlWriter.WriteValue(storedFiles[i].name);
                XmlWriter.WriteEndElement();
                XmlWriter.WriteStartElement("Size");
                XmlWriter.WriteValue(storedFiles[i].size);
                XmlWriter.WriteEndElement();
                XmlWriter.WriteStartElement("Extension");
                XmlWriter.WriteValue(Path.GetExtension(storedFiles[i].name));
                XmlWriter.WriteEndElement();
                XmlWriter.WriteEndElement();
            }
            XmlWriter.WriteEndElement();
            XmlWriter.Flush();
        }
        /// <summary>
        /// Unlike WriteAttachmentsXML, this writes no Path element; the file's bytes go into
        /// Content as Base64.
        /// </summary>
        public void EmbedAttachments(IMailItem item, List<FileData> storedFiles)
        {
            XmlWriter.WriteStartElement("Attachments");
            for (int i = 0; i < storedFiles.Count; i++)
            {
                XmlWriter.WriteStartElement("Attachment");
                XmlWriter.WriteStartElement("Size");
                XmlWriter.WriteValue(storedFiles[i].size);
                XmlWriter.WriteEndElement();
                XmlWriter.WriteStartElement("Extension");
                XmlWriter.WriteValue(Path.GetExtension(storedFiles[i].name));
                XmlWriter.WriteEndElement();
                XmlWriter.WriteStartElement("Content");
                using (FileStream fs = new FileStream(storedFiles[i].name, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // One 100000-byte buffer is reused for every chunk, so memory use stays the
                    // same whatever the file size.
                    int chunkSize = 100000;
                    byte[] buffer = new byte[chunkSize];
                    while (true)
                    {
                        // Read returns 0 at end of file, which ends the loop, so an empty file
                        // gives an empty Content element.
                        int len = fs.Read(buffer, 0, chunkSize);
                        if (len <= 0)
                        {
                            break;
                        }
                        XmlWriter.WriteBase64(buffer, 0, len);
                    }
                    fs.Flush();
                    fs.Close();
                }
                // Delete file extracted from msg
                FileInfo fileInfo = new FileInfo(storedFiles[i].name);
                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                }
                // These two calls close Content and then Attachment.
                XmlWriter.WriteEndElement();
                XmlWriter.WriteEndElement();
            }
            XmlWriter.WriteEndElement();
            XmlWriter.Flush();
        }
        public void EndDocument()
        {
            // The null check makes a second call do nothing.
            if (XmlWriter != null)
            {
                XmlWriter.WriteEndDocument();
                XmlWriter.Flush();
                XmlWriter.Close();
                XmlWriter = null;
            }
        }
    }
}
