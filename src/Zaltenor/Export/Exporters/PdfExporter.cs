/*
 * Produces one PDF per message. It stages HTML with HtmlExporter, sets author, subject, title and
 * producer metadata, and converts the page with an html-to-pdf converter. The step counter records
 * the stage reached, so the wrapped exception shows where it failed, and the deadline is checked
 * between stages. When processAttachment is true, it stops after the HTML stage and returns that
 * result, recording the page in attachmentFiles.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;

using Zaltenor.Mail;

using Zaltenor.Toys;

using System.Windows.Forms;
using System.IO;

namespace Zaltenor.Export.Exporters {
	internal class PdfExporter:SimpleExporter {
		private Factory fac = new Factory();

		public PdfExporter(ExportProfile profile, string dateFormat):base(profile, dateFormat) {
		}

		public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime) {
			List<FileData> storedFiles = null;
			// processAttachment is false here, so the null list is never touched.
			return this.ProcessItem(item, maxExportTime, false, ref storedFiles);
		}

		public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime, bool processAttachment, ref List<FileData> attachmentFiles) {
			int step = 0;
			try {

				HtmlExporter he = new HtmlExporter(Profile, DateFormat);
				if (DateTime.Now > maxExportTime) {
					throw new ExportItemException("Export message timout");
				}
				step = 1;
				HtmlExportData iex = he.ProcessItemImpl(item, maxExportTime, processAttachment);
				// In this mode attachmentFiles must not be null. The entry pairs the staged
				// message.html with the item's source file name.
				if (processAttachment) {
					if (iex != null && iex.Document != null) {
						String doc = Path.Combine(iex.BaseDir, iex.Document);
						attachmentFiles.Add(base.exportHelper.CreateFileInfoFromName(doc, iex.SourceFileName));
					}
					return iex;
				}
				if (iex == null || iex.Document == null) {
					return null;
				}
				step = 2;
				if (DateTime.Now > maxExportTime) {
					throw new ExportItemException("Export message timout");
				}
				using (IConverter cnv = fac.GetConverter("html", "pdf")) {
					// The profile's properties are cloned, so the per-message metadata added below
					// never reaches the shared profile storage.
					cnv.Properties = (PropertyStorage)Profile.FormatProperties.Clone();
					step = 3;
					if (DateTime.Now > maxExportTime) {
						throw new ExportItemException("Export message timout");
					}
					// Author falls back in order: the sender's display name, then the sender's
					// ToString when Name is empty, then an empty string when there is no sender.
					string author = item.Header.From?.Name;
					if (string.IsNullOrEmpty(author)) {
						if (item.Header.From != null) {
							author = item.Header.From.ToString();
						} else {
							author = string.Empty;
						}
					}
					step = 4;
					if (DateTime.Now > maxExportTime) {
						throw new ExportItemException("Export message timout");
					}
					cnv.Properties.Add("Author", new Property(author));
					cnv.Properties.Add("Subject", new Property(item.Header.Subject));
					// The subject fills both the Subject and Title fields.
					cnv.Properties.Add("Title", new Property(item.Header.Subject));
					cnv.Properties.Add("Producer", new Property("Zaltenor PdfExport"));
					step = 5;
					if (DateTime.Now > maxExportTime) {
						throw new ExportItemException("Export message timout");
					}
					string doc = Path.Combine(iex.BaseDir, iex.Document);
					IConvData source = ConvData.CreateFromFile(doc);
					IConvData target = cnv.Convert(source, maxExportTime);
					if (target == null) {
						throw new ExportItemException("PDFExporter converted to null");
					}
					step = 6;
					if (DateTime.Now > maxExportTime) {
						throw new ExportItemException("Export message timout");
					}
					// A file-backed result is returned as a file holder; otherwise the in-memory
					// data is wrapped with the ".pdf" extension.
					if (target.Status.HasFlag(ConvDataState.FileAssigned)) {
						return new FileHolderExportData(target.FileName, true);
					} else {
						return new ConvDataExportData(target, ".pdf");
					}
				}
			} catch (Exception exc) {
				// Every error, including the deadline checks, is rewrapped with the step reached.
				// For example, "step=5" covers both the deadline check just before conversion and
				// the conversion itself.
				StringBuilder msg = new StringBuilder(1024);
				msg.AppendFormat("PdfExporter.ProcessItem(), step={0}", step);
				throw new ExportItemException(msg.ToString(), exc);
			}
		}
	}
}
