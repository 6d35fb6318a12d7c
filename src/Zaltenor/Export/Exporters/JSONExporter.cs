/*
 * Adds nothing to SimpleExporter. Its override forwards to the base, which ignores the attachment
 * arguments and returns the Simple or WithoutBody result chosen by the profile format, or null for
 * any other format.
 */
using System;
using System.Collections.Generic;

using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;

using Zaltenor.Mail;

using Zaltenor.Toys;

using System.Windows.Forms;

namespace Zaltenor.Export.Exporters {
	public class JSONExporter: SimpleExporter {

		public JSONExporter(ExportProfile profile, string dateFormat)
			: base(profile, dateFormat) {
		}

		public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime, bool processAttachment, ref List<FileData> attachmentFiles) {
			return base.ProcessItem(item, maxExportTime, processAttachment, ref attachmentFiles);
		}
	}
}
