/*
 * html to mht: a MIME multipart/related message (MimeKit) whose root is the page and whose other
 * parts are the local files it links (images, style sheets), each named by the link it answers.
 * Any to zip: the files that FileList names (relative to BasePath, "*" and "*.*" patterns allowed,
 * ProcessSubfolders for the folders below) packed by DotNetZip at ZipLevel, encrypted with
 * ZipPasswd when one is set. Its source is ignored; the result is a file the data owns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using Ionic.Zip;
using MimeKit;

namespace Zaltenor.SmartFormats.Converters
{
    /// <summary>html to mht.</summary>
    public class Html2Mht : ConverterBase
    {
        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            string html = SourceText(source);
            string baseDir = source?.FileName == null ? null : Path.GetDirectoryName(Path.GetFullPath(source.FileName));
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            var related = new MultipartRelated();
            var root = new TextPart("html") { Text = html, ContentTransferEncoding = ContentEncoding.QuotedPrintable };
            root.ContentType.Charset = "utf-8";
            root.ContentLocation = new Uri("file:///message.html");
            related.Add(root);
            var done = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var links = doc.DocumentNode.Descendants().SelectMany(n => n.Attributes.Where(a => a.Name == "src" || (a.Name == "href" && n.Name == "link") || a.Name == "background")).Select(a => a.Value);
            foreach (string link in links)
            {
                if (string.IsNullOrEmpty(link) || baseDir == null || !done.Add(link) || link.Contains(":"))
                    continue;
                string path = Path.Combine(baseDir, Uri.UnescapeDataString(link).Replace('\\', Path.DirectorySeparatorChar));
                if (!File.Exists(path))
                    continue;
                var part = new MimePart(MimeTypes.GetMimeType(path))
                {
                    Content = new MimeContent(new MemoryStream(File.ReadAllBytes(path))),
                    ContentTransferEncoding = ContentEncoding.Base64,
                    ContentLocation = new Uri(link.Replace('\\', '/'), UriKind.Relative),
                };
                related.Add(part);
            }
            var message = new MimeMessage();
            message.Subject = doc.DocumentNode.SelectSingleNode("//title")?.InnerText ?? string.Empty;
            message.Body = related.Count == 1 ? (MimeEntity)root : related;
            using (var ms = new MemoryStream())
            {
                message.WriteTo(ms);
                return ConvData.Result(ms.ToArray());
            }
        }
    }

    /// <summary>any to zip.</summary>
    public class ZipConverter : ConverterBase
    {
        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            string basePath = GetString("BasePath", Directory.GetCurrentDirectory());
            bool subfolders = string.Equals(GetString("ProcessSubfolders"), "true", StringComparison.OrdinalIgnoreCase);
            string password = GetString("ZipPasswd");
            string target = Path.Combine(TempDir(), Guid.NewGuid().ToString("N") + ".zip");
            using (var zip = new ZipFile(Encoding.UTF8))
            {
                zip.CompressionLevel = Level(GetString("ZipLevel"));
                if (!string.IsNullOrEmpty(password))
                    zip.Password = password;
                zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                foreach (string entry in Properties[("FileList")]?.ValueToArray() ?? new string[0])
                {
                    if (DateTime.Now > deadline)
                        return ConvData.TimedOut();
                    string rel = entry.Replace('\\', Path.DirectorySeparatorChar);
                    string dir = Path.GetDirectoryName(rel) ?? string.Empty;
                    string name = Path.GetFileName(rel);
                    string full = Path.Combine(basePath, dir);
                    if (name.Contains("*") || name.Contains("?"))
                    {
                        if (!Directory.Exists(full))
                            continue;
                        foreach (string f in Directory.GetFiles(full, name == "*.*" ? "*" : name, subfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                            zip.AddFile(f, Path.GetDirectoryName(Relative(basePath, f)));
                    }
                    else if (File.Exists(Path.Combine(full, name)))
                        zip.AddFile(Path.Combine(full, name), dir);
                    else if (Directory.Exists(Path.Combine(full, name)))
                        zip.AddDirectory(Path.Combine(full, name), Path.Combine(dir, name));
                }
                zip.Save(target);
            }
            return ConvData.OwnedFileResult(target);
        }

        private static Ionic.Zlib.CompressionLevel Level(string value)
        {
            switch ((value ?? string.Empty).ToLowerInvariant())
            {
                case "none": return Ionic.Zlib.CompressionLevel.None;
                case "low": return Ionic.Zlib.CompressionLevel.BestSpeed;
                case "high": return Ionic.Zlib.CompressionLevel.BestCompression;
                default: return Ionic.Zlib.CompressionLevel.Default;
            }
        }

        private static string Relative(string basePath, string file)
        {
            string b = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string f = Path.GetFullPath(file);
            return f.StartsWith(b, StringComparison.Ordinal) ? f.Substring(b.Length) : Path.GetFileName(f);
        }
    }
}
