/*
 * Tests of the SmartFormats Factory: converters between formats, an HTML merger, PDF and DOCX
 * accumulators, the PDF attachment helper and the XML form of PropertyStorage. Most tests pass
 * bytes to Convert, which gets a converter for a format pair and lets the caller set properties
 * first. It then converts before a deadline, asserts success and returns the result. Each result
 * is then opened with a separate library (PdfPig, Open XML SDK, ZipArchive, DotNetZip,
 * System.Drawing, MimeKit) to check its content. Files a test needs are written to a per-instance
 * temp folder that Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using Ionic.Zip;
using Xunit;
using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Mergers;

namespace MailViewer.Tests.SmartFormats
{
    public class SmartFormatsConverterTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sf-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Heading, bold run and a one-row, two-cell table: the tests look for "Quarterly",
        /// "celltwo" and exactly one table in the outputs.
        /// </summary>
        private const string Html = "<html><head><title>T</title></head><body><h1>Quarterly Report</h1><p>Hello <b>bold</b> world</p><table><tr><td>cellone</td><td>celltwo</td></tr></table></body></html>";

        public SmartFormatsConverterTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch { }
        }

        private static byte[] Convert(string from, string to, byte[] data, Action<PropertyStorage> props = null)
        {
            // GetConverter gives null for a pair it cannot handle (see the "xyz" check below), so
            // NotNull makes that a clear failure.
            using (IConverter cnv = new Factory().GetConverter(from, to))
            {
                Assert.NotNull(cnv);
                // The property callback runs before Convert, so values such as Title or Width
                // apply to this conversion.
                props?.Invoke(cnv.Properties);
                // The second argument is a deadline two minutes from now.
                using (IConvData res = cnv.Convert(ConvData.CreateFromBytes(data), DateTime.Now.AddMinutes(2)))
                {
                    // HasFlag lets other state flags be set along with ConvSuccess.
                    Assert.True(res.Status.HasFlag(ConvDataState.ConvSuccess));
                    return res.GetBytes();
                }
            }
        }

        private static string PdfText(byte[] pdf)
        {
            // Words from every page are joined with single spaces, so checks match words
            // regardless of how the PDF broke the lines.
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
                return string.Join(" ", doc.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
        }

        [Fact]
        public void HtmlToPdf_HoldsTextAndTitle()
        {
            // The Title property is expected to become the PDF's document information title.
            byte[] pdf = Convert("html", "pdf", Encoding.UTF8.GetBytes(Html), p => p.Add("Title", new Property("Subject line")));
            Assert.Contains("Quarterly", PdfText(pdf));
            Assert.Contains("celltwo", PdfText(pdf));
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
                Assert.Equal("Subject line", doc.Information.Title);
        }

        [Fact]
        public void HtmlToDocxAndOdt_HoldText()
        {
            // "htm" is accepted as a source name as well as "html".
            byte[] docx = Convert("htm", "docx", Encoding.UTF8.GetBytes(Html));
            using (var doc = WordprocessingDocument.Open(new MemoryStream(docx), false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("Quarterly Report", text);
                Assert.Contains("celltwo", text);
                // The single HTML table must come out as exactly one Word table.
                Assert.Single(doc.MainDocumentPart.Document.Body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Table>());
            }
            byte[] odt = Convert("html", "odt", Encoding.UTF8.GetBytes(Html));
            using (var zip = new System.IO.Compression.ZipArchive(new MemoryStream(odt)))
            {
                // The ODF package format requires the mimetype entry to be the first in the zip.
                Assert.Equal("mimetype", zip.Entries[0].FullName);
                string content = new StreamReader(zip.GetEntry("content.xml").Open()).ReadToEnd();
                Assert.Contains("Quarterly Report", content);
            }
        }

        [Fact]
        public void HtmlToImage_EachFormatLoads()
        {
            foreach (string fmt in new[] { "jpg", "png", "bmp", "gif", "tiff" })
            {
                // Width is fixed at 640 pixels; the height follows the content and only has to
                // exceed 50.
                byte[] img = Convert("html", fmt, Encoding.UTF8.GetBytes(Html), p => p.SetPropertyValue("Width", "640"));
                using (var bmp = new Bitmap(new MemoryStream(img)))
                {
                    Assert.Equal(640, bmp.Width);
                    Assert.True(bmp.Height > 50);
                    // Column 30 of the top half must hold a dark pixel, so an image that came out
                    // blank fails.
                    Assert.Contains(Enumerable.Range(0, bmp.Height / 2).Select(y => bmp.GetPixel(30, y)), c => c.GetBrightness() < 0.5);
                }
            }
        }

        [Fact]
        public void Zip_HonoursFileListAndPassword()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(dir, "sub", "b.txt"), "beta");
            File.WriteAllText(Path.Combine(dir, "left-out.txt"), "no");
            string zipFile = Path.Combine(dir, "out.zip");
            // "*" as the source and a null input below: the files come from BasePath and FileList
            // instead of from input data.
            using (IConverter cnv = new Factory().GetConverter("*", "zip"))
            {
                cnv.Properties.SetPropertyValue("BasePath", dir);
                // "sub\\*.*" takes everything in sub while left-out.txt is not listed; the zip
                // then names entries with forward slashes, as in "sub/b.txt".
                cnv.Properties.SetPropertyValue("FileList", Property.ArrayToValueString(new[] { "a.txt", "sub\\*.*" }));
                cnv.Properties.Add("ZipPasswd", new Property("secret"));
                // Index 3 into the value list selects "High".
                cnv.Properties.Add("ZipLevel", new Property(3, new[] { "None", "Low", "Medium", "High" }, ""));
                using (IConvData res = cnv.Convert(null, DateTime.MaxValue))
                    res.Save(zipFile);
            }
            using (var zip = ZipFile.Read(zipFile))
            {
                Assert.Equal(new[] { "a.txt", "sub/b.txt" }, zip.Entries.Select(e => e.FileName).OrderBy(n => n));
                // Extracting without the password must throw, which shows the entries were
                // encrypted.
                Assert.Throws<BadPasswordException>(() => zip["a.txt"].Extract(new MemoryStream()));
                var ms = new MemoryStream();
                zip["sub/b.txt"].ExtractWithPassword(ms, "secret");
                Assert.Equal("beta", Encoding.UTF8.GetString(ms.ToArray()));
            }
        }

        [Fact]
        public void RtfToHtml_WritesPicturesBesideThePage()
        {
            string png;
            using (var bmp = new Bitmap(4, 4))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // The PNG bytes as one hex string with the dashes removed, the form an RTF \pict
                // group holds.
                png = BitConverter.ToString(ms.ToArray()).Replace("-", "");
            }
            string rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0 Plain and {\b strong} text.\par{\pict\pngblip\picw4\pich4\picwgoal60\pichgoal60 " + png + "}}";
            using (IConverter cnv = new Factory().GetConverter("rtf", "html"))
            {
                cnv.Properties.SetPropertyValue("ImagesOutPath", dir);
                // With this pattern the pictures land in a "mail.files" folder under
                // ImagesOutPath, and the page refers to them with a forward-slash relative path.
                cnv.Properties.SetPropertyValue("ImagesFileNamePattern", "mail.files\\");
                string html;
                using (IConvData res = cnv.Convert(ConvData.CreateFromBytes(Encoding.ASCII.GetBytes(rtf)), DateTime.MaxValue))
                    html = Encoding.UTF8.GetString(res.GetBytes());
                Assert.Contains("<strong>strong</strong>", html);
                // ExtractedImages is read back after the conversion: one path for the one picture,
                // a file that exists under dir/mail.files.
                string[] images = cnv.Properties["ExtractedImages"].ValueToArray();
                Assert.Single(images);
                Assert.True(File.Exists(images[0]));
                Assert.StartsWith(Path.Combine(dir, "mail.files"), images[0]);
                Assert.Contains("src=\"mail.files/", html);
            }
        }

        /// <summary>The indexer's path: attachment bytes in, text read from the result stream.</summary>
        [Fact]
        public void AttachmentsToText_ForIndexing()
        {
            byte[] pdf = Convert("html", "pdf", Encoding.UTF8.GetBytes(Html));
            byte[] docx = Convert("html", "docx", Encoding.UTF8.GetBytes(Html));
            // The RTF input is written inline, while the PDF and DOCX inputs come from the
            // converters tested above.
            byte[] rtf = Encoding.ASCII.GetBytes(@"{\rtf1\ansi Quarterly {\i Report}\par}");
            foreach (var (ext, data) in new[] { ("pdf", pdf), ("docx", docx), ("rtf", rtf) })
            {
                using (IConverter cnv = new Factory().GetConverter(ext, "txt"))
                using (IConvData res = cnv.Convert(ConvData.CreateFromBytes(data), DateTime.Now.AddHours(1)))
                {
                    // This text path reports ConvStatus, so the test masks for Handled instead of
                    // testing ConvSuccess.
                    Assert.Equal(ConvStatus.Handled, res.Status & ConvStatus.Handled);
                    using (var sr = new StreamReader(res.Stream))
                        Assert.Contains("Quarterly", sr.ReadToEnd());
                }
            }
            // An unknown source extension gives no converter at all rather than a failing one.
            Assert.Null(new Factory().GetConverter("xyz", "txt"));
        }

        /// <summary>A Word 97 file (compound file, WordDocument stream, plain text run) through catdoc.</summary>
        [Fact]
        public void OldWordDocument_ToText()
        {
            // "Legacy word text\r" is 17 bytes, so the buffer is 0x200 + 17 = 529 bytes with the
            // text at its end.
            byte[] text = Encoding.ASCII.GetBytes("Legacy word text\r");
            byte[] fib = new byte[0x200 + text.Length];
            BitConverter.GetBytes((ushort)0xA5EC).CopyTo(fib, 0);
            BitConverter.GetBytes((ushort)0x00C1).CopyTo(fib, 2);
            // The values written at 0x18 and 0x1C equal the offsets where the text starts (0x200)
            // and ends (0x211) in this buffer.
            BitConverter.GetBytes(0x200).CopyTo(fib, 0x18);
            BitConverter.GetBytes(0x200 + text.Length).CopyTo(fib, 0x1C);
            text.CopyTo(fib, 0x200);
            var ms = new MemoryStream();
            // LeaveOpen keeps the memory stream usable once the root storage is disposed, so
            // ToArray afterwards returns the finished compound file.
            using (var root = OpenMcdf.RootStorage.Create(ms, OpenMcdf.Version.V3, OpenMcdf.StorageModeFlags.LeaveOpen))
            {
                using (var s = root.CreateStream("WordDocument"))
                    s.Write(fib, 0, fib.Length);
            }
            byte[] doc = ms.ToArray();
            using (IConverter cnv = new Factory().GetConverter("doc", "txt"))
            using (IConvData res = cnv.Convert(ConvData.CreateFromBytes(doc), DateTime.Now.AddMinutes(1)))
                Assert.Contains("Legacy word text", new StreamReader(res.Stream).ReadToEnd());
        }

        [Fact]
        public void Activate_RefusesEveryKey()
        {
            // A bracketed token, a grouped key and null are each refused.
            Assert.False(Factory.Activate("<SMARTFORMATS_ACTIVATION_KEY>"));
            Assert.False(Factory.Activate("ABCD-EFGH-IJKL-MNOP"));
            Assert.False(Factory.Activate(null));
        }

        [Fact]
        public void HtmlMerger_PutsHeaderBeforeBody_AndStopsWhenExportStops()
        {
            string header = Path.Combine(dir, "h.html");
            File.WriteAllText(header, "<div class='hdr'>From: someone</div>");
            using (IMerger m = new Factory().GetMerger("html"))
            using (IConvData body = ConvData.CreateFromBytes(Encoding.UTF8.GetBytes("<html><body><p>Body text</p></body></html>")))
            using (IConvData head = ConvData.CreateFromFile(header))
            {
                using (IConvData res = m.Merge(head, body, DateTime.MaxValue))
                {
                    string html = Encoding.UTF8.GetString(res.GetBytes());
                    // The header file's text has to appear before the body's text in the merged
                    // page.
                    Assert.True(html.IndexOf("From: someone") < html.IndexOf("Body text"));
                    Assert.NotEqual(ConvDataState.None, res.Status);
                }
                // MergeStatus.stopped is a static flag, so it is reset in finally; while set, the
                // merge has to report Timeout.
                MergeStatus.stopped = true;
                try { Assert.True(m.Merge(head, body, DateTime.MaxValue).Timeout); }
                finally { MergeStatus.stopped = false; }
            }
        }

        [Fact]
        public void PdfHelper_IncludesConvertibleAttachments_EmbedsTheRest()
        {
            string main = Path.Combine(dir, "mail.pdf"), txt = Path.Combine(dir, "notes.txt"), bin = Path.Combine(dir, "data.bin");
            File.WriteAllBytes(main, Convert("html", "pdf", Encoding.UTF8.GetBytes("<p>Mail body</p>")));
            File.WriteAllText(txt, "Attached notes");
            File.WriteAllBytes(bin, new byte[] { 1, 2, 3 });
            string png = Path.Combine(dir, "pic.png");
            using (var bmp = new Bitmap(20, 20))
                bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            var rest = new List<string>();
            // Three attachments: a text file and a picture that can be converted, and raw bytes
            // that cannot.
            var atts = new List<IConvData> { ConvData.CreateFromFile(txt, "notes.txt"), ConvData.CreateFromFile(bin, "data.bin"), ConvData.CreateFromFile(png, "pic.png") };
            // Text and picture are merged into mail.pdf in place; only data.bin comes back in
            // rest, and the page count of three and the notes text and file name show the
            // inclusion.
            new PdfHelper().IncludeAttachments(ConvData.CreateFromFile(main, ""), atts, DateTime.MaxValue, true, rest);
            Assert.Equal(new[] { bin }, rest);
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(main))
                Assert.Equal(3, doc.NumberOfPages);
            string text = PdfText(File.ReadAllBytes(main));
            Assert.Contains("Attached notes", text);
            Assert.Contains("notes.txt", text);

            IConvData data = ConvData.CreateFromFile(main, "");
            // data is passed by ref; the leftover file is embedded into mail.pdf, and the check
            // reads its name and its three bytes back.
            new PdfHelper().EmbedAttachmentList(ref data, rest, main);
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(main))
            {
                Assert.True(doc.Advanced.TryGetEmbeddedFiles(out var files));
                Assert.Equal("data.bin", files.Single().Name);
                Assert.Equal(new byte[] { 1, 2, 3 }, files.Single().Bytes.ToArray());
            }
        }

        [Fact]
        public void Accumulators_JoinFilesInOrder()
        {
            var info = new AccumulatorFilesInfo();
            foreach (string word in new[] { "First", "Second" })
            {
                string f = Path.Combine(dir, word + ".pdf");
                File.WriteAllBytes(f, Convert("html", "pdf", Encoding.UTF8.GetBytes("<p>" + word + "Page</p>")));
                // filesList is filled with AddLast, so the join keeps the First, Second order.
                info.filesList.AddLast(new AccumulatorTempFileInfo { FilePath = f });
                File.WriteAllBytes(Path.ChangeExtension(f, "docx"), Convert("html", "docx", Encoding.UTF8.GetBytes("<p>" + word + "Doc</p>")));
            }
            // A last entry with no FilePath is added, and Save must still succeed with the two
            // real pages in order.
            info.filesList.AddLast(new AccumulatorTempFileInfo());
            using (IAccumulator acc = Factory.GetAccumulator("pdf", info))
                acc.Save(Path.Combine(dir, "all.pdf"));
            string text = PdfText(File.ReadAllBytes(Path.Combine(dir, "all.pdf")));
            Assert.True(text.IndexOf("FirstPage") >= 0 && text.IndexOf("FirstPage") < text.IndexOf("SecondPage"));

            // With null info the files are given one at a time through AppendFile, in order.
            using (IAccumulator acc = Factory.GetAccumulator("docx", null))
            {
                acc.AppendFile(Path.Combine(dir, "First.docx"));
                acc.AppendFile(Path.Combine(dir, "Second.docx"));
                acc.Save(Path.Combine(dir, "all.docx"));
            }
            using (var doc = WordprocessingDocument.Open(Path.Combine(dir, "all.docx"), false))
                Assert.Matches("FirstDoc.*SecondDoc", doc.MainDocumentPart.Document.Body.InnerText);
        }

        [Fact]
        public void HtmlToMht_CarriesLinkedImages()
        {
            Directory.CreateDirectory(Path.Combine(dir, "m.files"));
            using (var bmp = new Bitmap(2, 2))
                bmp.Save(Path.Combine(dir, "m.files", "pic.png"), System.Drawing.Imaging.ImageFormat.Png);
            string page = Path.Combine(dir, "message.html");
            File.WriteAllText(page, "<html><body><p>Mht body</p><img src=\"m.files/pic.png\"></body></html>");
            byte[] mht;
            using (IConverter cnv = new Factory().GetConverter("html", "mht"))
            using (IConvData res = cnv.Convert(ConvData.CreateFromFile(page), DateTime.MaxValue))
                mht = res.GetBytes();
            var msg = MimeKit.MimeMessage.Load(new MemoryStream(mht));
            Assert.Contains("Mht body", msg.HtmlBody);
            var pic = msg.BodyParts.OfType<MimeKit.MimePart>().Single(p => p.ContentType.MimeType == "image/png");
            // The image part keeps the page's relative src as its Content-Location.
            Assert.Equal("m.files/pic.png", pic.ContentLocation.OriginalString);
        }

        [Fact]
        public void PropertyStorage_SurvivesXmlRoundTrip()
        {
            var ps = new PropertyStorage();
            // Index 2 into the value list stands for "Medium", and both the value and the full
            // list have to survive serialization.
            ps.Add("ZipLevel", new Property(2, new[] { "None", "Low", "Medium", "High" }, "level"));
            ps.Add("StopOnError", new Property(true, ""));
            ps.Add("RootFolder", new Property("/x", Property.ValueType.DIRECTORY, ""));
            var ser = new System.Xml.Serialization.XmlSerializer(typeof(PropertyStorage));
            var sw = new StringWriter();
            ser.Serialize(sw, ps);
            var back = (PropertyStorage)ser.Deserialize(new StringReader(sw.ToString()));
            Assert.Equal("Medium", back.GetPropertyValue("ZipLevel"));
            Assert.Equal(new[] { "None", "Low", "Medium", "High" }, back["ZipLevel"].Values);
            Assert.True(bool.Parse(back["StopOnError"].Value));
            Assert.Equal(Property.ValueType.DIRECTORY, back["RootFolder"].Type);
            // The indexer gives null for a name that was never added.
            Assert.Null(back["Missing"]);
        }
    }
}
