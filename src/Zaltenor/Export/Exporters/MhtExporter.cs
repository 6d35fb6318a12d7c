/*
 * Converts a message to MHT in two stages. HtmlExporter first renders it into a staged
 * message.html, then an html-to-mht converter runs on that file with the profile's format
 * properties. A missing document or a null conversion result yields null. A file-backed result
 * comes back as a file holder; otherwise the converted data is wrapped with the ".mht" extension.
 * Every failure is rethrown as ExportItemException, nested once per enclosing try.
 */
using System;
using System.IO;

using Zaltenor.SmartFormats;

using Zaltenor.Mail;

namespace Zaltenor.Export.Exporters {
	internal class MhtExporter : SimpleExporter {
		private Factory fac = new Factory();

		public MhtExporter(ExportProfile profile, string dateFormat): base(profile, dateFormat) {
		}

		public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime) {
			try {
				HtmlExporter he = new HtmlExporter(Profile, DateFormat);
				HtmlExportData ed = he.ProcessItemImpl(item, maxExportTime);

				// Document is null when the header and body merge produced nothing.
				if (ed == null || (ed != null && ed.Document == null)) {
					return null;
				}

				using (IConverter cnv = fac.GetConverter("html", "mht")) {
					cnv.Properties = Profile.FormatProperties;
					string doc = Path.Combine(ed.BaseDir, ed.Document);
					using (IConvData source = ConvData.CreateFromFile(doc)) {
						try {
							using (IConvData target = cnv.Convert(source, maxExportTime)) {
								if (target == null) {
									return null;
								}
								if (target.Status.HasFlag(ConvDataState.FileAssigned)) {
									try {
										return new FileHolderExportData(target.FileName, true);
									} catch (Exception exc) {
										throw new ExportItemException("MhtExporter.ProcessItem() FileHolderExportData", exc);
									}
								}
								try {
									return new ConvDataExportData(target, ".mht");
								} catch (Exception exc) {
									throw new ExportItemException("MhtExporter.ProcessItem() ConvDataExportData", exc);
								}
							}
						} catch (Exception exc) {
							throw new ExportItemException("MhtExporter.ProcessItem() Convert", exc);
						}
					}
				}
			} catch (Exception exc) {
				throw new ExportItemException("MhtExporter.ProcessItem()", exc);
			}
		}
	}
}
