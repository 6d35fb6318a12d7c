/*
 * The rendered forms of one item that the exporters hand to the repositories. BaseExportData is
 * their common base; the others hold the item itself (source format), nothing but its attachments,
 * a text, a converter's result or a finished file. XML and CSV data are written by their exporter,
 * so the repository only reserves and lists their file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zaltenor.Mail;
using Zaltenor.SmartFormats;
using Zaltenor.Toys;

namespace Zaltenor.Export.Exporters
{
    public abstract class BaseExportData : IExportData
    {
        public IMailItem Item { get; set; }

        public abstract string FileExtension { get; }

        public virtual bool SaveFileManually => false;

        public abstract void Save(string path);

        public virtual void Save(string path, List<string> outSavedFiles)
        {
            Save(path);
            if (outSavedFiles != null)
                outSavedFiles.Add(path);
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Makes sure the folder exists: the path itself when it is a folder already, else the
        /// folder of the file path. False when it can't be created.
        /// </summary>
        public static bool EnsureDestinationDirectory(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                    return false;
                if (Directory.Exists(path))
                    return true;
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>The item saved as it is (its source format; items of stores as MSG or EML).</summary>
    public class SimpleExportData : BaseExportData
    {
        public SimpleExportData(IMailItem item)
        {
            Item = item;
        }

        public override string FileExtension
        {
            get
            {
                string ext = Path.GetExtension(((MailLink)Item.Header).SourcePath ?? string.Empty);
                return string.IsNullOrEmpty(ext) ? ".eml" : ext.ToLowerInvariant();
            }
        }

        public override void Save(string path)
        {
            EnsureDestinationDirectory(path);
            Item.Save(path);
        }
    }

    /// <summary>No document, only the item's attachments.</summary>
    public class AttachmentsExportData : BaseExportData
    {
        public AttachmentsExportData(IMailItem item)
        {
            Item = item;
        }

        public override string FileExtension => string.Empty;

        public override bool SaveFileManually => true;

        public override void Save(string path)
        {
        }
    }

    /// <summary>A text document written as UTF-8.</summary>
    public class TextExportData : BaseExportData
    {
        private readonly string text;

        public TextExportData(string text)
        {
            this.text = text ?? string.Empty;
        }

        public override string FileExtension => ".txt";

        public override void Save(string path)
        {
            EnsureDestinationDirectory(path);
            File.WriteAllText(path, text, Encoding.UTF8);
        }
    }

    /// <summary>
    /// A document its exporter writes itself; only the extension is known here. Saving it only
    /// lists the file among the saved ones (to be zipped with the attachments).
    /// </summary>
    public class XMLExportData : BaseExportData
    {
        private readonly string extension;

        public XMLExportData(string extension)
        {
            this.extension = extension;
        }

        public override string FileExtension => extension;

        public override void Save(string path)
        {
        }
    }

    public class CSVExportData : XMLExportData
    {
        public CSVExportData(string extension) : base(extension)
        {
        }
    }

    /// <summary>
    /// A finished file. With take, the file (a converter's temporary result) is moved into a
    /// folder of its own and deleted on Dispose; else it is only copied from where it is.
    /// </summary>
    public class FileHolderExportData : BaseExportData
    {
        private readonly string file;
        private readonly bool owned;

        public FileHolderExportData(string fileName, bool take)
        {
            if (take)
            {
                file = Path.Combine(TempFolder.CreateFolder(), Path.GetFileName(fileName));
                try
                {
                    File.Move(fileName, file);
                }
                catch (IOException)
                {
                    File.Copy(fileName, file, true);
                }
                owned = true;
            }
            else
                file = fileName;
        }

        public override string FileExtension => Path.GetExtension(file);

        public override void Save(string path)
        {
            EnsureDestinationDirectory(path);
            File.Copy(file, path, true);
        }

        public override void Dispose()
        {
            if (owned)
            {
                try
                {
                    File.Delete(file);
                    Directory.Delete(Path.GetDirectoryName(file), true);
                }
                catch { }
            }
        }
    }

    /// <summary>A converter's result held in memory.</summary>
    public class ConvDataExportData : BaseExportData
    {
        private readonly byte[] data;
        private readonly string extension;

        public ConvDataExportData(IConvData convData, string extension)
        {
            data = convData.GetBytes();
            this.extension = extension;
        }

        public override string FileExtension => extension;

        public override void Save(string path)
        {
            EnsureDestinationDirectory(path);
            File.WriteAllBytes(path, data);
        }
    }
}
