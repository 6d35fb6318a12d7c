/*
 * Builds a temporary mail folder and indexes it through the program's own classes, then checks
 * what searches, the project tree and the query form return. The folder holds EML and MBOX files
 * whose Word, PDF and Excel attachments are generated in memory. Reflection points the static
 * project paths at that folder and clears the indexer's stop flags, so each test starts with an
 * empty project list. Readers for every written file go into the manager's pool before indexing
 * runs. Indexing runs either on the background manager or as direct watcher-then-indexer passes on
 * the test thread. The UI tests show their controls in a real Form and drive them through private
 * fields and methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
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
using S = DocumentFormat.OpenXml.Spreadsheet;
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
        /// <summary>
        /// Covers static and instance, public and private members, so the same flags reach the
        /// static fields of Projects and the private fields and methods of the controls.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// The GUID in "N" form (32 hex digits) gives every test instance its own folder, so tests
        /// never see each other's files; Dispose deletes the whole tree.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "indexing-" + Guid.NewGuid().ToString("N"));
        private readonly string mail;

        public IndexingTests()
        {
            mail = Path.Combine(dir, "mail");
            // CreateDirectory makes the full chain mail/sub/deeper in one call; MakeProject writes
            // c.eml into the deepest folder.
            Directory.CreateDirectory(Path.Combine(mail, "sub", "deeper"));
            // Both fields are static, hence the null target; projects and their list file then
            // live under the test folder and go away with it.
            typeof(Projects).GetField("_projectsDirPath", Any).SetValue(null, Path.Combine(dir, "projects"));
            typeof(Projects).GetField("_path", Any).SetValue(null, Path.Combine(dir, "projects", "projects.xml"));
            // Indexer is a singleton shared by every test in the collection, so these flags are
            // set back to false here instead of trusting what an earlier test left.
            foreach (var flag in new[] { "_stop", "_stopCurrent", "_cancelCurrent" })
                typeof(Indexer).GetField(flag, Any).SetValue(Indexer.Instance, false);
            // The watcher is given the list that NewProjects just made; assigning it before
            // NewProjects would leave it watching the previous test's list.
            ProjectManager.Instance.NewProjects();
            ResourceWatcher.Instance.Projects = ProjectManager.Instance.Projects;
        }

        public void Dispose()
        {
            ResourceWatcher.Instance.Projects = null;
            // A failure to delete is swallowed so that cleanup never fails a test.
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
                // The array is taken only after the inner using has disposed the package, because
                // the Open XML SDK writes the package into the stream when it is disposed.
                return ms.ToArray();
            }
        }

        /// <summary>A workbook of one numeric cell, with no shared-string part.</summary>
        private static byte[] Xlsx(string number)
        {
            using (var ms = new MemoryStream())
            {
                using (var doc = SpreadsheetDocument.Create(ms, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
                {
                    var book = doc.AddWorkbookPart();
                    book.Workbook = new S.Workbook(new S.Sheets(new S.Sheet { Id = "rId1", SheetId = 1, Name = "One" }));
                    // The part's relationship id matches the sheet's Id "rId1", which is how the
                    // workbook finds this worksheet; the cell has no data type, so its value is
                    // stored as a plain number.
                    book.AddNewPart<WorksheetPart>("rId1").Worksheet = new S.Worksheet(new S.SheetData(new S.Row(new S.Cell { CellValue = new S.CellValue(number) })));
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Writes a one-page PDF 1.4 by hand: catalog, page tree, page, content stream and a
        /// Helvetica font, with the text drawn by a single Tj operator.
        /// </summary>
        private static byte[] Pdf(string text)
        {
            // The stream Length is counted in characters, which equals bytes because the whole
            // file is ASCII.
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
                // Records the offset of each object header; sb.Length counts characters, which are
                // bytes here, so the first object starts at 9, the length of "%PDF-1.4\n".
                offsets.Add(sb.Length);
                // Objects are numbered from 1 in array order, which is what the references "2 0
                // R", "4 0 R" and "/Root 1 0 R" rely on.
                sb.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = sb.Length;
            // Six entries: object 0 is the free-list head, with generation 65535, followed by the
            // five objects.
            sb.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            // Each offset is padded to ten digits, so 9 becomes "0000000009"; with the generation,
            // the flag, the trailing space and the newline every entry is exactly 20 bytes long.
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
            // a.eml and c.eml share the subject "alpha", so the GUID keeps their message ids
            // distinct.
            m.MessageId = subject + "." + Guid.NewGuid().ToString("N") + "@example.com";
            var builder = new BodyBuilder { TextBody = body };
            // An attachment is added only when content is given; attName is then needed as its
            // file name.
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
            // The file is written before the pool opens a reader on it.
            Pool("EmlReader", path);
            return path;
        }

        private string Mbox(string relPath, params MimeMessage[] messages)
        {
            var path = Path.Combine(mail, relPath);
            using (var stream = File.Create(path))
                foreach (var m in messages)
                {
                    // Each message is preceded by its own "From " separator line; the newline
                    // written after a message makes sure the next separator starts on a fresh
                    // line.
                    var from = Encoding.ASCII.GetBytes("From ann@example.com Tue Jan  2 10:00:00 2024\n");
                    stream.Write(from, 0, from.Length);
                    m.WriteTo(FormatOptions.Default, stream);
                    stream.WriteByte((byte)'\n');
                }
            // The using has closed the file stream by the time the reader is opened.
            Pool("MboxReader", path);
            return path;
        }

        private static void Pool(string readerType, string path)
        {
            // Each reader is wrapped in a ReaderWithUsage and added to the end of the manager's
            // shared queue.
            MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(ReaderSetup.Open(readerType, path)));
        }

        /// <summary>Closes the pooled reader of a file, so that the test can write the file again.</summary>
        private static void Unpool(string path)
        {
            // Paths are compared as exact strings, so callers build them with Path.Combine(mail,
            // ...) exactly as Eml did.
            var pooled = MailReaderManager.Instance.PooledReaders.Where(r => r.Reader.FilePath == path).ToList();
            // ConcurrentQueue cannot remove an item from the middle, so the queue is replaced with
            // a new one holding every other reader.
            MailReaderManager.Instance.PooledReaders = new System.Collections.Concurrent.ConcurrentQueue<ReaderWithUsage>(MailReaderManager.Instance.PooledReaders.Except(pooled));
            pooled.ForEach(r => r.Dispose());
        }

        /// <summary>Four mails in EML files (one three folders deep) and two in an MBOX file.</summary>
        private Project MakeProject()
        {
            // Each attachment carries a word found only in it (quokka, narwhal, 4712), so a hit on
            // that word proves its attachment was indexed; "zebra" is in the bodies of a.eml and
            // b.eml only.
            Eml("a.eml", Message("alpha", "Hello zebra crossing", "notes.docx", Docx("quokka habitat")));
            Eml("b.eml", Message("beta", "Hello zebra", "scan.pdf", Pdf("narwhal tusk")));
            Eml(Path.Combine("sub", "deeper", "c.eml"), Message("alpha", "Hello giraffe", "SHEET.XLSX", Xlsx("4712")));
            Mbox("box.mbox", Message("gamma", "Hello walrus one"), Message("delta", "Hello walrus two"));
            var project = ProjectManager.Instance.CreateIndexingProject("Project one");
            // Attachment indexing is switched on before the folder is added.
            project.IndexAttachments = true;
            ProjectManager.Instance.AddDirectoryToProject(project.Uid, mail);
            return project;
        }

        /// <summary>One pass of the background manager's loop, done here on the test's thread.</summary>
        private static void IndexingPass()
        {
            // The watcher goes first so that the files it finds are already handed to the indexer
            // when Execute runs.
            ResourceWatcher.Instance.Execute();
            Indexer.Instance.Execute();
        }

        private static List<string> Search(Project project, Group group)
        {
            // 100 is well above the six mails in any test project, so no hit is cut off.
            using (var searcher = new SearcherEx { MaxMailsToReturn = 100 })
            {
                return searcher.Query(new SearchSubject { DbPath = project.DatabaseLocation }, null, group, false)
                    .Select(d => Path.GetFileName(d.FilePath)).OrderBy(n => n).ToList();
            }
        }

        /// <summary>
        /// Builds one flat group of EQ clauses. The asserts below show that a clause's operator
        /// joins it to the next clause: (alpha, AND_NOT), (giraffe, AND) finds only a.eml, the
        /// alpha mail without giraffe.
        /// </summary>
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
                // Polls every 200 ms for up to 60 seconds until all four files report Indexed; on
                // a timeout the loop just ends and the asserts below fail.
                while (DateTime.Now < until && !(project.AllFiles.Count == 4 && project.AllFiles.All(f => f.Status == IndexingStatus.Indexed)))
                    Thread.Sleep(200);
            }
            finally
            {
                IndexingManager.Instance.Stop();
                // Waits 1.5 seconds after Stop before the asserts run and the next test starts.
                Thread.Sleep(1500);
            }

            Assert.All(project.AllFiles, f => Assert.Equal(IndexingStatus.Indexed, f.Status));
            // The MBOX file counts its two messages as two items.
            Assert.Equal(2, project.AllFiles.Single(f => Path.GetFileName(f.Path) == "box.mbox").TotalItems);
            Assert.False(project.AllFiles.Any(f => f.HasErrors));

            Assert.Equal(new[] { "a.eml", "b.eml" }, Search(project, Group.SearchAllFieldsGroup("zebra", false)));
            Assert.Equal(new[] { "a.eml" }, Search(project, Group.SearchAllFieldsGroup("quokka", false)));
            Assert.Equal(new[] { "b.eml" }, Search(project, Group.SearchAllFieldsGroup("narwhal", false)));
            // A workbook of numbers, named in upper case, is indexed.
            Assert.Equal(new[] { "c.eml" }, Search(project, Group.SearchAllFieldsGroup("4712", false)));
            Assert.Equal(new[] { "box.mbox", "box.mbox" }, Search(project, Group.SearchAllFieldsGroup("walrus", false)));
            // "okapi" occurs in none of the project's mails, so the search returns nothing.
            Assert.Empty(Search(project, Group.SearchAllFieldsGroup("okapi", false)));
        }

        [Fact]
        public void AdvancedSearch_AndOrAndNot_ReturnTheRightMails()
        {
            var project = MakeProject();
            // One direct pass indexes the whole project here, without the background manager.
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
            var project = MakeProject();
            // The same folder is not added twice.
            Assert.Throws<ResourceAlreadyExistsInProjectException>(() => ProjectManager.Instance.AddDirectoryToProject(project.Uid, mail));
            IndexingPass();
            ProjectManager.Instance.SaveProjects();

            // Reloading replaces the projects in memory with the ones read from the file just
            // saved.
            ProjectManager.Instance.LoadProjects();
            var loaded = ProjectManager.Instance.Projects.Single();
            Assert.Equal("Project one", loaded.ProjectName);
            Assert.Equal(new[] { "a.eml", "b.eml", "box.mbox", "c.eml" }, loaded.AllFiles.Select(f => Path.GetFileName(f.Path)).OrderBy(n => n));
            Assert.All(loaded.AllFiles, f => Assert.Equal(IndexingStatus.Indexed, f.Status));

            // A file three levels deep: its folder has a lock again, and its status reaches the
            // project list once.
            var deep = loaded.AllFiles.Single(f => Path.GetFileName(f.Path) == "c.eml");
            var raised = 0;
            // The counter shows whether a change three folders down reaches the project list once
            // or once for each ancestor folder on the way up.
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
            // Removing b.eml and re-adding a.eml are queued first and then handled by a single
            // Execute call.
            Indexer.Instance.RemoveFromIndex(b);
            // A file after it in the same pass fails (its reader is refused): its rollback keeps the removal.
            var a = project.AllFiles.Single(f => Path.GetFileName(f.Path) == "a.eml");
            // Taking a.eml's pooled reader out means the indexer cannot open it with a pooled
            // reader.
            Unpool(a.Path);
            Indexer.Instance.AddToIndex(a, project);
            Indexer.Instance.Execute();

            Assert.Equal(IndexingStatus.IndexingError, a.Status);
            // a.eml is still found by its earlier entries, while b.eml's removal holds although
            // a.eml failed in the same run.
            Assert.Equal(new[] { "a.eml" }, Search(project, Group.SearchAllFieldsGroup("zebra", false)));
            Assert.Empty(Search(project, Group.SearchAllFieldsGroup("narwhal", false)));
        }

        /// <summary>
        /// Reads a field by name from the object's runtime type; a wrong name makes GetField return
        /// null, and the GetValue call then throws.
        /// </summary>
        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        /// <summary>
        /// Flattens the tree depth first, each node followed by all of its descendants, so nested
        /// folders and files turn up in one list.
        /// </summary>
        private static List<TreeListNode> Nodes(TreeListNodes nodes) => nodes.Cast<TreeListNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes))).ToList();

        [Fact]
        public void ProjectTree_ShowsTheProject_SelectsNodes_AndHandsChangesToTheIndexer()
        {
            var project = MakeProject();
            // Its attachment has only a PDF header and nothing else, which gives the project one
            // file with indexing errors for the end of this test.
            Eml("broken.eml", Message("broken", "Hello", "broken.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 broken")));
            IndexingPass();
            using (var form = new Form { Size = new System.Drawing.Size(800, 600) })
            using (var tree = new IndexingProjectsTreeDevX { Dock = DockStyle.Fill })
            {
                form.Controls.Add(tree);
                // The form is shown so the tree creates its handle and lays out its rows; the hit
                // test on the status cell needs that layout.
                form.Show();
                var list = Field<TreeList>(tree, "treeList");
                var all = Nodes(list.Nodes);
                Assert.Same(project, list.Nodes[0].Tag);
                var c = all.Single(n => n.Tag is FileResource f && f.Path.EndsWith("c.eml"));
                // c.eml sits under two directory nodes, "deeper" and then "sub".
                Assert.IsType<DirectoryResource>(c.ParentNode.Tag);
                Assert.IsType<DirectoryResource>(c.ParentNode.ParentNode.Tag);
                Assert.Contains(all, n => n.Tag is MailFolder);

                var selected = new List<object>();
                tree.NodeSelected += (s, e) => selected.Add(e.Subject);
                // Focusing the node must raise NodeSelected exactly once, as Single asserts.
                list.FocusedNode = c;
                Assert.Same(c.Tag, selected.Single());
                Assert.Same(c.Tag, tree.Resource);
                Assert.Same(project, tree.Project);

                object subfolders = null;
                tree.DisplaySearchSubFoldersChanged += (s, e) => subfolders = e.Subject;
                // Clicking the toolbar button turns subfolder display on and reports the resource
                // that is currently selected.
                Field<ToolStripButton>(tree, "subfoldersButton").PerformClick();
                Assert.True(tree.IncludeMailFolderSubfolders);
                Assert.Same(c.Tag, subfolders);

                // The watcher's findings reach the indexer through the tree: a changed file is
                // indexed again, a deleted one leaves the index.
                File.Delete(Path.Combine(mail, "a.eml"));
                // Closes the old reader of c.eml so the file can be written again; Eml then pools
                // a reader for the new content.
                Unpool(Path.Combine(mail, "sub", "deeper", "c.eml"));
                Eml(Path.Combine("sub", "deeper", "c.eml"), Message("alpha", "Hello okapi"));
                IndexingPass();
                IndexingPass();
                // a.eml has been deleted, so only b.eml still matches "zebra"; the rewritten c.eml
                // is found by its new word.
                Assert.Equal(new[] { "b.eml" }, Search(project, Group.SearchAllFieldsGroup("zebra", false)));
                Assert.Equal(new[] { "c.eml" }, Search(project, Group.SearchAllFieldsGroup("okapi", false)));

                // Restart indexing queues the selected file again.
                tree.RestartIndexing();
                Assert.Equal(IndexingStatus.Queued, ((FileResource)c.Tag).Status);

                tree.RefreshStatuses();
                // After the refresh, the deleted file no longer has a node.
                Assert.DoesNotContain(Nodes(list.Nodes), n => n.Tag is FileResource f && f.Path.EndsWith("a.eml"));
                tree.Sort();
                var names = list.Nodes[0].Nodes[0].Nodes.Cast<TreeListNode>().Select(n => (string)n.GetValue(0)).ToList();
                // After Sort, the names in column 0 of the first folder's children follow
                // current-culture, case-insensitive order.
                Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase), names);

                // Indexed again, a file keeps only the new run's errors.
                var brokenFile = project.AllFiles.Single(f => f.HasErrors);
                // The error count from the first run is kept so it can be compared after
                // reindexing.
                int errors = brokenFile.Errors.Count;
                Indexer.Instance.Reindex(brokenFile, DateTime.Now, 1);
                Indexer.Instance.Execute();
                // Equal counts show the old errors were replaced, not added to.
                Assert.Equal(errors, brokenFile.Errors.Count);

                // A file's error count is a link in its status cell that opens the error report.
                var broken = Nodes(list.Nodes).Single(n => n.Tag is FileResource f && f.HasErrors);
                // Both ancestors are expanded so the row is visible and RowsInfo holds an entry
                // for it.
                broken.ParentNode.ParentNode.Expanded = broken.ParentNode.Expanded = true;
                // Picks the single cell whose editor view info comes from the link helper and
                // contains a hyperlink, which is the status cell.
                var cell = list.ViewInfo.RowsInfo[broken].Cells.Select(i => (i.EditorViewInfo as MailIndexer.TreeListLinkHelper.MyRepositoryItemViewInfo)?.StringInfo).Single(i => i != null && i.HasHyperlink);
                // The bounds of the link block inside that cell, used to click inside the link
                // text.
                var at = cell.BlocksBounds[cell.Blocks.FindIndex(b => b.Type == DevExpress.Utils.Text.Internal.StringBlockType.Link)];
                // OnMouseDown is not public and is called through reflection with a left click 2
                // px into the link, halfway down its height.
                list.GetType().GetMethod("OnMouseDown", Any).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X + 2, at.Y + at.Height / 2, 0) });
                // Single also checks that exactly one error report has opened.
                var report = Application.OpenForms.OfType<ErrorReport>().Single();
                Assert.Same(broken.Tag, report.FileResource);
                report.Close();
            }
        }

        [Fact]
        public void ProjectTree_NewRenameAndDeleteProject_ThroughTheirDialogs()
        {
            using (var form = new Form())
            using (var tree = new IndexingProjectsTreeDevX())
            using (var answer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                form.Controls.Add(tree);
                form.Show();
                var name = "Project A";
                // Answers the dialog that the command opens: a name in the project dialog, Yes in a message box.
                answer.Tick += (s, e) =>
                {
                    // The most recently opened form other than the host is taken to be the dialog
                    // to answer.
                    var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form);
                    if (dialog is NewProjectDialog np)
                    {
                        np.ProjectName = name;
                        np.AcceptButton.PerformClick();
                    }
                    else
                    {
                        // Any other dialog is confirmed through a button whose text is "Yes"; when
                        // there is no such button, nothing is clicked.
                        dialog?.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Yes")?.PerformClick();
                    }
                };
                answer.Start();

                var project = tree.NewProject();
                Assert.Same(project, ProjectManager.Instance.Projects.Single());
                Assert.Same(project, tree.Selection);

                // The handler reads the captured variable on each tick, so this assignment decides
                // the name typed into the rename dialog.
                name = "Project B";
                tree.RenameProject();
                Assert.Equal("Project B", project.ProjectName);

                tree.DeleteProject();
                Assert.Empty(ProjectManager.Instance.Projects);
                // Deleting the project also removes its database folder.
                Assert.False(Directory.Exists(project.DatabaseLocation));
            }
        }

        [Fact]
        public void QueryForm_AddsAClause_FindsWithIt_AndASavedQueryLoadsAgain()
        {
            // The query form saves into the projects folder, so that folder has to exist before
            // Save is clicked.
            Directory.CreateDirectory(Projects.ProjectsDirectoryPath);
            using (var form = new Form())
            using (var query = new QueryForm { Dock = DockStyle.Fill })
            {
                form.Controls.Add(query);
                form.Show();
                var list = Field<TreeList>(query, "m_treeList");
                // The root node is focused and selected so the new clause is added to the root
                // group.
                list.FocusedNode = list.Nodes[0];
                list.Selection.Set(list.Nodes[0]);
                Field<BarItem>(query, "m_addTermMenuItem").PerformClick();
                var clause = (Clause)query.RootGroup.GroupsAndClauses.Single();
                // A new clause starts on the sender field.
                Assert.Equal(MessageIndexingFields.SENDER, clause.Field);
                clause.Value = "ann";

                Group found = null;
                query.QuerySearch += (s, e) => found = e.RootGroup;
                Field<BarItem>(query, "m_findButton").PerformClick();
                // Find raises QuerySearch with the form's own root group, not a copy.
                Assert.Same(query.RootGroup, found);

                Field<BarItem>(query, "m_saveNewMenuItem").PerformClick();
            }
            // The file is checked after the form has been disposed, so it was written by the Save
            // click.
            Assert.True(File.Exists(Path.Combine(Projects.ProjectsDirectoryPath, QueryForm.QUERIES_FILE_NAME)));

            using (var again = new QueryForm())
            {
                // A new form, never shown, already holds the saved clause, so saved queries are
                // loaded when the form is constructed.
                var clause = (Clause)again.RootGroup.GroupsAndClauses.Single();
                Assert.Equal(MessageIndexingFields.SENDER, clause.Field);
                Assert.Equal("ann", clause.Value);
            }
        }

        [Fact]
        public void DrivesDialog_AsksTheWmiStandInForRemovableAndNetworkDrives()
        {
            using (var dialog = new ImportFilesFromAttachedDrivesDialog())
            {
                var mounted = DriveInfo.GetDrives().Select(d => d.Name).ToList();
                foreach (var method in new[] { "GetRemovableDrives", "GetNetworkDrives" })
                {
                    // The private methods are called through reflection; Assert.All passes on an
                    // empty list, so a machine with no removable or network drives also passes.
                    var drives = (List<DriveInfoWrapper>)typeof(ImportFilesFromAttachedDrivesDialog).GetMethod(method, Any).Invoke(dialog, null);
                    Assert.All(drives, d => Assert.Contains(d.DriveInfo.Name, mounted));
                }
            }
        }
    }
}
