using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using DocumentFormat.OpenXml.Packaging;
using MailDex.Lib.Util;
using MailIndexer.Indexing;
using MailIndexer.Indexing.Resources;
using MailIndexer.ProjectManagement;
using MailIndexer.Search;
using MailIndexer.UI;
using MailViewer.Tests.Reading;
using MimeKit;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace MailViewer.Tests.Indexing
{
    /// <summary>
    /// Indexing and search through the program's own classes. The indexer opens mail files through
    /// MailReaderManager, whose readers check the reader licence; the tests put readers built behind
    /// that check (ReaderSetup) into the manager's pool first, and point the projects folder at a
    /// folder of their own.
    /// </summary>
    [Collection("Indexing")]
    public class IndexingTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "indexing-" + Guid.NewGuid().ToString("N"));
        private readonly string mail;

        public IndexingTests()
        {
            mail = Path.Combine(dir, "mail");
            Directory.CreateDirectory(Path.Combine(mail, "sub", "deeper"));
            typeof(Projects).GetField("_projectsDirPath", Any).SetValue(null, Path.Combine(dir, "projects"));
            typeof(Projects).GetField("_path", Any).SetValue(null, Path.Combine(dir, "projects", "projects.xml"));
            foreach (var flag in new[] { "_stop", "_stopCurrent", "_cancelCurrent" })
                typeof(Indexer).GetField(flag, Any).SetValue(Indexer.Instance, false);
            ProjectManager.Instance.NewProjects();
            ResourceWatcher.Instance.Projects = ProjectManager.Instance.Projects;
        }

        public void Dispose()
        {
            ResourceWatcher.Instance.Projects = null;
            try { Directory.Delete(dir, true); } catch { }
        }

        // ---- data made by the test ----

        private static byte[] Docx(string text)
        {
            using (var ms = new MemoryStream())
            {
                using (var doc = WordprocessingDocument.Create(ms, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                {
                    doc.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Paragraph(new W.Run(new W.Text(text)))));
                }
                return ms.ToArray();
            }
        }

        private static byte[] Pdf(string text)
        {
            var content = "BT /F1 12 Tf 72 712 Td (" + text + ") Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(sb.Length);
                sb.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = sb.Length;
            sb.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => sb.Append(o.ToString("D10")).Append(" 00000 n \n"));
            sb.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        private static MimeMessage Message(string subject, string body, string attName = null, byte[] att = null)
        {
            var m = new MimeMessage();
            m.From.Add(new MailboxAddress("Ann Sender", "ann@example.com"));
            m.To.Add(new MailboxAddress("Bob", "bob@example.com"));
            m.Subject = subject;
            m.Date = new DateTimeOffset(2024, 1, 2, 10, 0, 0, TimeSpan.Zero);
            m.MessageId = subject + "." + Guid.NewGuid().ToString("N") + "@example.com";
            var builder = new BodyBuilder { TextBody = body };
            if (att != null)
                builder.Attachments.Add(attName, att);
            m.Body = builder.ToMessageBody();
            return m;
        }

        /// <summary>Writes an EML file and pools a reader for it.</summary>
        private string Eml(string relPath, MimeMessage m)
        {
            var path = Path.Combine(mail, relPath);
            m.WriteTo(path);
            Pool("EmlReader", path);
            return path;
        }

        private string Mbox(string relPath, params MimeMessage[] messages)
        {
            var path = Path.Combine(mail, relPath);
            using (var stream = File.Create(path))
                foreach (var m in messages)
                {
                    var from = Encoding.ASCII.GetBytes("From ann@example.com Tue Jan  2 10:00:00 2024\n");
                    stream.Write(from, 0, from.Length);
                    m.WriteTo(FormatOptions.Default, stream);
                    stream.WriteByte((byte)'\n');
                }
            Pool("MboxReader", path);
            return path;
        }

        private static void Pool(string readerType, string path)
        {
            MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(ReaderSetup.Open(readerType, path)));
        }

        /// <summary>Four mails in EML files (one three folders deep) and two in an MBOX file.</summary>
        private Project MakeProject()
        {
            Eml("a.eml", Message("alpha", "Hello zebra crossing", "notes.docx", Docx("quokka habitat")));
            Eml("b.eml", Message("beta", "Hello zebra", "scan.pdf", Pdf("narwhal tusk")));
            Eml(Path.Combine("sub", "deeper", "c.eml"), Message("alpha", "Hello giraffe"));
            Mbox("box.mbox", Message("gamma", "Hello walrus one"), Message("delta", "Hello walrus two"));
            var project = ProjectManager.Instance.CreateIndexingProject("Project one");
            project.IndexAttachments = true;
            ProjectManager.Instance.AddDirectoryToProject(project.Uid, mail);
            return project;
        }

        /// <summary>One pass of the background manager's loop, done here on the test's thread.</summary>
        private static void IndexingPass()
        {
            ResourceWatcher.Instance.Execute();
            Indexer.Instance.Execute();
        }

        private static List<string> Search(Project project, Group group)
        {
            using (var searcher = new SearcherEx { MaxMailsToReturn = 100 })
            {
                return searcher.Query(new SearchSubject { DbPath = project.DatabaseLocation }, null, group, false)
                    .Select(d => Path.GetFileName(d.FilePath)).OrderBy(n => n).ToList();
            }
        }

        private static Group Query(params (string field, string value, MailIndexer.UI.LogicalOperator op)[] clauses)
        {
            var g = new Group();
            foreach (var c in clauses)
                g.AddClause(new Clause(g) { Field = c.field, Value = c.value, ComparisonOperator = ComparisonOperator.EQ, LogicalOperator = c.op });
            return g;
        }

        // ---- tests ----

        [Fact]
        public void BackgroundManager_IndexesTheProject_AndQuickSearchFindsBodyAndAttachmentWords()
        {
            var project = MakeProject();

            IndexingManager.Instance.Start();
            try
            {
                var until = DateTime.Now.AddSeconds(60);
                while (DateTime.Now < until && !(project.AllFiles.Count == 4 && project.AllFiles.All(f => f.Status == IndexingStatus.Indexed)))
                    Thread.Sleep(200);
            }
            finally
            {
                IndexingManager.Instance.Stop();
                Thread.Sleep(1500);
            }

            Assert.All(project.AllFiles, f => Assert.Equal(IndexingStatus.Indexed, f.Status));
            Assert.Equal(2, project.AllFiles.Single(f => Path.GetFileName(f.Path) == "box.mbox").TotalItems);
            Assert.False(project.AllFiles.Any(f => f.HasErrors));

            Assert.Equal(new[] { "a.eml", "b.eml" }, Search(project, Group.SearchAllFieldsGroup("zebra", false)));
            Assert.Equal(new[] { "a.eml" }, Search(project, Group.SearchAllFieldsGroup("quokka", false)));
            Assert.Equal(new[] { "b.eml" }, Search(project, Group.SearchAllFieldsGroup("narwhal", false)));
            Assert.Equal(new[] { "box.mbox", "box.mbox" }, Search(project, Group.SearchAllFieldsGroup("walrus", false)));
            Assert.Empty(Search(project, Group.SearchAllFieldsGroup("okapi", false)));
        }

        [Fact]
        public void AdvancedSearch_AndOrAndNot_ReturnTheRightMails()
        {
            var project = MakeProject();
            IndexingPass();

            var subject = MessageIndexingFields.SUBJECT;
            var body = MessageIndexingFields.BODY;
            Assert.Equal(new[] { "c.eml" }, Search(project, Query((subject, "alpha", MailIndexer.UI.LogicalOperator.AND), (body, "giraffe", MailIndexer.UI.LogicalOperator.AND))));
            Assert.Equal(new[] { "b.eml", "c.eml" }, Search(project, Query((subject, "beta", MailIndexer.UI.LogicalOperator.OR), (body, "giraffe", MailIndexer.UI.LogicalOperator.AND))));
            Assert.Equal(new[] { "a.eml" }, Search(project, Query((subject, "alpha", MailIndexer.UI.LogicalOperator.AND_NOT), (body, "giraffe", MailIndexer.UI.LogicalOperator.AND))));
            // (alpha AND zebra) OR walrus
            Assert.Equal(new[] { "a.eml", "box.mbox", "box.mbox" }, Search(project, Query((subject, "alpha", MailIndexer.UI.LogicalOperator.AND), (body, "zebra", MailIndexer.UI.LogicalOperator.OR), (body, "walrus", MailIndexer.UI.LogicalOperator.AND))));
            // an attachment clause joined to a message clause
            Assert.Equal(new[] { "b.eml" }, Search(project, Query((AttachmentIndexingFields.CONTENT, "narwhal", MailIndexer.UI.LogicalOperator.AND), (body, "zebra", MailIndexer.UI.LogicalOperator.AND))));
        }

        [Fact]
        public void Projects_SurviveSaveAndLoad_WithNestedFolders_AndBubbleStatusOnce()
        {
            MakeProject();
            IndexingPass();
            ProjectManager.Instance.SaveProjects();

            ProjectManager.Instance.LoadProjects();
            var loaded = ProjectManager.Instance.Projects.Single();
            Assert.Equal("Project one", loaded.ProjectName);
            Assert.Equal(new[] { "a.eml", "b.eml", "box.mbox", "c.eml" }, loaded.AllFiles.Select(f => Path.GetFileName(f.Path)).OrderBy(n => n));
            Assert.All(loaded.AllFiles, f => Assert.Equal(IndexingStatus.Indexed, f.Status));

            // A file three levels deep: its folder has a lock again, and its status reaches the
            // project list once.
            var deep = loaded.AllFiles.Single(f => Path.GetFileName(f.Path) == "c.eml");
            var raised = 0;
            ProjectManager.Instance.Projects.ProjectStatusChanged += (s, e) => raised++;
            deep.Status = IndexingStatus.Queued;
            Assert.Equal(1, raised);
            Assert.True(((DirectoryResource)deep.Parent).SubitemExists(deep));
        }

        [Fact]
        public void RemovingAFile_RemovesItsMailsFromTheIndex()
        {
            var project = MakeProject();
            IndexingPass();
            Assert.Equal(new[] { "a.eml", "b.eml" }, Search(project, Group.SearchAllFieldsGroup("zebra", false)));

            var b = project.AllFiles.Single(f => Path.GetFileName(f.Path) == "b.eml");
            Indexer.Instance.RemoveFromIndex(b);
            Indexer.Instance.Execute();

            Assert.Equal(new[] { "a.eml" }, Search(project, Group.SearchAllFieldsGroup("zebra", false)));
            Assert.Empty(Search(project, Group.SearchAllFieldsGroup("narwhal", false)));
        }
    }
}
