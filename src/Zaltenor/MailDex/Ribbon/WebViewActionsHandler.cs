/*
 * Turns messages posted from the embedded WebView2 page into actions on the shown mail. A
 * plain-string message raises ReloadWithRemoteImagesRequested. JSON messages are read into
 * ClickInfo and Value, and then either hide the menus or, when the clicked href matches one of two
 * patterns, show a context menu at the click point. The attachment menu keeps the attachment index
 * in its Tag and the save menu keeps a path in its Tag, so a menu must be shown through
 * HandleMessage before its items act. The form supplies the mail item, the WebView2 anchor control
 * and the container that owns the menus.
 */
using Microsoft.Web.WebView2.Core;
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.MailDex.Actions;
using Zaltenor.Toys;
using log4net;
using System;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows.Forms;



namespace Zaltenor.MailDex.Ribbon
{
    public class WebViewActionsHandler
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WebViewActionsHandler));

        /// <summary>
        /// Read again on every message and every menu click, so actions always use the form's
        /// current MailItem rather than a copy taken here.
        /// </summary>
        private IMailDisplayForm form;
        private ContextMenuStrip attachmentContextMenu;
        private ContextMenuStrip linkContextMenu;
        private ContextMenuStrip saveContextMenu;
        private ContextMenuStrip showSaveContextMenu;
        private ToolStripMenuItem menuItemContextOpen;
        private ToolStripMenuItem menuItemContextOpenWith;
        private ToolStripMenuItem menuItemContextSave;
        private ToolStripMenuItem menuItemContextSaveAs;
        private ToolStripSeparator menuItemContextSaveSeparator;
        private ToolStripMenuItem menuItemContextSaveAll;
        private ToolStripMenuItem menuItemContextCopy;
        public event EventHandler ReloadWithRemoteImagesRequested;
        

        /// <summary>
        /// Builds the attachment menu (open, open with, save, save as, save all) and the one-item
        /// save menu, and wires each item to its handler; every label comes from UiStrings or
        /// Localizer.
        /// </summary>
        public WebViewActionsHandler(IMailDisplayForm form)
        {
            this.form = form;

            // Passing form.Components adds the menu to the form's container, so the menu is
            // disposed together with the form's components.
            this.attachmentContextMenu = new System.Windows.Forms.ContextMenuStrip(form.Components);
            this.menuItemContextOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemContextOpenWith = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemContextSaveSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemContextSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemContextSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemContextSaveAll = new System.Windows.Forms.ToolStripMenuItem();

            this.attachmentContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemContextOpen,
            this.menuItemContextOpenWith,
            this.menuItemContextSaveSeparator,
            this.menuItemContextSave,
            this.menuItemContextSaveAs,
            this.menuItemContextSaveAll});
            this.attachmentContextMenu.Name = "attachmentContextMenu";
            this.attachmentContextMenu.Size = new System.Drawing.Size(138, 120);
            //
            // menuItemContextOpen
            //
            this.menuItemContextOpen.Name = "menuItemContextOpen";
            this.menuItemContextOpen.Size = new System.Drawing.Size(137, 22);
            this.menuItemContextOpen.Text = UiStrings.by();
            this.menuItemContextOpen.Click += new System.EventHandler(this.MenuItemContextOpenClick);

            //
            // menuItemContextOpenWith
            //
            this.menuItemContextOpenWith.Name = "menuItemContextOpenWith";
            this.menuItemContextOpenWith.Size = new System.Drawing.Size(137, 22);
            this.menuItemContextOpenWith.Text = UiStrings.em();
            this.menuItemContextOpenWith.Click += new System.EventHandler(this.MenuItemContextOpenWithClick);
            //
            // menuItemContextSaveSeparator
            //
            this.menuItemContextSaveSeparator.Name = "menuItemContextSaveSeparator";
            this.menuItemContextSaveSeparator.Size = new System.Drawing.Size(134, 6);

            //
            // menuItemContextSave
            //
            this.menuItemContextSave.Name = "menuItemContextSave";
            this.menuItemContextSave.Size = new System.Drawing.Size(137, 22);
            this.menuItemContextSave.Text = UiStrings.eN();
            this.menuItemContextSave.Click += new System.EventHandler(this.menuItemContextSaveClick);

            //
            // menuItemContextSaveAs
            //
            this.menuItemContextSaveAs.Name = "menuItemContextSaveAs";
            this.menuItemContextSaveAs.Size = new System.Drawing.Size(137, 22);
            this.menuItemContextSaveAs.Text = UiStrings.en();
            this.menuItemContextSaveAs.Click += new System.EventHandler(this.menuItemContextSaveAsClick);

            //
            // menuItemContextSaveAll
            //
            this.menuItemContextSaveAll.Name = "menuItemContextSaveAll";
            this.menuItemContextSaveAll.Size = new System.Drawing.Size(137, 22);
            this.menuItemContextSaveAll.Text = UiStrings.eO();
            this.menuItemContextSaveAll.Click += new System.EventHandler(this.menuItemContextSaveAllClick);

            this.saveContextMenu = new System.Windows.Forms.ContextMenuStrip(form.Components);
            this.menuItemContextCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.saveContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemContextCopy});
            this.saveContextMenu.Name = "saveContextMenu";
            this.saveContextMenu.Size = new System.Drawing.Size(153, 48);
            //
            // menuItemContextCopy
            //
            this.menuItemContextCopy.Name = "menuItemContextCopy";
            this.menuItemContextCopy.Size = new System.Drawing.Size(152, 22);
            this.menuItemContextCopy.Text = Zaltenor.MailDex.Localizer.ContextMenu_Copy;
            this.menuItemContextCopy.Click += new System.EventHandler(this.HandleSaveContextCopyClick);
        }

        /// <summary>
        /// Meant to be subscribed to the WebView2 WebMessageReceived event; it runs on that event's
        /// thread, where the Windows Forms menus can be shown directly.
        /// </summary>
        public void HandleMessage(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            try
            {
                // TryGetWebMessageAsString throws ArgumentException when the page posted JSON
                // instead of a string; the empty catch below lets such messages fall through to
                // the JSON handling.
                string message = e.TryGetWebMessageAsString();
                if (message == UiStrings.Gi())
                {
                    if (ReloadWithRemoteImagesRequested != null)
                    {
                        ReloadWithRemoteImagesRequested(this, e);
                    }
                    // Returning here keeps the reload message from also being parsed as a
                    // ClickInfo.
                    return;
                }
            }
            catch (ArgumentException)
            {
            }

            IMailItem mailItem = this.form.MailItem;
            // Deserialized with default options, so the JSON property names must match Key, Value,
            // X, Y and Href exactly, including case.
            ClickInfo clickInfo = JsonSerializer.Deserialize<ClickInfo>(e.WebMessageAsJson);

            // This key only closes both menus, so a click elsewhere in the page dismisses any open
            // menu.
            if (clickInfo.Key == UiStrings.GJ())
            {
                this.attachmentContextMenu.Hide();
                this.saveContextMenu.Hide();
                return;
            }
            // Both patterns run against the href, but the attachment pattern is checked first, so
            // an href matching both opens the attachment menu.
            if (clickInfo.Value.Href != null)
            {
                Regex attachmentPattern = new System.Text.RegularExpressions.Regex(UiStrings.Gj());
                Match attachmentMatch = attachmentPattern.Match(clickInfo.Value.Href);
                Regex savePattern = new System.Text.RegularExpressions.Regex(UiStrings.GK());
                Match saveMatch = savePattern.Match(clickInfo.Value.Href);

                if (attachmentMatch.Success)
                {
                    // The named group holds the digits of the attachment index, for example 2 in
                    // an href that points at the third attachment.
                    int attachmentIndex = int.Parse(attachmentMatch.Groups[UiStrings.Gk()].Value);
                    // With AttachmentCount 3, an index of 2 shows the menu while 3 shows nothing;
                    // the else-if below also keeps the save menu from opening in that case.
                    if (attachmentIndex >= 0 && attachmentIndex < mailItem.AttachmentCount)
                    {
                        // Open With is disabled whenever ShellExecute.IsExecFileName reports true
                        // for this attachment's file name.
                        this.menuItemContextOpenWith.Enabled = !ShellExecute.IsExecFileName(mailItem.GetAttachmentFileName(attachmentIndex));
                        // The Tag carries the index to the click handlers below, which cast it
                        // back to int.
                        this.attachmentContextMenu.Tag = attachmentIndex;
                        // X and Y from the page are used as-is as a point relative to the WebView2
                        // control.
                        this.attachmentContextMenu.Show(this.form.WebView2, new System.Drawing.Point(clickInfo.Value.X, clickInfo.Value.Y));
                        return;
                    }
                }
                else if (saveMatch.Success)
                {
                    // The captured path is kept so that the Copy item can put it on the clipboard
                    // later.
                    string path = saveMatch.Groups[UiStrings.Bm()].Value;
                    this.saveContextMenu.Tag = path;
                    this.saveContextMenu.Show(this.form.WebView2, new System.Drawing.Point(clickInfo.Value.X, clickInfo.Value.Y));
                }
            }
        }

        private void HandleSaveContextCopyClick(object sender, System.EventArgs e)
        {
            // Copies the path stored when the save menu was last shown.
            Clipboard.SetText((string)this.saveContextMenu.Tag);
        }

        private void MenuItemContextOpenClick(object sender, System.EventArgs e)
        {
            // Open, Open With, Save and Save As differ only in the OpenAttachmentType they pass
            // with the stored index.
            DoMenuItemContextOpenAction(OpenAttachmentType.Open, (int)this.attachmentContextMenu.Tag);
        }

        private void MenuItemContextOpenWithClick(object sender, System.EventArgs e)
        {
            DoMenuItemContextOpenAction(OpenAttachmentType.OpenWith, (int)this.attachmentContextMenu.Tag);
        }

        private void menuItemContextSaveClick(object sender, System.EventArgs e)
        {
            DoMenuItemContextOpenAction(OpenAttachmentType.Save, (int)this.attachmentContextMenu.Tag);
        }

        private void menuItemContextSaveAsClick(object sender, System.EventArgs e)
        {
            DoMenuItemContextOpenAction(OpenAttachmentType.SaveAs, (int)this.attachmentContextMenu.Tag);
        }

        private void menuItemContextSaveAllClick(object sender, System.EventArgs e)
        {
            // Save All uses the overload without an index, so it does not depend on the Tag.
            DoMenuItemContextOpenAction(OpenAttachmentType.SaveAll);
        }

        /// <summary>
        /// Checks the index again against the mail item current at click time; out-of-range indexes
        /// do nothing.
        /// </summary>
        private void DoMenuItemContextOpenAction(OpenAttachmentType openAttachmentType, int attachmentIndex)
        {
            if (attachmentIndex >= 0 && attachmentIndex < this.form.MailItem.AttachmentCount)
            {
                new ActionProcessAttachment(this.form.MailItem, attachmentIndex, openAttachmentType).Run();
                return;
            }
        }

        /// <summary>
        /// Hands the whole mail item to ActionProcessAttachment, so the action covers all
        /// attachments rather than one.
        /// </summary>
        private void DoMenuItemContextOpenAction(OpenAttachmentType openAttachmentType)
        {
            new ActionProcessAttachment(this.form.MailItem, openAttachmentType).Run();
        }
    }

    /// <summary>
    /// Shape of the JSON the page posts for a click; the public parameterless constructor lets
    /// JsonSerializer create instances.
    /// </summary>
    public class ClickInfo
    {
        public string Key { get; set; }

        /// <summary>
        /// Null when the JSON has no Value property; only the dismiss key skips reading it.
        /// </summary>
        public Value Value { get; set; }
        
        public ClickInfo()
        {
        }
    }

    /// <summary>
    /// Click details from the page: the click position and the link target, if any.
    /// </summary>
    public class Value
    {
        /// <summary>
        /// X and Y are taken as pixel offsets inside the WebView2 control, where the menus open.
        /// </summary>
        public int X { get; set; }

        public int Y { get; set; }

        /// <summary>
        /// Null when the click was not on a link; HandleMessage then shows no menu.
        /// </summary>
        public string Href { get; set; }

        public Value()
        {
        }
    }

}
