using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using MailDex.Lib.Util;
using MailIndexer.Indexing;
using MailIndexer.ProjectManagement;
using MailIndexer.UI;
using MailViewer.Tests.Reading;
using Xunit;
using static MailViewer.Tests.MainWindow.ProjectExportPrintTests;

namespace MailViewer.Tests.MainWindow
{
    /// <summary>
    /// The import wizards and the advanced search as the main window offers them: the
    /// wizards from the projects tree's import menu, the query form beside the tree once the
    /// ribbon's advanced search is checked. The window is started as ProjectExportPrintTests does.
    /// </summary>
    [Collection("Start")]
    public class SearchImportTests : IDisposable
    {
        private readonly ProjectExportPrintTests host = new ProjectExportPrintTests();

        public void Dispose()
        {
            host.Dispose();
        }

        [Fact]
        public void ImportWizards_FromTheProjectsTree_AddTheFilesFoundToAProject()
        {
            Form main = host.Window();
            // The configured location %APPDATA%/Thunderbird/Profiles, with the user's data folder in the test's.
            string config = Path.Combine(host.dir, "config");
            string box = Path.Combine(config, "Thunderbird", "Profiles", "p.default", "Archive.mbox");
            Directory.CreateDirectory(Path.GetDirectoryName(box));
            File.WriteAllText(box, "From ann@example.com Tue Jan  2 10:00:00 2024\nFrom: ann@example.com\nSubject: kept\n\nbody\n");
            MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(ReaderSetup.Open("MboxReader", box)));
            ToolStripDropDownButton import = Field<ToolStripDropDownButton>(Field<IndexingProjectsTreeDevX>(main, "projectsTree"), "importButton");
            List<string> seen = new List<string>();
            // Each wizard: the listed locations, Next, the files found, then into a new project or the existing one.
            Func<Form, bool> answer = f =>
            {
                bool computer = f is ImportFilesFromMyComputerWizard;
                ListView locations = Field<ListView>(f, computer ? "SearchLocationsTreeView" : "listFilesAttachedDrives");
                seen.Add(f.Text + ": " + string.Join("|", locations.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text)));
                Field<Button>(f, computer ? "simpleButton2" : "simpleButton3").PerformClick();
                ImportFilesControl control = Field<ImportFilesControl>(f, "importFilesControl1");
                seen.Add(string.Join("|", Field<ListView>(control, "fileListView").Items.Cast<ListViewItem>().Select(i => i.Text)));
                Field<TextBox>(control, "newProjectTextBox").Text = "Imported";
                Field<RadioButton>(control, "existingProjectRadioButton").Checked = !computer;
                Field<Button>(control, "importSimpleButton").PerformClick();
                return true;
            };
            string data = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            // Mono's System.Web (HttpUtility, used by the viewer) swaps in its configuration system, which in the
            // test runner's domain no longer sees the domain's file; the program's own domain is not affected.
            MethodInfo change = typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object web = change.Invoke(null, new[] { Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true) });
            try
            {
                using (new Answerer(answer))
                    foreach (ToolStripItem item in import.DropDownItems.Cast<ToolStripItem>().Take(3).ToList())
                        item.PerformClick();
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", data);
                change.Invoke(null, new[] { web });
            }
            Assert.Equal(6, seen.Count);
            Assert.Contains(Path.Combine(config, "Thunderbird", "Profiles"), seen[0]);
            Assert.Equal(box, seen[1]);
            // The drives are those the WMI stand-in finds mounted here; what they hold joins the project.
            Project project = Assert.Single(ProjectManager.Instance.Projects);
            Assert.Equal("Imported", project.ProjectName);
            Assert.Contains(box, project.AllFiles.Select(r => r.Path));
            Assert.Equal(seen[3].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Concat(seen[5].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)).Concat(new[] { box }).Distinct().OrderBy(p => p), project.AllFiles.Select(r => r.Path).OrderBy(p => p));
        }

        [Fact]
        public void AdvancedSearch_ClausesAndGroups_FindSaveDeleteAndLoad_ListInTheWindow()
        {
            Form main = host.Window();
            string folder = Path.Combine(host.dir, "mail");
            WriteMails(folder, 3);
            Project project = ProjectManager.Instance.CreateIndexingProject("Project one");
            ProjectManager.Instance.AddDirectoryToProject(project.Uid, folder);
            Field<IndexingProjectsTreeDevX>(main, "projectsTree").Project = project;
            Zaltenor.MV.Ribbon.Mail mail = (Zaltenor.MV.Ribbon.Mail)Call(main, "GetMailRibbon");
            QueryForm query = Field<QueryForm>(main, "queryForm");
            TreeList tree = Field<TreeList>(query, "m_treeList");
            Field<BarCheckItem>(main, "advancedSearchCheck").PerformClick();
            var projectsAndSearch = Field<Zaltenor.MV.Ribbon.Controls.ProjectsAndSearchControl>(main, "projectsAndSearch");
            Assert.True(projectsAndSearch.AdvacedSearchActive);
            // The projects' header stays above the tree beside the search.
            Assert.Same(Field<DevExpress.XtraEditors.SplitContainerControl>(projectsAndSearch, "splitContainer").Panel1, Field<Panel>(projectsAndSearch, "projectsHeaderPanel").Parent);

            // Body IS zebra OR ( Body IS mail AND NOT Body IS zebra ): every mail. Values are typed into the cells.
            tree.Selection.Set(tree.Nodes[0]);
            Field<BarItem>(query, "m_addTermMenuItem").PerformClick();
            Field<BarItem>(query, "m_addGroupMenuItem").PerformClick();
            tree.Selection.Set(tree.Nodes[0].Nodes[1]);
            Field<BarItem>(query, "m_addTermMenuItem").PerformClick();
            Field<BarItem>(query, "m_addTermMenuItem").PerformClick();
            NameLabel body = Field<List<NameLabel>>(query, "m_fields")[1];
            var logic = Field<DevExpress.XtraEditors.Repository.RepositoryItemComboBox>(query, "m_repositoryComboLogical").Items;
            foreach (var (node, value, op) in new[] { (tree.Nodes[0].Nodes[0], "zebra", 1), (tree.Nodes[0].Nodes[1].Nodes[0], "mail", 2), (tree.Nodes[0].Nodes[1].Nodes[1], "zebra", 0) })
            {
                node.SetValue(0, body);
                node.SetValue(2, value);
                node.SetValue(3, logic[op]);
            }
            for (int i = 0; i < 120 && !(project.AllFiles.Count == 3 && project.AllFiles.All(f => f.Status == IndexingStatus.Indexed)); i++)
                Pump(250);
            Func<int, List<string>> find = count =>
            {
                Field<BarItem>(query, "m_findButton").PerformClick();
                for (int i = 0; i < 40 && mail.Headers.Count != count; i++)
                    Pump(250);
                return mail.Headers.Cast<Zaltenor.Mail.MailHeader>().Select(h => h.Subject).OrderBy(s => s).ToList();
            };
            Assert.Equal(new[] { "mail 0", "mail 1", "mail 2" }, find(3));

            // Saved, then without the group saved over it and as a new one; the newer is deleted.
            Field<BarItem>(query, "m_saveNewMenuItem").PerformClick();
            tree.Selection.Set(tree.Nodes[0].Nodes[1]);
            Field<BarItem>(query, "m_removeAction").PerformClick();
            Field<BarItem>(query, "m_saveMenuItem").PerformClick();
            Field<BarItem>(query, "m_saveNewMenuItem").PerformClick();
            Field<BarItem>(query, "m_deleteQueryMenuItem").PerformClick();
            Assert.Single(((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)Field<BarEditItem>(query, "m_loadQueryComboBox").Edit).Items);

            // The stored query loads into the form again, as the window's next start reads it.
            using (QueryForm again = new QueryForm())
                Assert.Equal(query.RootGroup.ToString(true), again.RootGroup.ToString(true));
            Assert.Equal(new[] { "mail 0" }, find(1));
        }
    }
}
