/*
 * xUnit tests that build real Zaltenor.Forms controls and drive them directly, checking both their
 * visible state and the events they raise. Every test instance creates its own MailFiles folder
 * and disposes it afterwards. The tests cover four areas: the progress window's cancel flow, lazy
 * child loading in the tree control, the folder tree's listing of mail archives, and the
 * properties tree built from a message. The message is assembled in memory by filling in property
 * dictionaries and lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.LTP.Structs;
using MailDex.Lib.PST.Messaging;
using Xunit;
using Zaltenor.Forms;
using Zaltenor.Forms.Controls;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using Zaltenor.Toys;
using Message = MailDex.Lib.Messaging.Message;

namespace MailViewer.Tests.Core
{
    /// <summary>The Zaltenor.Forms screens, made in-process (under Xvfb) and driven through their controls.</summary>
    public class FormsTests : IDisposable
    {
        private readonly MailFiles files = new MailFiles();

        public void Dispose()
        {
            files.Dispose();
        }

        /// <summary>
        /// A minimal folder node that is always browsable. Path stays null for the tree-only test,
        /// which never touches the file system.
        /// </summary>
        private class Item : IFolderTreeNodeItem
        {
            public Item(string name, string path = null) { Name = name; Path = path; }
            public bool IsFolder => true;
            public bool IsBrowsable => true;
            public string Name { get; }
            public string Path { get; }
            public void Refresh() { }
        }

        [Fact]
        public void ProgressForm_ReportsAndCancels()
        {
            // Pressing Cancel asks for confirmation through NotifyBox. This handler answers Yes so
            // the test never waits on a dialog. NotifyMessage is a static event, so the handler is
            // removed in finally to keep it from reaching other tests.
            EventHandler<NotifyMessageEventArgs> answerYes = (s, e) => e.Result = DialogResult.Yes;
            NotifyBox.NotifyMessage += answerYes;
            try
            {
                int cancels = 0;
                using (var form = new ProgressForm("Export"))
                {
                    form.CancelEnabled = true;
                    form.Cancel += (s, e) => { cancels++; e.Cancel = true; e.CancelingTitle = "Stopping"; e.CancelingText = "wait"; };
                    form.Show();

                    var report = new ProgressStatusEventArgs(new ProgressStatus { Total = 4, Step = 1, Text = "first" });
                    form.Progress(report);
                    Assert.False(report.Canceled);
                    Assert.Equal("first", form.Description);
                    Assert.Same(report.Status, form.LastStatus);
                    // The bar shows Step divided by Total as a percentage: 1 of 4 gives 25.
                    Assert.Equal(25f, Convert.ToSingle(form.Controls.OfType<ProgressBarControl>().Single().EditValue));

                    // Cancel asks, the handler keeps the window open with its texts, the next report stops the worker.
                    form.Controls.OfType<SimpleButton>().Single().PerformClick();
                    Assert.True(form.Canceled);
                    Assert.True(form.Visible);
                    Assert.Equal("Stopping", form.Caption);
                    // Once the form has been canceled, this overload of Progress returns true.
                    Assert.True(form.Progress(4, 2, "second"));
                    var next = new ProgressStatusEventArgs(new ProgressStatus { Total = 4, Step = 3, FailedItemCount = 1, Text = "third" });
                    form.Progress(next);
                    Assert.True(next.Canceled);
                    // A nonzero FailedItemCount is appended to the status text as "; Failed items
                    // count: N".
                    Assert.Equal("third; Failed items count: 1", form.Description);
                    form.Close();
                }
                // Closing after the cancel does not raise Cancel a second time.
                Assert.Equal(1, cancels);

                // The worker closing the form when it is done is no cancel.
                using (var form = new ProgressForm("Export"))
                {
                    // Closing the form without pressing Cancel must leave the counter at the 1 it
                    // reached above.
                    form.Cancel += (s, e) => cancels++;
                    form.Show();
                    form.Close();
                    Assert.False(form.Canceled);
                }
                Assert.Equal(1, cancels);
            }
            finally
            {
                NotifyBox.NotifyMessage -= answerYes;
            }
        }

        [Fact]
        public void TreeControl_LoadsChildrenOnExpand()
        {
            using (var tree = new TreeControl())
            {
                var loaded = new List<string>();
                tree.PrepareNodeTree += (s, e) =>
                {
                    loaded.Add(e.Item.Name);
                    // Only names shorter than five characters get children. "r" (1 character) and
                    // "r.1" (3 characters) get children, but "r.1.1" (5 characters) does not,
                    // which ends the recursion.
                    if (e.Item.Name.Length < 5)
                        foreach (var n in new[] { ".1", ".2" })
                            tree.AppendTreeNode(e.Node, new Item(e.Item.Name + n));
                };

                var root = tree.AppendTreeNode(null, new Item("r"));

                // A root loads at once; its children wait behind a placeholder.
                Assert.Equal(new[] { "r" }, loaded);
                // The first child is "r.1". It is not loaded yet, so its only node is the
                // placeholder.
                var child = root.Nodes[0];
                Assert.Equal(2, root.Nodes.Count);
                Assert.Equal(TreeControl.DummyIdentifier, child.Nodes.Cast<TreeListNode>().Single().Tag);

                child.Expanded = true;
                Assert.Equal(new[] { "r", "r.1" }, loaded);
                Assert.Equal(new[] { "r.1.1", "r.1.2" }, child.Nodes.Cast<TreeListNode>().Select(n => TreeControl.GetNodeItem(n).Name));

                // Opened once, the node is not loaded again.
                child.Expanded = false;
                child.Expanded = true;
                // Collapsing and expanding again does not call PrepareNodeTree a second time, so
                // the list still holds only "r" and "r.1".
                Assert.Equal(2, loaded.Count);
            }
        }

        [Fact]
        public void ExplorerTree_ListsMailFilesOfAFolderAndFoldersInside()
        {
            var mbox = files.WriteMbox("box.mbox");
            // Old.MBOX checks that the extension is matched whatever its case, and notes.txt must
            // not be listed.
            files.Write("Old.MBOX", "From a@b Mon Jan  1 10:00:00 2024\nSubject: x\n\nx\n");
            files.Write("notes.txt", "not mail");
            // Puts an opened mbox reader into the shared pool, as the manager does after opening
            // one, before the archive node is expanded below.
            files.Pooled("MboxReader", mbox);

            using (var folders = new FolderTreeControl(true))
            {
                var root = folders.Tree.AppendTreeNode(null, new Item("mail", files.Dir));

                var archives = root.Nodes.Cast<TreeListNode>().Select(n => TreeControl.GetNodeItem(n)).ToList();
                // Only the two mbox files appear, in this order, and each one as a PstFileItem.
                Assert.Equal(new[] { "box.mbox", "Old.MBOX" }, archives.Select(i => System.IO.Path.GetFileName(((IFolderTreeNodeItem)i).Path)));
                Assert.All(archives, i => Assert.IsType<PstFileItem>(i));

                // Opening the archive reads its folder tree (an mbox holds no folders of its own).
                var boxNode = root.Nodes[0];
                Assert.Equal(TreeControl.DummyIdentifier, boxNode.Nodes[0].Tag);
                boxNode.Expanded = true;
                Assert.Equal(0, boxNode.Nodes.Count);
                Assert.Equal(mbox, folders.GetNodePath(boxNode));

                // Choosing a folder leaves the tree unlocked for later updates.
                folders.SelectedPath = files.Dir;
                Assert.False(folders.Tree.IsUpdateLocked);
            }
        }

        /// <summary>
        /// Replaces the whole Properties dictionary with the given pairs and returns the target, so
        /// objects can be built inline. A repeated id makes ToDictionary throw.
        /// </summary>
        private static T Props<T>(T target, params (PropertyID id, object value)[] values) where T : MessagingObject
        {
            target.Properties = values.ToDictionary(v => v.id, v => v.value);
            return target;
        }

        [Fact]
        public void PropertiesTree_ShowsEachRecipientWithItsOwnRows()
        {
            var msg = Props(new Message(), (PropertyID.PidTagSubject, "Hello"), (PropertyID.PidTagMessageClass, "IPM.Note"));
            var recipients = new List<Recipient>
            {
                Props(new Recipient { RecipientType = RecipientType.To }, ((PropertyID)0x3001, "Bob")),
                Props(new Recipient { RecipientType = RecipientType.Cc }, ((PropertyID)0x3001, "Carol")),
                Props(new Recipient { RecipientType = RecipientType.Bcc }, ((PropertyID)0x3001, "Dan")),
            };
            typeof(Message).GetProperty("Recipients").SetValue(msg, recipients);
            typeof(Message).GetProperty("Attachments").SetValue(msg, new List<Attachment> { Props(new Attachment(), ((PropertyID)0x3707, new byte[] { 0x0A, 0xFF })) });
            var item = new MessageMailItem(new MailHeader { Tag = msg });

            var rows = item.Properties;
            var parents = rows.Where(r => r.Name == "Recipient").ToList();
            // Every recipient gets its own parent row Id, so each display name hangs under exactly
            // one parent.
            Assert.Equal(3, parents.Select(p => p.Id).Distinct().Count());
            Assert.Equal(new[] { "Bob", "Carol", "Dan" }, parents.Select(p => rows.Single(r => r.ParentId == p.Id).Value));
            // A byte array value is shown as uppercase hex, so the bytes 0x0A and 0xFF appear as
            // "0AFF".
            Assert.Equal("0AFF", rows.Single(r => r.ParentId == rows.Single(p => p.Name == "Attachment").Id).Value);

            using (var control = new PropertiesTreeControl())
            {
                control.Deploy(item);
                // Reads the private field named treeControl1 through reflection, so renaming that
                // field breaks this test.
                var tree = (TreeControl)typeof(PropertiesTreeControl).GetField("treeControl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
                var top = tree.TreeList.Nodes.Cast<TreeListNode>().ToList();
                Assert.Equal(6, top.Count);
                // Each recipient node has a single child row, and that child is labelled with the
                // property id and its name.
                var shown = top.Where(n => TreeControl.GetNodeItem(n).Name.EndsWith(" Recipient"))
                    .Select(n => TreeControl.GetNodeItem(n.Nodes.Cast<TreeListNode>().Single()).Name).ToList();
                Assert.Equal(Enumerable.Repeat("[0x3001] PidTagDisplayName", 3), shown);
            }
        }
    }
}
