/*
 * Zaltenor.Mail: where a mail is (MailLink), its list header (MailHeader) and the item interface
 * that the viewer, the properties window and the exporters work with (IMailItem).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Zaltenor.Toys;

namespace Zaltenor.Mail
{
    /// <summary>Where a mail is: its file (or container path) and its entry inside the file.</summary>
    public class MailLink
    {
        public MailFileFormat SourceFormat { get; set; }

        /// <summary>The mail file, or a container path "file::folder".</summary>
        public string SourcePath { get; set; }

        /// <summary>The entry of the mail inside a container; null for a file that holds one mail.</summary>
        public string EntryId { get; set; }

        /// <summary>The path of the file that holds the mail.</summary>
        public string Filename
        {
            get
            {
                MailContainerPath container;
                return MailContainerPath.TryParse(SourcePath, out container) ? container.FilePath : SourcePath;
            }
        }

        /// <summary>The file name to save the mail under.</summary>
        public virtual string FileNameForSaving
        {
            get { return Path.GetFileName(Filename ?? string.Empty); }
        }
    }

    public class MailHeader : MailLink
    {
        private readonly Dictionary<string, string> _extraProperties = new Dictionary<string, string>();

        public MailHeader() : this(null) { }

        /// <summary>dateFormat is used where the header is written as text; the context's format when null.</summary>
        public MailHeader(string dateFormat)
        {
            DateFormat = dateFormat;
        }

        public string DateFormat { get; set; }

        public string Subject { get; set; }
        public MailAddress From { get; set; }
        public MailAddresses To { get; set; }
        public MailAddresses CC { get; set; }
        public MailAddresses BCC { get; set; }
        public DateTime SubmitTime { get; set; }
        public DateTime DeliveryTime { get; set; }
        public bool HasAttachments { get; set; }
        public long Size { get; set; }
        public decimal SizeKB { get; set; }

        /// <summary>The folder of the mail inside its container.</summary>
        public string InternalPath { get; set; }

        /// <summary>The reader's own object of the mail.</summary>
        public object Tag { get; set; }

        public bool HasSubmitTime { get { return SubmitTime != DateTime.MinValue; } }
        public bool HasDeliveryTime { get { return DeliveryTime != DateTime.MinValue; } }
        public DateTime SubmitTimeUTC { get { return HasSubmitTime ? SubmitTime.ToUniversalTime() : SubmitTime; } }
        public DateTime DeliveryTimeUTC { get { return HasDeliveryTime ? DeliveryTime.ToUniversalTime() : DeliveryTime; } }

        /// <summary>Further named values of the mail (shown by the exporters).</summary>
        public IDictionary<string, string> ExtraProperties { get { return _extraProperties; } }

        /// <summary>
        /// A mail file keeps its name; a mail inside a container is saved as a file of its own,
        /// named after its subject in the format Helper.GetFormatForSaving gives.
        /// </summary>
        public override string FileNameForSaving
        {
            get
            {
                MailFileFormat saveAs = Helper.GetFormatForSaving(SourceFormat);
                if (saveAs == SourceFormat && !Helper.IsMailContainer(Filename))
                    return base.FileNameForSaving;
                string name = string.IsNullOrWhiteSpace(Subject) ? "message" : Subject.Trim();
                foreach (char c in Path.GetInvalidFileNameChars())
                    name = name.Replace(c, '_');
                foreach (char c in new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' })
                    name = name.Replace(c, '_');
                if (name.Length > 100)
                    name = name.Substring(0, 100);
                return name + "." + saveAs.GetExtension();
            }
        }

        /// <summary>The header's fields as one line (addresses packed, times as ticks).</summary>
        public string PackHeaderToString()
        {
            var sb = new StringBuilder();
            sb.Append(EntryId).Append('\t');
            sb.Append(Subject).Append('\t');
            sb.Append(From == null ? string.Empty : From.PackToString()).Append('\t');
            AppendList(sb, To);
            AppendList(sb, CC);
            AppendList(sb, BCC);
            sb.Append(SubmitTime.Ticks.ToString(CultureInfo.InvariantCulture)).Append('\t');
            sb.Append(DeliveryTime.Ticks.ToString(CultureInfo.InvariantCulture)).Append('\t');
            sb.Append(HasAttachments ? '1' : '0').Append('\t');
            sb.Append(Size.ToString(CultureInfo.InvariantCulture)).Append('\t');
            sb.Append(SourceFormat).Append('\t');
            sb.Append(SourcePath).Append('\t');
            sb.Append(InternalPath);
            return sb.ToString();
        }

        private static void AppendList(StringBuilder sb, MailAddresses list)
        {
            if (list != null)
                foreach (MailAddress a in list)
                    sb.Append(a == null ? string.Empty : a.PackToString()).Append(';');
            sb.Append('\t');
        }

        public override string ToString()
        {
            string format = DateFormat ?? Context.DateFormat;
            return (From == null ? string.Empty : From.ToString()) + " - " + Subject
                + (HasSubmitTime ? " (" + SubmitTime.ToString(format) + ")" : string.Empty);
        }
    }

    public interface IMailItem : IDisposable, ICloneable
    {
        MailHeader Header { get; set; }
        string Body { get; }
        string BodyAsPlainText { get; }
        BodyType BodyType { get; }
        int AttachmentCount { get; set; }
        object ItemObject { get; }
        /// <summary>The MAPI property rows; null when the mail has none.</summary>
        MailProperty[] Properties { get; }
        string TransportHeader { get; }
        bool IsUnread { get; }

        void CopyTo(string path);
        void Save(string path);
        bool SaveAskIfExists(string path);
        void SaveBody(string path);
        bool SaveBodyAskIfExists(string path);
        void SaveToEML(string path);
        void ExportBodyHTML(string path);

        string GetAttachmentCID(int index);
        string GetAttachmentFileName(int index);
        string GetAttachmentName(int index);
        AttachmentType GetAttachmentType(int index);
        void SaveAttachment(int index, string path);
        bool SaveAttachmentAskIfExists(int index, string path);

        string GetFileName();
    }
}
