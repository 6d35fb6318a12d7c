/*
 * Zaltenor.Mail enums and small types shared by the mail list, the viewer and the exporters.
 * Where two sets of callers name a member differently, the second name is an alias of the same value.
 */
using System;
using System.Collections.Generic;

namespace Zaltenor.Mail
{
    public enum MailAddressType
    {
        SMTP = 0,
        Smtp = SMTP,
        EX = 1,
        Exchange = EX,
    }

    /// <summary>The mail formats. Members named like the upper-case file extensions parse from them.</summary>
    public enum MailFileFormat
    {
        Unknown = 0,
        MSG,
        EML,
        MHT,
        MHTML,
        MBOX,
        BINMBOX,
        PST,
        OST,
        OLM,
        EMLX,
        NSF,
        DAT,
        XML,
        WinmailDat,
        EmbededMessagContainer,
        Exchange,
        PstNative,
        VaultNative,
        OutlookMailPack,
        MSG_1995,
        MSG_2005,
        MSG_2010,
        /// <summary>Other extensions read as one of the formats above.</summary>
        MBX = BINMBOX,
    }

    public static class MailFileFormatExtensions
    {
        /// <summary>The file extension of a format, lower case without the dot ("msg"); empty for Unknown.</summary>
        public static string GetExtension(this MailFileFormat format)
        {
            switch (format)
            {
                case MailFileFormat.Unknown:
                case MailFileFormat.EmbededMessagContainer:
                case MailFileFormat.Exchange:
                    return string.Empty;
                case MailFileFormat.MSG_1995:
                case MailFileFormat.MSG_2005:
                case MailFileFormat.MSG_2010:
                case MailFileFormat.OutlookMailPack:
                    return "msg";
                case MailFileFormat.BINMBOX:
                    return "mbx";
                case MailFileFormat.WinmailDat:
                    return "dat";
                case MailFileFormat.PstNative:
                case MailFileFormat.VaultNative:
                    return "pst";
                default:
                    return format.ToString().ToLowerInvariant();
            }
        }
    }

    public enum BodyType
    {
        Unknown = -1,
        Text = 0,
        Plain = Text,
        PlainText = Text,
        BodyText = Text,
        HTML = 1,
        Html = HTML,
        BodyHtml = HTML,
        RTF = 2,
        Rtf = RTF,
        RichText = RTF,
    }

    /// <summary>
    /// How an attachment is kept. The exporters save Separate (files) and Tnef (attached mails);
    /// Data and Message are the names the readers' adapters give to the same kinds.
    /// </summary>
    public enum AttachmentType
    {
        Separate = 0,
        Data = Separate,
        ByValue = Separate,
        Tnef = 1,
        Message = Tnef,
        EmbeddedMessage = Tnef,
        OLE = 2,
        Embedded = 3,
        Inline = 4,
        Serverside = 5,
        ByReference = Serverside,
        ByReferenceOnly = 6,
    }

    /// <summary>One row of the MAPI property tree: top rows have ParentId 0.</summary>
    public class MailProperty
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public int MAPITag { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class MailAddresses : List<MailAddress>
    {
        public MailAddresses() { }
        public MailAddresses(IEnumerable<MailAddress> addresses) : base(addresses) { }

        /// <summary>The addresses as display text, separated by "; ".</summary>
        public override string ToString()
        {
            return string.Join("; ", this.ConvertAll(a => a == null ? string.Empty : a.ToString()));
        }
    }

    public enum MailSortBy
    {
        None = 0,
        From,
        To,
        CC,
        BCC,
        Subject,
        SubmitTime,
        ReceivedTime,
        HasAttachments,
        Size,
        File,
        InternalPath,
        SourceFormat,
    }

    public enum MailSortOrder
    {
        Asc = 0,
        Des = 1,
    }

    /// <summary>A list of mail headers filled in batches: Begin, Add..., Commit (or Rollback).</summary>
    public interface IMailTable : ICollection<MailHeader>
    {
        void Add(MailHeader[] headers);
        void Begin();
        void Commit();
        void Rollback();
    }

    /// <summary>Receives each header found; matched tells whether it met the search.</summary>
    public delegate void HeaderAction(MailHeader header, bool matched);
}
