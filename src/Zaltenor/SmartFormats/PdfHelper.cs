/*
 * Attachments and PDF files. EmbedAttachmentList stores files inside a PDF as embedded files (the
 * EmbeddedFiles name tree of the catalog, written through PDFsharp's object model).
 * IncludeAttachments converts each attachment to PDF through the factory and appends its pages to
 * the main PDF, optionally with the attachment's name printed above its first page; what can't be
 * converted is listed for embedding instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using Zaltenor.SmartFormats.Converters;

namespace Zaltenor.SmartFormats
{
    public class PdfHelper
    {
        /// <summary>
        /// Embeds the files into the PDF of data and saves the result as outFile; data then
        /// holds outFile.
        /// </summary>
        public void EmbedAttachmentList(ref IConvData data, List<string> files, string outFile)
        {
            byte[] pdf = data.GetBytes();
            // Modify mode lets the catalog be changed and the document saved to outFile; the
            // source bytes stay in memory.
            using (PdfDocument doc = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Modify))
            {
                // A name tree's Names array lists its keys in sorted order, so the entries are
                // collected here sorted by ordinal string comparison.
                var entries = new SortedDictionary<string, PdfReference>(StringComparer.Ordinal);
                // Paths that don't exist are skipped without notice.
                foreach (string file in files.Where(File.Exists))
                {
                    string name = Path.GetFileName(file);
                    // Duplicate file names get a number: a third report.pdf tries report (2).pdf,
                    // finds it taken, and becomes report (3).pdf.
                    for (int i = 2; entries.ContainsKey(name); i++)
                        name = Path.GetFileNameWithoutExtension(file) + " (" + i + ")" + Path.GetExtension(file);
                    byte[] bytes = File.ReadAllBytes(file);
                    var stream = new PdfDictionary(doc);
                    stream.Elements.SetName("/Type", "/EmbeddedFile");
                    var prms = new PdfDictionary(doc);
                    prms.Elements.SetInteger("/Size", bytes.Length);
                    stream.Elements["/Params"] = prms;
                    stream.CreateStream(bytes);
                    // Registering the stream as an indirect object gives it a reference for the /F
                    // entry of /EF.
                    doc.Internals.AddObject(stream);
                    var ef = new PdfDictionary(doc);
                    ef.Elements.SetReference("/F", stream);
                    var spec = new PdfDictionary(doc);
                    spec.Elements.SetName("/Type", "/Filespec");
                    spec.Elements["/F"] = new PdfString(name);
                    spec.Elements["/UF"] = new PdfString(name, PdfStringEncoding.Unicode);
                    spec.Elements["/EF"] = ef;
                    doc.Internals.AddObject(spec);
                    entries[name] = spec.Reference;
                }
                // The tree's flat array alternates keys and file specification references: name1,
                // ref1, name2, ref2.
                var names = new PdfArray(doc);
                foreach (var kv in entries)
                {
                    names.Elements.Add(new PdfString(kv.Key, PdfStringEncoding.Unicode));
                    names.Elements.Add(kv.Value);
                }
                var tree = new PdfDictionary(doc);
                tree.Elements["/Names"] = names;
                // An existing /Names dictionary is kept so that its other trees stay; its
                // /EmbeddedFiles entry is replaced by the new tree, which lists only the files of
                // this call.
                PdfDictionary catalogNames = doc.Internals.Catalog.Elements.GetDictionary("/Names");
                if (catalogNames == null)
                {
                    catalogNames = new PdfDictionary(doc);
                    doc.Internals.Catalog.Elements["/Names"] = catalogNames;
                }
                catalogNames.Elements["/EmbeddedFiles"] = tree;
                doc.Save(outFile);
            }
            // The caller's variable now points at a new data object for outFile; the previous
            // object isn't disposed here.
            data = ConvData.CreateFromFile(outFile);
        }

        /// <summary>
        /// Appends each attachment, converted to PDF, to the PDF file of main. With label, the
        /// attachment's name heads its first page. Attachments that can't be converted are added
        /// to notIncluded (their file names).
        /// </summary>
        public void IncludeAttachments(IConvData main, List<IConvData> attachments, DateTime deadline, bool label, List<string> notIncluded)
        {
            PdfFonts.Init();
            // Import mode is needed to copy pages into another document; the main pages go first
            // into a new document, which also takes the main document's author, title, subject and
            // creator.
            using (PdfDocument doc = PdfReader.Open(new MemoryStream(main.GetBytes()), PdfDocumentOpenMode.Import))
            using (var output = new PdfDocument())
            {
                foreach (PdfPage page in doc.Pages)
                    output.AddPage(page);
                output.Info.Author = doc.Info.Author;
                output.Info.Title = doc.Info.Title;
                output.Info.Subject = doc.Info.Subject;
                output.Info.Creator = doc.Info.Creator;
                foreach (IConvData att in attachments)
                {
                    string name = att.SourceName ?? Path.GetFileName(att.FileName);
                    // The extension comes from FileName, or from name when FileName is null,
                    // without its dot: scan.tiff gives tiff, which ExtAlias.GetExt maps before a
                    // converter to pdf is looked up.
                    string ext = Path.GetExtension(att.FileName ?? name).TrimStart('.');
                    try
                    {
                        byte[] pdf;
                        using (IConverter cnv = Factory.Create(ExtAlias.GetExt(ext), "pdf"))
                        {
                            // continue leaves the using block, so the converter is disposed before
                            // the next attachment.
                            if (cnv == null)
                            {
                                notIncluded.Add(att.FileName);
                                continue;
                            }
                            using (IConvData res = cnv.Convert(att, deadline))
                            {
                                // A missing, timed-out or empty result puts the attachment on
                                // notIncluded; otherwise its bytes are copied out before the
                                // result is disposed.
                                if (res == null || res.Timeout || res.Status == ConvDataState.None)
                                {
                                    notIncluded.Add(att.FileName);
                                    continue;
                                }
                                pdf = res.GetBytes();
                            }
                        }
                        using (PdfDocument part = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Import))
                        {
                            bool first = true;
                            foreach (PdfPage page in part.Pages)
                            {
                                // AddPage returns the copy in output, so the label is drawn there
                                // and not on the source page.
                                PdfPage added = output.AddPage(page);
                                // Only an attachment's first page gets a label, drawn inside
                                // Html2Pdf.RenderLock; Append draws over the page's content, in
                                // 8-point gray Arial, 30 points from the left and 18 from the top.
                                if (first && label)
                                    lock (Html2Pdf.RenderLock)
                                    using (XGraphics g = XGraphics.FromPdfPage(added, XGraphicsPdfPageOptions.Append))
                                        g.DrawString(name, new XFont("Arial", 8), XBrushes.Gray, new XPoint(30, 18));
                                first = false;
                            }
                        }
                    }
                    catch
                    {
                        // Any exception, from the converter or from reading its PDF, puts the
                        // attachment on notIncluded; pages of it already appended stay in output.
                        notIncluded.Add(att.FileName);
                    }
                }
                // The result overwrites main's file; the main document was read from an in-memory
                // copy of its bytes.
                output.Save(main.FileName);
            }
        }
    }
}
