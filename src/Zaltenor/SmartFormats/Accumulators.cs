/*
 * Accumulators join files of one format into a single document in order: first the files that
 * the export has recorded in AccumulatorFilesInfo (those with a file), then those given to
 * AppendFile. PDF pages are copied with PDFsharp; DOCX bodies are appended with a page break
 * between documents (DocumentFormat.OpenXml).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Zaltenor.SmartFormats
{
    public interface IAccumulator : IDisposable
    {
        void AppendFile(string path);
        void Save(string path);
    }

    /// <summary>
    /// Collects the input paths for the concrete accumulators. They read them only through Files,
    /// when Save runs.
    /// </summary>
    public abstract class AccumulatorBase : IAccumulator
    {
        private readonly AccumulatorFilesInfo _info;
        private readonly List<string> _appended = new List<string>();

        protected AccumulatorBase(AccumulatorFilesInfo info)
        {
            _info = info;
        }

        public void AppendFile(string path)
        {
            _appended.Add(path);
        }

        protected IEnumerable<string> Files()
        {
            // Recorded paths come first, in list order; a null info contributes none.
            var recorded = _info == null ? Enumerable.Empty<string>() : _info.filesList.Select(f => f.FilePath);
            // Recorded entries with a null or empty path, or whose file is missing, are skipped;
            // appended paths are kept as given. Example: recorded a.pdf (exists), "" and b.pdf
            // (missing), appended c.pdf, gives a.pdf, c.pdf. ToList takes a snapshot, so a later
            // AppendFile does not change a list already being used.
            return recorded.Where(f => !string.IsNullOrEmpty(f) && File.Exists(f)).Concat(_appended).ToList();
        }

        public abstract void Save(string path);

        /// <summary>
        /// Nothing to release here; subclasses may override.
        /// </summary>
        public virtual void Dispose() { }
    }

    public class PdfAccumulator : AccumulatorBase
    {
        public PdfAccumulator(AccumulatorFilesInfo info) : base(info) { }

        public override void Save(string path)
        {
            using (var output = new PdfDocument())
            {
                // Import mode is what PDFsharp needs to copy pages into another document.
                foreach (string file in Files())
                    using (PdfDocument input = PdfReader.Open(file, PdfDocumentOpenMode.Import))
                        foreach (PdfPage page in input.Pages)
                            output.AddPage(page);
                // With no input pages, a single blank page is added so the saved PDF is not empty.
                if (output.PageCount == 0)
                    output.AddPage();
                output.Save(path);
            }
        }
    }

    public class DocxAccumulator : AccumulatorBase
    {
        public DocxAccumulator(AccumulatorFilesInfo info) : base(info) { }

        public override void Save(string path)
        {
            List<string> files = Files().ToList();
            using (var ms = new MemoryStream())
            {
                // The first file's bytes become the base document, so its styles and final section
                // settings govern the whole result.
                if (files.Count > 0)
                {
                    byte[] first = File.ReadAllBytes(files[0]);
                    ms.Write(first, 0, first.Length);
                }
                else
                    using (var empty = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document, true))
                        empty.AddMainDocumentPart().Document = new W.Document(new W.Body());
                // Rewinds the stream after writing, so Open reads the package from its start.
                ms.Position = 0;
                using (var target = WordprocessingDocument.Open(ms, true))
                {
                    W.Body body = target.MainDocumentPart.Document.Body;
                    // The body's last section properties must stay its final child. New content is
                    // inserted before them, which keeps them last.
                    W.SectionProperties sect = body.Elements<W.SectionProperties>().LastOrDefault();
                    // The first file is already the base, so only the later files are added, each
                    // after a page-break paragraph.
                    foreach (string file in files.Skip(1))
                    {
                        var pageBreak = new W.Paragraph(new W.Run(new W.Break { Type = W.BreakValues.Page }));
                        Insert(body, sect, pageBreak);
                        // Each source is opened read-only. Its own section properties are left
                        // out, so only the base's remain, and each element is deep-cloned before
                        // insertion.
                        using (var src = WordprocessingDocument.Open(file, false))
                            foreach (OpenXmlElement e in src.MainDocumentPart.Document.Body.ChildElements.Where(e => !(e is W.SectionProperties)))
                                Insert(body, sect, e.CloneNode(true));
                    }
                    target.MainDocumentPart.Document.Save();
                }
                // Runs after target has been disposed, so the edited package is fully written into
                // the stream before its bytes are copied out.
                File.WriteAllBytes(path, ms.ToArray());
            }
        }

        private static void Insert(W.Body body, W.SectionProperties sect, OpenXmlElement e)
        {
            // When the body has no section properties, the element simply goes at the end.
            if (sect != null)
                body.InsertBefore(e, sect);
            else
                body.Append(e);
        }
    }
}
