/*
 * Writes each message to its own XML file at the path passed to Commit. Init keeps the repository
 * as an XmlRepository. Commit opens a writer, writes a MailItem element with the serialized
 * message, has the repository process the attachments, and writes the repository's file list
 * either embedded or as a list. It then ends the document and has the repository zip the files.
 * GetProfileSettings reads Encoding and ExportBody from the profile and is also used by
 * subclasses.
 */
using Zaltenor.Mail;
using Zaltenor.Toys;
using Zaltenor.SmartFormats;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using XRepository = Zaltenor.Export.Repositories.XmlRepository;

namespace Zaltenor.Export.Exporters
{
	public class XMLExporter : SimpleExporter
	{
		protected ExportProfile ExportProfile
		{
			get { return _exportProfile; }
		}

		protected Encoding _encoding = Encoding.UTF8;
		private XMLExportData _exportData;
		/// <summary>
		/// Export body or not
		/// </summary>
		protected bool _exportBody = false;
		private ExportProfile _exportProfile;
		/// <summary>
		/// Set by Init; Commit uses it to process, list and zip the attachments.
		/// </summary>
		private XRepository _xmlRepository;


		public XMLExporter(ExportProfile profile, string dateFormat) : base(profile, dateFormat)
		{
			_exportProfile = profile;
		}
		
		public override bool Init(IRepository irep)
		{
			//Need this for later
			this._xmlRepository = irep as XRepository;
			return true;
		}
		public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime)
		{
			this._exportData = new XMLExportData(".xml");
			return this._exportData;
		}
		protected void GetProfileSettings()
		{
			PropertyStorage properties = this.Profile.FormatProperties;
			Property p;
			
			//This determines the text encoding in the exported XML
			p = properties["Encoding"];
			// "ansi", in any letter case, selects Encoding.Default, the system ANSI code page. Any
			// other value is passed to Encoding.GetEncoding as a name such as "utf-16". An unknown
			// name throws, and the exception is ignored, so _encoding keeps its previous value
			// (UTF-8 unless changed).
			if (p != null && !string.IsNullOrEmpty(p.Value))
			{
				//Remember “big-endian” or “little-endian” refers to which end
				//of the bytes contains the least-significant part of a number.
				try
				{
					if (p.Value.ToLower() == "ansi")
					{
						this._encoding = Encoding.Default;
					}
					else
					{
						this._encoding = Encoding.GetEncoding(p.Value);
					}
				}
				catch
				{
					;//ignore
				}
			}
			
			//This determines whether to export the message body
			p = properties["ExportBody"];
			// bool.TryParse accepts "true" or "false" in any letter case. A value it cannot parse
			// sets _exportBody to false, because TryParse writes false when it fails.
			if (p != null && !string.IsNullOrEmpty(p.Value))
				bool.TryParse(p.Value, out _exportBody);
		}
		private XmlWriter CreateWriter(string filePath)
		{
			return XmlWriter.Create(filePath, new XmlWriterSettings() { Encoding = _encoding, CheckCharacters = true, ConformanceLevel = ConformanceLevel.Document });
		}
        public override void SaveAttachmentsInfo(List<FileData> storedFiles, IMailItem item)
        {   
        }
		public override void Commit(string path, IMailItem item, List<FileData> storedFiles)
		{
			string lastStep = "Begin saving item";
			XmlWriter xmlWriter = null;
			try
			{
				xmlWriter = CreateWriter(path);
				XmlExporterWriterHelper xmlWriterHelper = new XmlExporterWriterHelper(xmlWriter);
				xmlWriterHelper.StartMailItem();
				xmlWriterHelper.CreateMailItemXMLDocument(item);
				// ProcessAtts is called before the list is read. The list comes from the
				// repository, not from the storedFiles argument.
				_xmlRepository.ProcessAtts();
				List<FileData>  repositoryFiles =  this._xmlRepository.GetStoredFilesList();
				if (repositoryFiles != null)
				{
					if (_exportProfile.AttachmentPolicy == ExportAttachmentAction.XMLInclude)
					{
						// Write attactchments inside same file
						xmlWriterHelper.EmbedAttachments(item, repositoryFiles);
					}
					else
					{
						xmlWriterHelper.WriteAttachmentsXML(repositoryFiles);
					}
				}
				xmlWriterHelper.EndMailItem();
				// EndDocument closes the file, so the XML is complete before ZipFiles runs.
				xmlWriterHelper.EndDocument();

				//Zip attachments
				this._xmlRepository.ZipFiles();
				
			}
			catch(ExportItemException eie)
			{
				// An ExportItemException is passed on as it is. Any other exception is wrapped in
				// an ExportItemException carrying the path and the lastStep text.
				throw eie;
			}
			catch (Exception ex)
			{
				StringBuilder sb = new StringBuilder(Localizer.Folder_ErrorCantCommitFile + path);
				sb.AppendLine();
				sb.AppendFormat("Last message: {0}", lastStep);
				sb.AppendLine();
				throw new ExportItemException(sb.ToString(), ex);
			}
			finally
			{
				if (xmlWriter != null)
					xmlWriter.Close();
			}
		}
	}
}
