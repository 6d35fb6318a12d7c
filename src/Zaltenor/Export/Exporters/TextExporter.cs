/*
 * Renders a message as plain text: a block of labelled header lines followed by the body, returned
 * as TextExportData. The body comes from the MHT source file for MHT items. It comes from an
 * HTML-to-text conversion when the item has no plain text but an HTML body. Otherwise the item's
 * plain text is used.
 */
using System;
using System.Text;
using Zaltenor.Export.Repositories;
using Zaltenor.Mail;
using Zaltenor.SmartFormats;
using Zaltenor.Toys;

namespace Zaltenor.Export.Exporters
{
	internal class TextExporter : SimpleExporter
	{
		public TextExporter(ExportProfile profile, string dateFormat) : base(profile, dateFormat)
		{
		}
		
		public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime)
		{
			StringBuilder sb = new StringBuilder();
			// {0,20} right-aligns each label in 20 characters, so a 7-character label gets 13
			// leading spaces and all the colons line up.
			sb.AppendFormat("{0,20}: {1}{2}", Zaltenor.Mail.Localizer.MailHeader_Subject, item.Header.Subject, Environment.NewLine);
			sb.AppendFormat("{0,20}: {1}{2}", Zaltenor.Mail.Localizer.MailHeader_From, item.Header.From, Environment.NewLine);
			sb.AppendFormat("{0,20}: {1}{2}", Zaltenor.Mail.Localizer.MailHeader_To, item.Header.To, Environment.NewLine);
			// The Cc line appears only when there is at least one CC recipient.
			if (null != item.Header.CC && item.Header.CC.Count > 0)
				sb.AppendFormat("{0,20}: {1}{2}", Zaltenor.Mail.Localizer.MailHeader_Cc, item.Header.CC, Environment.NewLine);
			// The sent-time line is always written; its value is empty when the header has no
			// submit time, and otherwise it is formatted with DateFormat.
			sb.AppendFormat("{0,20}: {1}{2}", Zaltenor.Mail.Localizer.MailHeader_SentTime, item.Header.HasSubmitTime ? item.Header.SubmitTime.ToString(DateFormat) : string.Empty, Environment.NewLine);
			sb.AppendFormat("{0,20}: {1}{2}", Zaltenor.Mail.Localizer.MailHeader_Attachments, GetAttachmentsAsText(item), Environment.NewLine);
			//
			//message text
			string message_text  = string.Empty;
			if(Zaltenor.Mail.Helper.IsMHT(item))
			{
				HtmlExporterHelper hehelper = new HtmlExporterHelper();
				// For MHT items the header is cast to MailLink to read its source path, and the
				// body text is taken from that file rather than from item.Body.
				message_text = hehelper.MHT2TXT(((MailLink)item.Header).SourcePath);
			}
			//no text, but html, let's convert
			else if(string.IsNullOrEmpty(item.BodyAsPlainText) 
				&& item.BodyType == BodyType.HTML)
			{
				Zaltenor.SmartFormats.Factory factory = new Zaltenor.SmartFormats.Factory();
				message_text = factory.ConvertString(item.Body, "html", "txt");	
			}
			else
			{
				message_text = item.BodyAsPlainText;
			}
			
			// The result is the header block, a blank line, the body and a trailing newline.
			message_text = sb.ToString() + Environment.NewLine +  message_text + Environment.NewLine;
			return new TextExportData(message_text);
		}
	}
}
