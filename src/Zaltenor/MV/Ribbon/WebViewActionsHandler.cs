/*
 * Builds two context menus and shows them in response to JSON messages posted from the page hosted
 * in WebView2: an attachment menu (open, open with, save, save as, save all) and a link menu
 * (copy). HandleMessage parses each message into ClickInfo. A "closed" key hides both menus;
 * otherwise the href chooses which menu opens at the reported point. The chosen attachment index
 * or mailto address is kept in that menu's Tag, and the click handlers read it back later, so a
 * menu's items depend on HandleMessage having shown that menu first. Attachment commands run
 * through ActionProcessAttachment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zaltenor.MV.Ribbon
{
    // This code handles messages from JavaScript and displays the drop-down menus.

    public class WebViewActionsHandler
    {
        /// <summary>
        /// Supplies the current mail item, the components container that owns both menus, and the
        /// WebView2 control the menus are positioned against.
        /// </summary>
        IMailDisplayForm _form;

        /// <summary>
        /// Tag holds the boxed int attachment index stored by HandleMessage, which the attachment
        /// click handlers cast back to int.
        /// </summary>
        ContextMenuStrip _attachmentMenu;
        /// <summary>
        /// Tag holds the text after "mailto:", which Copy_Click puts on the clipboard.
        /// </summary>
        ContextMenuStrip _linkMenu;

        ToolStripMenuItem _open_menu_item;
        ToolStripMenuItem _open_with_menu_item;
        ToolStripMenuItem _save_menu_item;
        ToolStripMenuItem _save_as_menu_item;
        ToolStripSeparator _separator2;
        ToolStripMenuItem _save_all_menu_item;
        ToolStripMenuItem _copyMenuItem;

        public WebViewActionsHandler(IMailDisplayForm form)
        {
            _form = form;
            // Passing form.Components adds the menu to the form's container, so it is disposed
            // together with the form.
            _attachmentMenu = new ContextMenuStrip(form.Components);
            _open_menu_item = new ToolStripMenuItem();
            _open_with_menu_item = new ToolStripMenuItem();
            _separator2 = new ToolStripSeparator();
            _save_menu_item = new ToolStripMenuItem();
            _save_as_menu_item = new ToolStripMenuItem();
            _save_all_menu_item = new ToolStripMenuItem();
            _linkMenu = new ContextMenuStrip(form.Components);
            _copyMenuItem = new ToolStripMenuItem();
            // 
            // attachmentMenu
            // 
            this._attachmentMenu.Items.AddRange(new ToolStripItem[] {
            this._open_menu_item,
            this._open_with_menu_item,
            this._separator2,
            this._save_menu_item,
            this._save_as_menu_item,
            this._save_all_menu_item});
            this._attachmentMenu.Name = "attachmentMenu";
            this._attachmentMenu.Size = new System.Drawing.Size(138, 120);
            // 
            // open_menu_item
            // 
            this._open_menu_item.Name = "_open_menu_item";
            this._open_menu_item.Size = new System.Drawing.Size(137, 22);
            // Menu captions come from Localizer rather than literal strings.
            this._open_menu_item.Text = Localizer.ContextMenu_Open;
            this._open_menu_item.Click += new System.EventHandler(this.openAttachmentMenuItem_Click);
            // 
            // open_with_menu_item
            // 
            this._open_with_menu_item.Name = "_open_with_menu_item";
            this._open_with_menu_item.Size = new System.Drawing.Size(137, 22);
            this._open_with_menu_item.Text = Localizer.ContextMenu_OpenWith;
            this._open_with_menu_item.Click += new System.EventHandler(this.openWithAttachmentMenuItem_Click);
            // 
            // _separator2
            // 
            this._separator2.Name = "_separator2";
            this._separator2.Size = new System.Drawing.Size(134, 6);
            // 
            // save_menu_item
            // 
            this._save_menu_item.Name = "_save_menu_item";
            this._save_menu_item.Size = new System.Drawing.Size(137, 22);
            this._save_menu_item.Text = Localizer.ContextMenu_Save;
            this._save_menu_item.Click += new System.EventHandler(this.saveAttachmentMenuItem_Click);
            // 
            // save_as_menu_item
            // 
            this._save_as_menu_item.Name = "_save_as_menu_item";
            this._save_as_menu_item.Size = new System.Drawing.Size(137, 22);
            this._save_as_menu_item.Text = Localizer.ContextMenu_SaveAs;
            this._save_as_menu_item.Click += new System.EventHandler(this.saveAsAttachmentMenuItem_Click);
            // 
            // _save_all_menu_item
            // 
            this._save_all_menu_item.Name = "_save_all_menu_item";
            this._save_all_menu_item.Size = new System.Drawing.Size(137, 22);
            this._save_all_menu_item.Text = Localizer.ContextMenu_SaveAll;
            this._save_all_menu_item.Click += new System.EventHandler(this.saveAllAttachmentsMenuItem_Click);
            // 
            // linkMenu
            // 
            this._linkMenu.Items.AddRange(new ToolStripItem[] {
            this._copyMenuItem});
            this._linkMenu.Name = "linkMenu";
            this._linkMenu.Size = new System.Drawing.Size(153, 48);
            // 
            // _copyMenuItem
            // 
            this._copyMenuItem.Name = "_copyMenuItem";
            this._copyMenuItem.Size = new System.Drawing.Size(152, 22);
            this._copyMenuItem.Text = Localizer.ContextMenu_Copy;
            this._copyMenuItem.Click += new System.EventHandler(this.Copy_Click);
        }

        /// <summary>
        /// Its signature matches CoreWebView2.WebMessageReceived. Each message either hides the
        /// menus or opens at most one of them.
        /// </summary>
        public void HandleMessage(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
            // Read once here; the index check below runs against this mail item.
            var mailItem = _form.MailItem;

            // System.Text.Json matches property names case-sensitively by default, so the JSON
            // must use exactly Key, Value, X, Y and Href.
            ClickInfo info = System.Text.Json.JsonSerializer.Deserialize<ClickInfo>(e.WebMessageAsJson);
            // A "closed" message hides both menus and returns without looking at Value.
            if (info.Key == "closed")
            {
                _attachmentMenu.Hide();
                _linkMenu.Hide();
                return;
            }
            // Messages whose Href is null open no menu.
            if (info.Value.Href != null)
            {
                // The whole href must match, and only the trailing digits are captured: an href
                // ending in "/attachment/2" with the pattern's prefix yields index 2.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^http://locahost/attachment/(\d+)$");
                System.Text.RegularExpressions.Match mA = r.Match(info.Value.Href);

                System.Text.RegularExpressions.Regex r2 = new System.Text.RegularExpressions.Regex(@"^mailto:(.+)$");
                System.Text.RegularExpressions.Match mM = r2.Match(info.Value.Href);

                if (mA.Success)
                {
                    // The pattern accepts any run of digits, so a value outside the Int32 range
                    // makes int.Parse throw.
                    int attachmentNumber = int.Parse(mA.Groups[1].Value);
                    // Out-of-range indexes open no menu; with AttachmentCount 3, index 3 is
                    // rejected and only 0 to 2 are shown.
                    if (attachmentNumber >= 0 && attachmentNumber < mailItem.AttachmentCount)
                    {
                        // Open With is disabled when IsExecFileName returns true for this
                        // attachment's file name.
                        _open_with_menu_item.Enabled = !Zaltenor.Toys.ShellExecute.IsExecFileName(mailItem.GetAttachmentFileName(attachmentNumber));
                        _attachmentMenu.Tag = attachmentNumber;
                        // Show(Control, Point) reads X and Y relative to the WebView2 control.
                        _attachmentMenu.Show(_form.WebView2, new System.Drawing.Point(info.Value.X, info.Value.Y));
                    }
                }
                else if (mM.Success)
                {
                    // Takes everything after "mailto:", including any query, so
                    // "mailto:x?subject=y" gives "x?subject=y".
                    string address = mM.Groups[1].Value;
                    _linkMenu.Tag = address;
                    _linkMenu.Show(_form.WebView2, new System.Drawing.Point(info.Value.X, info.Value.Y));
                }
            }
        }

        private void Copy_Click(object sender, EventArgs e)
        {
            // This is the address that HandleMessage stored when it opened the link menu.
            string s = _linkMenu.Tag as string;
            System.Windows.Forms.Clipboard.SetText(s);
        }

        private void openAttachmentMenuItem_Click(object sender, EventArgs e)
        {
            // The cast expects the int Tag set by HandleMessage before the menu was shown.
            DoAttachmentAction(Zaltenor.MV.Actions.OpenAttachmentType.Open, (int)(_attachmentMenu.Tag));
        }

        private void openWithAttachmentMenuItem_Click(object sender, EventArgs e)
        {
            DoAttachmentAction(Zaltenor.MV.Actions.OpenAttachmentType.OpenWith, (int)(_attachmentMenu.Tag));
        }

        private void saveAttachmentMenuItem_Click(object sender, EventArgs e)
        {
            DoAttachmentAction(Zaltenor.MV.Actions.OpenAttachmentType.Save, (int)(_attachmentMenu.Tag));
        }

        private void saveAsAttachmentMenuItem_Click(object sender, EventArgs e)
        {
            DoAttachmentAction(Zaltenor.MV.Actions.OpenAttachmentType.SaveAs, (int)(_attachmentMenu.Tag));
        }

        private void saveAllAttachmentsMenuItem_Click(object sender, EventArgs e)
        {
            // Save All has no single attachment, so it uses the overload without an index.
            DoAttachmentAction(Zaltenor.MV.Actions.OpenAttachmentType.SaveAll);
        }

        private void DoAttachmentAction(Zaltenor.MV.Actions.OpenAttachmentType type, int attachmentIndex)
        {
            // Checks the index again against the mail item as it is now, not as it was when the
            // menu opened; an out-of-range index does nothing.
            if (attachmentIndex >= 0 && attachmentIndex < _form.MailItem.AttachmentCount)
            {
                Zaltenor.MV.Actions.ActionProcessAttachment ap = new Zaltenor.MV.Actions.ActionProcessAttachment(_form.MailItem, attachmentIndex, type);
                ap.Run();
            }
        }
        /// <summary>
        /// Passes only the mail item and the action type, with no index check.
        /// </summary>
        private void DoAttachmentAction(Zaltenor.MV.Actions.OpenAttachmentType type)
        {
            Zaltenor.MV.Actions.ActionProcessAttachment ap = new Zaltenor.MV.Actions.ActionProcessAttachment(_form.MailItem, type);
            ap.Run();
        }
    }

    /// <summary>
    /// These classes define the JSON messages sent from javascript to c#, via the WebView2. Don't change them unless you know what you are doing.
    /// </summary>
    public class ClickInfo
    {
        /// <summary>
        /// "closed" is the only Key value that HandleMessage acts on directly.
        /// </summary>
        private string _key;
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        /// <summary>
        /// Holds the click position and link target; HandleMessage uses it only when Key is not
        /// "closed".
        /// </summary>
        private Value _value;
        public Value Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    public class Value
    {
        /// <summary>
        /// X and Y are the point where the menu opens, relative to the WebView2 control.
        /// </summary>
        private int _x;
        public int X
        {
            get { return _x; }
            set { _x = value; }
        }
        private int _y;
        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }
        /// <summary>
        /// Either a numbered attachment link or a mailto link opens a menu; any other href is
        /// ignored.
        /// </summary>
        private string _href;
        public string Href
        {
            get { return _href; }
            set { _href = value; }
        }
    }
}
