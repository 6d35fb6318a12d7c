using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HarmonyLib;
using MailDex.Lib.License;
using MailDex.Lib.Readers;
using MailViewer.Tests.Core;
using MailViewer.Tests.Pst;
using MailViewer.Tests.Reading;
using MsgKit;
using Xunit;
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using static MailViewer.Tests.Start.StartHarness;
using static MailViewer.Tests.MainWindow.ProjectExportPrintTests;
using AppContext = Zaltenor.MV.AppContext;

namespace MailViewer.Tests.MainWindow
{
    /// <summary>
    /// Opening folders and mail files from the started window's explorer tree, and find in
    /// message. The OpenFolder job opens its readers through ReaderFactory, not the pool; while a
    /// test runs, ReaderFactory's reader construction is patched (in this process only) to build
    /// each reader behind the licence check as ReaderSetup and PstReaderTests do.
    /// </summary>
    [Collection("Start")]
    public class OpenFindTests : IDisposable
    {
        private readonly ProjectExportPrintTests start = new ProjectExportPrintTests();
        private readonly MailFiles files = new MailFiles();
        private readonly Harmony harmony = new Harmony("MailViewer.Tests.OpenFind");

        public OpenFindTests()
        {
            // What the PST reader reads after the check (the trial flag of the library's licence info).
            LicenseManager.LicenseInfo = new LicenseInfo("ANY-KEY");
            harmony.Patch(typeof(ReaderFactory).GetMethod("GetReader", new[] { typeof(Stream), typeof(MailContainerType), typeof(string) }),
                new HarmonyMethod(typeof(OpenFindTests).GetMethod(nameof(BehindCheck), All)));
        }

        public void Dispose()
        {
            harmony.UnpatchAll(harmony.Id);
            LicenseManager.LicenseInfo = null;
            start.Dispose();
            files.Dispose();
        }

        private static bool BehindCheck(Stream stream, MailContainerType mailContainerType, string filePath, ref IReader __result)
        {
            ushort version = mailContainerType == MailContainerType.PST ? (ushort)typeof(ReaderFactory).GetMethod("ReadPstVersion", All).Invoke(null, new object[] { stream }) : (ushort)0;
            stream.Dispose();
            __result = mailContainerType == MailContainerType.PST ? PstReaderTests.OpenPst(filePath, version != 14 && version != 15, version >= 36)
                : ReaderSetup.Open(mailContainerType == MailContainerType.MSG ? "MsgReader" : mailContainerType == MailContainerType.MBOX ? "MboxReader" : "EmlReader", filePath);
            return false;
        }

        /// <summary>Selects the path in the explorer tree and waits for the OpenFolder job; the listed subjects.</summary>
        private static List<string> Select(Zaltenor.MV.Ribbon.Mail mail, string path)
        {
            Call(mail, "OnExplorerPathSelected", null, new PathSelectArgs(path));
            return Wait(mail);
        }

        private static List<string> Wait(Zaltenor.MV.Ribbon.Mail mail)
        {
            System.ComponentModel.BackgroundWorker worker = Field<System.ComponentModel.BackgroundWorker>(AppContext.Viewer, "indexWorker");
            for (int i = 0; i < 200 && worker.IsBusy; i++)
                Pump(50);
            Pump(200);
            return ((IEnumerable<MailHeader>)mail.Headers).Select(h => h.Subject).OrderBy(s => s).ToList();
        }

        /// <summary>Drops the data on the window and waits for the job it starts; the listed subjects.</summary>
        private static List<string> Drop(Form main, Zaltenor.MV.Ribbon.Mail mail, DataObject data)
        {
            main.GetType().GetMethod("OnDragDrop", All, null, new[] { typeof(object), typeof(DragEventArgs) }, null).Invoke(main, new object[] { null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
            return Wait(mail);
        }

        [Fact]
        public void ExplorerTree_ListsAFolderAnMboxAPstAndAnMsg()
        {
            Form main = start.Window();
            Zaltenor.MV.Ribbon.Mail mail = (Zaltenor.MV.Ribbon.Mail)Call(main, "GetMailRibbon");
            Field<ExplorerTreeControl>(mail, "explorerTree").RecursiveBarItem.Checked = true;
            string folder = Directory.CreateDirectory(Path.Combine(files.Dir, "folder")).FullName;
            string msg = Path.Combine(folder, "note.msg");
            using (Email email = new Email(new Sender("alice@example.com", "Alice"), "Msg subject"))
            {
                email.Recipients.AddTo("bob@example.com", "Bob");
                email.BodyText = "msg text";
                email.Save(msg);
            }
            files.Write(Path.Combine("folder", "one.eml"), "From: Dave <dave@example.com>\nSubject: Eml subject\nDate: Tue, 02 Jan 2024 09:00:00 +0000\n\nText\n");
            string pst = Path.Combine(files.Dir, "archive.pst");
            File.WriteAllBytes(pst, PstReaderTests.BuildPst(true));

            Assert.Equal(new[] { "Eml subject", "Msg subject" }, Select(mail, folder));
            Assert.Equal(new[] { "Quarterly report" }, Select(mail, files.WriteMbox("box.mbox")));
            Assert.Equal(new[] { "Lunch", "Quarterly report", "Sent note" }, Select(mail, pst));
            // A file is not a node of the explorer tree: one mail file is opened by dropping it on the window.
            Assert.Equal(new[] { "Msg subject" }, Drop(main, mail, new DataObject(DataFormats.FileDrop, new[] { msg })));
        }

        [Fact]
        public void FindInMessage_SelectsTheTextInTheShownMail()
        {
            Form main = start.Window();
            Zaltenor.MV.Ribbon.Mail mail = (Zaltenor.MV.Ribbon.Mail)Call(main, "GetMailRibbon");
            string eml = files.Write("find.eml", "From: Dave <dave@example.com>\nSubject: Find me\nDate: Tue, 02 Jan 2024 09:00:00 +0000\nContent-Type: text/html\n\n<p>alpha beta gamma</p>\n");
            files.Pooled("EmlReader", eml);
            List<MailHeader> headers = new List<MailHeader>();
            MailManagerReplacementHelper.CollectHeaders(new[] { eml }, headers);
            mail.ShowMailItem(new MessageMailItem(headers.Single()));

            // Xvfb has no window manager to make the window active; Mono sends keys to the window with the X input focus.
            Type x11 = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            object hwnd = typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd").GetMethod("ObjectFromHandle", All).Invoke(null, new object[] { main.Handle });
            MethodInfo focus = x11.GetMethod("XSetInputFocus", All);
            focus.Invoke(null, new[] { x11.GetField("DisplayHandle", All).GetValue(null), hwnd.GetType().GetProperty("WholeWindow", All).GetValue(hwnd), Enum.ToObject(focus.GetParameters()[2].ParameterType, 2), IntPtr.Zero });
            Call(main, "ShowSearchDialogClick", null, null);
            Pump(500);
            Microsoft.Web.WebView2.WinForms.WebView2 web = Field<Zaltenor.MV.Ribbon.ucMailViewer>(mail, "mailViewer").WebView2;
            TextBox find = Field<TextBox>(web, "find");
            TextBox view = Field<TextBox>(web, "view");
            Assert.True(find.Visible);
            find.Text = "BETA";
            Assert.Equal("beta", view.SelectedText);
            Assert.Equal(view.Text.IndexOf("beta"), view.SelectionStart);
        }
    }
}
