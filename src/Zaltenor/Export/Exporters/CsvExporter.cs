/*
 * Writes the header fields of each item as one CSV record (RFC 4180 quoting), optionally with the
 * body and the list of stored attachment files. Per item, each record goes to its own file with a
 * header line; SingleCSVExporter writes all records into one file. The profile's format
 * properties give the encoding, the separator and whether the body is included.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zaltenor.Mail;
using Zaltenor.SmartFormats;

namespace Zaltenor.Export.Exporters
{
    /// <summary>
    /// Builds CSV text from the item's header and writes it in Commit, while ProcessItem only
    /// returns a placeholder carrying the ".csv" extension. Init reads the format properties into
    /// fields that all later steps share. For one item the calls go ProcessItem, which clears the
    /// stored-files field, then SaveAttachmentsInfo, which fills it, then Commit, which writes
    /// header line, record and that field. Header columns and record values are built in the same
    /// order and must stay in step.
    /// </summary>
    internal class CsvExporter : SimpleExporter
    {
        /// <summary>
        /// This default writes a UTF-8 byte order mark; it stays in use when no Encoding property
        /// is set or Encoding.GetEncoding rejects the name.
        /// </summary>
        protected Encoding encoding = new UTF8Encoding(true);
        protected string separator = ",";
        protected bool exportBody = false;
        private string storedFilesInfo = string.Empty;

        public CsvExporter(ExportProfile profile, string dateFormat) : base(profile, dateFormat)
        {
        }

        public override bool Init(IRepository irep)
        {
            GetProfileSettings();
            return true;
        }

        protected void GetProfileSettings()
        {
            PropertyStorage properties = Profile.FormatProperties;
            string enc = properties.GetPropertyValue("Encoding");
            if (!string.IsNullOrEmpty(enc))
            {
                try
                {
                    // "ansi" in any letter case maps to the system's default code page.
                    encoding = enc.ToLower() == "ansi" ? Encoding.Default : Encoding.GetEncoding(enc);
                }
                catch { }
            }
            string sep = properties.GetPropertyValue("Separator");
            if (!string.IsNullOrEmpty(sep))
                separator = sep == "\\t" ? "\t" : sep;
            string body = properties.GetPropertyValue("ExportBody");
            if (!string.IsNullOrEmpty(body))
                bool.TryParse(body, out exportBody);
        }

        public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime)
        {
            // Cleared per item so a record never carries the previous item's file list when
            // SaveAttachmentsInfo is not called for this one.
            storedFilesInfo = string.Empty;
            return new CSVExportData(".csv");
        }

        public override void SaveAttachmentsInfo(List<FileData> storedFiles, IMailItem item)
        {
            storedFilesInfo = CreateStoredFilesInfo(item, encoding, storedFiles);
        }

        public override void Commit(string path, IMailItem item, List<FileData> storedFiles)
        {
            try
            {
                // Each item gets its own file with one header line and one record; an existing
                // file at path is overwritten.
                File.WriteAllText(path, CreateHeaderLine() + CreateCsvLine(item) + storedFilesInfo + Environment.NewLine, encoding);
            }
            catch (Exception exc)
            {
                throw new ExportItemException(Localizer.Folder_ErrorCantCommitFile + path, exc);
            }
        }

        protected string Quote(string value)
        {
            value = value ?? string.Empty;
            // A field is quoted when it holds a quote, a line break or the separator, with inner
            // quotes doubled: with separator ",", Smith, "J" becomes "Smith, ""J""". Null becomes
            // an empty field.
            if (value.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0 || value.Contains(separator))
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }

        /// <summary>
        /// Both the header and the stored-files field test this, so the extra column appears in
        /// both or in neither.
        /// </summary>
        private bool HasFilesColumn => Profile.AttachmentPolicy != ExportAttachmentAction.DoNotExport;

        /// <summary>The names of the columns, ending with a line break.</summary>
        protected string CreateHeaderLine()
        {
            // These eleven names match the eleven values in CreateCsvLine by position; a new
            // column has to be added in both places.
            List<string> cols = new List<string> { "Subject", "From", "To", "CC", "BCC", "Sent", "Received", "Size", "Attachments", "Source file", "Internal path" };
            if (exportBody)
                cols.Add("Body");
            if (HasFilesColumn)
                cols.Add("Attachment files");
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < cols.Count; i++)
            {
                if (i > 0)
                    sb.Append(separator);
                sb.Append(Quote(cols[i]));
            }
            return sb.Append(Environment.NewLine).ToString();
        }

        /// <summary>The fields of one item, without a line break; the stored files column follows.</summary>
        protected string CreateCsvLine(IMailItem item)
        {
            MailHeader h = item.Header;
            // The header must be a MailLink or the cast for the source path throws; a missing sent
            // or received time gives an empty field, and present ones are formatted with
            // DateFormat.
            List<string> values = new List<string>
            {
                h.Subject,
                h.From?.ToString(),
                h.To?.ToString(),
                h.CC?.ToString(),
                h.BCC?.ToString(),
                h.HasSubmitTime ? h.SubmitTime.ToString(DateFormat) : string.Empty,
                h.HasDeliveryTime ? h.DeliveryTime.ToString(DateFormat) : string.Empty,
                h.Size.ToString(),
                GetAttachmentsAsText(item),
                ((MailLink)h).SourcePath,
                h.InternalPath
            };
            // When an HTML item has no plain-text body, its HTML body is converted to text so the
            // Body column is not left empty.
            if (exportBody)
                values.Add(string.IsNullOrEmpty(item.BodyAsPlainText) && item.BodyType == BodyType.HTML ? new Factory().ConvertString(item.Body, "html", "txt") : item.BodyAsPlainText);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0)
                    sb.Append(separator);
                sb.Append(Quote(values[i]));
            }
            return sb.ToString();
        }

        /// <summary>The stored attachment files as one more field (separator first), or an empty field when there are none.</summary>
        protected string CreateStoredFilesInfo(IMailItem item, Encoding encoding, List<FileData> storedFiles)
        {
            if (!HasFilesColumn)
                return string.Empty;
            List<string> names = new List<string>();
            if (storedFiles != null)
                foreach (FileData fd in storedFiles)
                    names.Add(fd.name);
            // Names are joined with "; ", e.g. "a.pdf; b.png"; with separator ";" that text
            // contains the separator and is quoted. No files still give an empty field, keeping
            // the column count.
            return separator + Quote(string.Join("; ", names.ToArray()));
        }
    }
}
