/*
 * Writes all messages into one XML document whose root is MailItems, with one MailItem element per
 * message. Init opens the writer and starts the root. Commit writes one message's element with its
 * serialized data, then either the embedded attachment content or an attachment list.
 * FinishDocument closes the root and the document. Finish is empty, so nothing is copied or zipped
 * afterwards, and the file is complete only after FinishDocument.
 */
using Zaltenor.Mail;
using Zaltenor.Toys;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Zaltenor.Export.Exporters
{
	public class SingleXMLExporter : XMLExporter, IFinishableDocumentExporter
	{
		private XMLExportData _exportData;
		private XmlExporterWriterHelper _xmlExporterWriterHelper;
		List<FileData> _storedFiles;

		public SingleXMLExporter(ExportProfile profile, string dateFormat) : base(profile, dateFormat)
		{
		}
	
		public override bool Init(IRepository irep)
		{
            bool result = true;

            string targetPath = irep.Store(null, null, false, null);
            if (targetPath == null)
                result = false;
            else
            {
                // If the destination directory cannot be ensured, no writer is created and Init
                // returns false.
                result = BaseExportData.EnsureDestinationDirectory(targetPath);
                if (result)
                {
                    // Sets _encoding, which CreateWriter reads, so this call must come before the
                    // writer is created.
                    GetProfileSettings();
                    XmlWriter xmlWriter = CreateWriter(targetPath);
                    _xmlExporterWriterHelper = new XmlExporterWriterHelper(xmlWriter);
                    _xmlExporterWriterHelper.StartMailItems();
                }
                this._exportData = new XMLExportData(string.Empty);
            }

            return result;
		}
		
   		public override void Finish(IRepository irep)
   		{
   			//Does nothing as normally copies the temp folder with XML/Files to... and zips if required
   			//However, as we don't use a temp folder and don't need to zip...	
   		}
   		
   		#region IFinishableDocumentExporter implementation
	
	   	public void FinishDocument()
	   	{
			_xmlExporterWriterHelper.EndMailItems();
			_xmlExporterWriterHelper.EndDocument();
	   	}
	   	#endregion
   		   
   	
   		public override void SaveAttachmentsInfo(List<FileData> storedFiles, IMailItem item)
   		{
   			_storedFiles = storedFiles;
   		}
		
		public override void Commit(string path, IMailItem item, List<FileData> storedFiles)
		{
			_xmlExporterWriterHelper.StartMailItem();
			_xmlExporterWriterHelper.CreateMailItemXMLDocument(item);
			// A null list writes no Attachments element, while an empty list writes an empty one.
			if (storedFiles != null)
			{
				// With XMLInclude, each file's bytes are written as Base64 and the file is then
				// deleted. Any other policy writes only the path, size and extension.
				if (ExportProfile.AttachmentPolicy == ExportAttachmentAction.XMLInclude)
				{
					// Write attachments inside same file
					_xmlExporterWriterHelper.EmbedAttachments(item, storedFiles);
				}
				else
				{
					_xmlExporterWriterHelper.WriteAttachmentsXML(storedFiles);
				}
			}
			_xmlExporterWriterHelper.EndMailItem();
		}

		#region XML Writer

		private XmlWriter CreateWriter(string filePath)
		{
			// Document conformance requires a single root element; MailItems is that root.
			return XmlWriter.Create(filePath, new XmlWriterSettings() { Encoding = _encoding, CheckCharacters = true, ConformanceLevel = ConformanceLevel.Document });
		}

		#endregion
   	}
}
