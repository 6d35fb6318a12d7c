/*
 * Zaltenor.Mail.Helper: mail file types by extension, and the format a mail is saved in.
 */
using System;
using System.IO;

namespace Zaltenor.Mail
{
    public static class Helper
    {
        public static string PstExtension = "PST";
        public static string OstExtension = "OST";
        public static string MboxExtension = "MBOX";
        public static string MsgExtension = "MSG";
        public static string EmlExtension = "EML";

        /// <summary>"C:\a\b.Msg" gives MSG; an unknown or missing extension gives Unknown.</summary>
        public static MailFileFormat GetFileTypeByExtension(string fileName)
        {
            string ext = Path.GetExtension(fileName ?? string.Empty).Trim('.').Trim().ToUpperInvariant();
            switch (ext)
            {
                case "MSG": return MailFileFormat.MSG;
                case "EML": return MailFileFormat.EML;
                case "MHT": return MailFileFormat.MHT;
                case "MHTML": return MailFileFormat.MHTML;
                case "MBOX": return MailFileFormat.MBOX;
                case "MBX": return MailFileFormat.BINMBOX;
                case "PST": return MailFileFormat.PST;
                case "OST": return MailFileFormat.OST;
                case "OLM": return MailFileFormat.OLM;
                case "EMLX": return MailFileFormat.EMLX;
                case "NSF": return MailFileFormat.NSF;
                case "DAT": return MailFileFormat.DAT;
                default: return MailFileFormat.Unknown;
            }
        }

        /// <summary>True for a file that holds folders of mails (PST, OST, OLM, MBOX, NSF).</summary>
        public static bool IsMailContainer(string path)
        {
            switch (GetFileTypeByExtension(path))
            {
                case MailFileFormat.PST:
                case MailFileFormat.OST:
                case MailFileFormat.OLM:
                case MailFileFormat.MBOX:
                case MailFileFormat.BINMBOX:
                case MailFileFormat.NSF:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>True for a mail file; containers other than MBOX count only with withContainers.</summary>
        public static bool IsMailFile(string path, bool withContainers)
        {
            MailFileFormat format = GetFileTypeByExtension(path);
            if (format == MailFileFormat.Unknown)
                return false;
            return withContainers || !IsMailContainer(path) || format == MailFileFormat.MBOX;
        }

        /// <summary>True when the item was read from an MHT file.</summary>
        public static bool IsMHT(IMailItem item)
        {
            if (item == null || item.Header == null)
                return false;
            return item.Header.SourceFormat == MailFileFormat.MHT || item.Header.SourceFormat == MailFileFormat.MHTML
                || GetFileTypeByExtension(item.Header.Filename) == MailFileFormat.MHT
                || GetFileTypeByExtension(item.Header.Filename) == MailFileFormat.MHTML;
        }

        /// <summary>A mail of a container is saved as MSG (PST, OST, OLM, NSF) or EML (MBOX); a mail file keeps its format.</summary>
        public static MailFileFormat GetFormatForSaving(MailFileFormat source)
        {
            switch (source)
            {
                case MailFileFormat.PST:
                case MailFileFormat.OST:
                case MailFileFormat.OLM:
                case MailFileFormat.NSF:
                case MailFileFormat.PstNative:
                case MailFileFormat.VaultNative:
                case MailFileFormat.OutlookMailPack:
                case MailFileFormat.Exchange:
                case MailFileFormat.EmbededMessagContainer:
                    return MailFileFormat.MSG;
                case MailFileFormat.MBOX:
                case MailFileFormat.BINMBOX:
                case MailFileFormat.EMLX:
                    return MailFileFormat.EML;
                default:
                    return source;
            }
        }

        /// <summary>The save-dialog filter of a format ("MSG (*.msg)|*.msg"); empty when it has no extension.</summary>
        public static string GetFileFilterByFormat(MailFileFormat format)
        {
            string ext = format.GetExtension();
            if (string.IsNullOrEmpty(ext))
                return string.Empty;
            return ext.ToUpperInvariant() + " (*." + ext + ")|*." + ext;
        }
    }
}
