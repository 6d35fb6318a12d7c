/*
 * Base exporter that every format builds on. It keeps the profile and date format and offers no-op
 * Init, Finish, Commit and SaveAttachmentsInfo hooks. By default, ProcessItem answers from the
 * profile format alone: Simple and WithoutBody get data objects built from the item, and other
 * formats get null. The four-argument ProcessItem drops its extra arguments and calls the
 * two-argument one, so a subclass that overrides only one overload keeps the base behaviour for
 * the other.
 */
using System;
using System.Collections.Generic;

using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;

using Zaltenor.Mail;

using Zaltenor.Toys;
using System.Windows.Forms;

namespace Zaltenor.Export.Exporters {
	public class SimpleExporter:IExporter, ICloneable {
		readonly private ExportProfile profile;
		public ExportProfile Profile {
			get { return profile; }
		}

		/// <summary>
		/// Shallow copy: the clone shares the profile and the export helper.
		/// </summary>
		public virtual object Clone() {
			return (SimpleExporter)this.MemberwiseClone();
		}

		/// <summary>
		/// The constructor always overwrites this default.
		/// </summary>
		private string dateFormat="MM/DD/YYYY  hh:mm:ss";

		internal ExportHelper exportHelper=new ExportHelper();

		public SimpleExporter(ExportProfile profile, string dateFormat) {
			this.DateFormat=dateFormat;
			this.profile=profile;
		}

		public virtual bool SaveAttachments {
			get {
				if (this.profile.AttachmentPolicy == ExportAttachmentAction.DoNotExport) {
					return false;
				} else {
					return true;
				}
			}
		}

		public string DateFormat {
			set { dateFormat = value; }
			get { return dateFormat; }
		}

		public virtual IExportData ProcessItem(IMailItem item, DateTime maxExportTime, bool processAttachment, ref List<FileData> attachmentFiles) {
			return ProcessItem(item, maxExportTime);
		}

		public virtual IExportData ProcessItem(IMailItem item, DateTime maxExportTime) {
			// Profile.Format holds the description text of an ExportFormat value, which is mapped
			// back to the enum here.
			ExportFormat format = (ExportFormat)EnumHelper.ParseDescription(typeof(ExportFormat), this.Profile.Format );
			if( format == ExportFormat.Simple || format == ExportFormat.SourceFormat ) {
				return new SimpleExportData(item);
			}
			else if( format == ExportFormat.WithoutBody ) {
				return new AttachmentsExportData(item);
			}
			return null;
		}

		public virtual void SaveAttachmentsInfo( List<FileData> storedFiles, IMailItem item ) {
		}
		
		public virtual bool Init(IRepository irep) {
			return true;
		}
		
		public virtual void Finish(IRepository irep) {
		}
		
		public virtual void Commit( string path, IMailItem item, List<FileData> storedFiles ) {
		}

		/// <summary>
		/// Lists only Inline and Serverside attachments, each by file name or, failing that,
		/// display name, and each followed by "; ". Nameless ones are skipped, so two inline files
		/// a.png and b.png give "a.png; b.png; ".
		/// </summary>
		protected string GetAttachmentsAsText(IMailItem item) {
			string result=string.Empty;
			for (int i=0; i<item.AttachmentCount; i++) {
				AttachmentType at=item.GetAttachmentType(i);
				if( at==AttachmentType.Inline || at==AttachmentType.Serverside  ) {
					string an = item.GetAttachmentFileName(i);
					if( string.IsNullOrEmpty( an ) ) {
						an=item.GetAttachmentName(i);
					}
					if (!string.IsNullOrEmpty(an)) {
						result=result+an+"; ";
					}
				}
			}
			return result;
		}
	}
}
