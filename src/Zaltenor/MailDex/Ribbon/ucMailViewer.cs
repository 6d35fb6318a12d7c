/*
 * Hosts a WebView2 browser view that shows one mail message and lets the user zoom, search and
 * handle attachments. LoadMail formats the item into an address, or shows a default page when no
 * item is given, and navigates to it. The actions handler's reload request calls LoadMail again
 * with remote images enabled. Script messages from the page go to that handler, and zoom changes
 * are raised again as WebViewZoomChanged with the new factor. The attachment menu items take the
 * attachment index from the menu's Tag and run an attachment action on the current item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using Zaltenor.Mail;
using Zaltenor.MailDex.Actions;
using Zaltenor.MV.Mail;
using Zaltenor.MV.Exporter;
using Microsoft.Web.WebView2.WinForms;
using System.ComponentModel;
using log4net;

namespace Zaltenor.MailDex.Ribbon
{
    /// <summary>
    /// User control that displays the mail body
    /// </summary>
    public class ucMailViewer : BaseControl, IMailDisplayForm
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ucMailViewer));

        /// <summary>
        /// The zoom change event implementation.
        /// </summary>
        public event EventHandler<double> WebViewZoomChanged;
        /// <summary>
        /// The item last passed to LoadMail. The remote-image reload and the attachment actions all
        /// work on it, so it must be set before they run.
        /// </summary>
        private IMailItem _mailItem;
        private string _tempFolderPath;
        /// <summary>
        /// Receives the page's web messages and raises ReloadWithRemoteImagesRequested, which is
        /// wired to reload the current mail.
        /// </summary>
        private WebViewActionsHandler _webViewActionsHandler;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuAttachment;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenWith;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveAll;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2;

        /// <summary>
        /// Gets the mail item currently displayed by this mail viewer.
        /// </summary>
        public IMailItem MailItem
        {
            get { return _mailItem; }
        }

        /// <summary>
        /// Gets a container for this form.
        /// </summary>
        public IContainer Components
        {
            get { return components; }
        }

        /// <summary>
        /// Gets the WebView control for this site.
        /// </summary>
        public WebView2 WebView2
        {
            get { return webView2; }
        }

        /// <summary>
        /// Localizes the pop-up menu.
        /// </summary>
        private void LocalizeContextMenu()
        {
            toolStripMenuItemOpen.Text = Localizer.ContextMenu_Open;
            toolStripMenuItemOpenWith.Text = Localizer.ContextMenu_OpenWith;
            toolStripMenuItemSave.Text = Localizer.ContextMenu_Save;
            toolStripMenuItemSaveAs.Text = Localizer.ContextMenu_SaveAs;
            toolStripMenuItemSaveAll.Text = Localizer.ContextMenu_SaveAll;
        }

        /// <summary>
        /// Construct a viewer.
        /// </summary>
        public ucMailViewer()
        {
            // Must run first, because it creates webView2 and the menu that the following lines
            // subscribe to and set up.
            InitializeComponent();

            // Register for update events.
            Zaltenor.Toys.LocalizerContext.EventUpdate += new EventHandler(FormUpdate);

            WebViewSettingsProvider.Initialize(webView2);
            webView2.WebMessageReceived += webView2_WebMessageReceived;
            webView2.NavigationCompleted += WebView2_NavigationCompleted;
            webView2.ZoomFactorChanged += OnZoomFactorChanged;

            _webViewActionsHandler = new WebViewActionsHandler(this);
            _webViewActionsHandler.ReloadWithRemoteImagesRequested += Reload_With_RemoteImages_Requested;
        }

        private void Reload_With_RemoteImages_Requested(object sender, EventArgs e)
        {
            // Reloads the same item with the remote-image flag set, so the page is rebuilt through
            // the reloading route.
            LoadMail(_mailItem, true);
        }

        private void OnZoomFactorChanged(object sender, EventArgs e)
        {
            // Passes the current ZoomFactor as the event argument, so listeners get the value
            // without reading the control.
            WebViewZoomChanged?.Invoke(this, webView2.ZoomFactor);
        }

        /// <inheritdoc/>
        public void Zoom(double pvalue)
        {
            // When called off the UI thread, the change is posted and the method returns at once.
            // ZoomFactor may therefore still read the old value just after the call.
            if(webView2.InvokeRequired)
            {
                webView2.BeginInvoke(new Action(() => webView2.ZoomFactor = pvalue));
                return;
            }
            webView2.ZoomFactor = pvalue;
        }

        /// <inheritdoc/>
        public double ZoomFactor { get => webView2.ZoomFactor; }

        /// <summary>
        /// The form was updated so change look and feel.
        /// </summary>
        void FormUpdate(object sender, EventArgs eventArgs)
        {
            // Runs only at run time; in the designer the menu items keep the texts set in
            // InitializeComponent.
            if (!DesignMode)
            {
                LocalizeContextMenu();
            }
        }

        private void WebView2_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            if (!string.IsNullOrEmpty(_tempFolderPath))
            {
                Zaltenor.Toys.TempFolder.CleanUp(_tempFolderPath);
                _tempFolderPath = null;
            }
        }

        private void webView2_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
            try
            {
                _webViewActionsHandler.HandleMessage(sender, e);
            }
            catch (Exception ex)
            {
                // Logs the failure and rethrows it, so the exception still reaches whoever raised
                // the event.
                logger.Error("ucMailViewer.webView1_WebMessageReceived: ", ex);
                throw;
            }
        }

        /// <summary>
        /// The look and feel changed so change controls to match.
        /// </summary>
        protected override void LookAndFeelStyleChanged()
        {
            base.LookAndFeelStyleChanged();

            // Define WindowText according to current Skin's tint color.
            CommonSkins.GetSkin(UserLookAndFeel.Default).Colors.GetColor(CommonColors.WindowText);
            // Define WindowBackColor according to current Skin's tint color.
            CommonSkins.GetSkin(UserLookAndFeel.Default).Colors.GetColor(CommonColors.Window);
        }

        /// <summary>
        /// Show the search box
        /// </summary>
        public void ShowSearchDialog()
        {
            // Give the web control focus so it can find the search keys.
            webView2.Focus();
            SendKeys.Send(Zaltenor.MV.Exporter.SendKeysStrings.CtrlF);
        }

        /// <summary>
        /// Hide the search box
        /// </summary>
        public void HideSearch()
        {
            // Give the web control focus so it can find the search keys.
            webView2.Focus();
            SendKeys.Send(Zaltenor.MV.Exporter.SendKeysStrings.Esc);
        }

        /// <summary>
        /// Display the message in the web control.
        /// </summary>
        /// <param name="mailItem">The mail to display.</param>
        internal void LoadMail(IMailItem mailItem, bool loadRemoteImage = false)
        {
            _mailItem = mailItem;
            // A null item shows Localizer.DefaultNotHTMLMail. Otherwise the formatter builds the
            // page address from the plain-text, date-format and font settings.
            string url = mailItem == null ? Localizer.DefaultNotHTMLMail :
                MailHTMLFormatter.FormatMessage(mailItem, AppContext.Settings.UsePlainTextBody, AppContext.Settings.DateFormat, AppContext.Settings.FontFamilyName);
            if (loadRemoteImage)
            {
                // Wraps the formatted address into the reloading route together with the flag, so
                // the page loads again with remote images allowed.
                url = string.Format(Unosquare.Labs.EmbedIO.Constants.RouteConstants.RouteWithReloadingEmailFragment, url, loadRemoteImage);
            }

            // Before the browser core exists, setting Source starts its initialization and then
            // navigates. Once the core exists, Navigate loads the new page directly.
            if (webView2.CoreWebView2 == null)
            {
                webView2.Source = new Uri(url);
            }
            else
            {
                webView2.CoreWebView2.Navigate(url);
            }
        }

        private void OpenAttachments(object sender, EventArgs eventArgs)
        {
            // The menu's Tag holds the index of the attachment the menu was opened for. Each menu
            // item passes that index on with its own action type.
            ProcessPDF(OpenAttachmentType.Open, (int)contextMenuAttachment.Tag);
        }

        private void OpenAttachmentsWith(object sender, EventArgs eventArgs)
        {
            ProcessPDF(OpenAttachmentType.OpenWith, (int)contextMenuAttachment.Tag);
        }

        private void SaveAttachments(object sender, EventArgs eventArgs)
        {
            ProcessPDF(OpenAttachmentType.Save, (int)contextMenuAttachment.Tag);
        }

        private void SaveAttachmentsAs(object sender, EventArgs eventArgs)
        {
            ProcessPDF(OpenAttachmentType.SaveAs, (int)contextMenuAttachment.Tag);
        }

        private void SaveAllAttachments(object sender, EventArgs eventArgs)
        {
            ProcessPDF(OpenAttachmentType.SaveAll);
        }

        private void ProcessPDF(OpenAttachmentType openType, int attachmentIndex)
        {
            // An index outside 0 to AttachmentCount - 1 is ignored silently. For example, a Tag of
            // -1 does nothing, and with 3 attachments a Tag of 3 also does nothing.
            if (attachmentIndex >= 0 && attachmentIndex < MailItem.AttachmentCount)
            {
                ActionProcessAttachment action = new ActionProcessAttachment(MailItem, attachmentIndex, openType);
                action.Run();
            }
        }

        private void ProcessPDF(OpenAttachmentType openType)
        {
            // Acts on all attachments of the current item, so no index is needed.
            ActionProcessAttachment action = new ActionProcessAttachment(MailItem, openType);
            action.Run();
        }

        /// <summary>
        /// Release managed resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            webView2.Visible = false;
            Zaltenor.Toys.LocalizerContext.EventUpdate -= new EventHandler(FormUpdate);
            // The container owns the attachment context menu, which is not a child control, so
            // disposing the container releases the menu.
            if (disposing && (Components != null))
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Create the child controls and the attachment menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.webView2 = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.contextMenuAttachment = new System.Windows.Forms.ContextMenuStrip(this.Components);
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOpenWith = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSaveAll = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webView2)).BeginInit();
            this.contextMenuAttachment.SuspendLayout();
            this.SuspendLayout();
            //
            // panelControl1
            //
            this.panelControl1.Controls.Add(this.webView2);
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(200, 100);
            this.panelControl1.TabIndex = 1;
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            // webView2
            //
            this.webView2.CreationProperties = null;
            this.webView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView2.Location = new System.Drawing.Point(2, 2);
            this.webView2.Name = "webView2";
            this.webView2.TabIndex = 0;
            this.webView2.ZoomFactor = 1D;
            //
            // contextMenuAttachment
            //
            this.contextMenuAttachment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripMenuItemOpen,
                this.toolStripMenuItemOpenWith,
                this.toolStripSeparator1,
                this.toolStripMenuItemSave,
                this.toolStripMenuItemSaveAs,
                this.toolStripMenuItemSaveAll});
            this.contextMenuAttachment.Name = "contextMenuAttachment";
            this.contextMenuAttachment.Size = new System.Drawing.Size(138, 120);
            //
            // toolStripMenuItemOpen
            //
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            this.toolStripMenuItemOpen.Size = new System.Drawing.Size(137, 22);
            this.toolStripMenuItemOpen.Text = "Open";
            this.toolStripMenuItemOpen.Click += new System.EventHandler(this.OpenAttachments);
            //
            // toolStripMenuItemOpenWith
            //
            this.toolStripMenuItemOpenWith.Name = "toolStripMenuItemOpenWith";
            this.toolStripMenuItemOpenWith.Size = new System.Drawing.Size(137, 22);
            this.toolStripMenuItemOpenWith.Text = "Open with";
            this.toolStripMenuItemOpenWith.Click += new System.EventHandler(this.OpenAttachmentsWith);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(134, 6);
            //
            // toolStripMenuItemSave
            //
            this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
            this.toolStripMenuItemSave.Size = new System.Drawing.Size(137, 22);
            this.toolStripMenuItemSave.Text = "Save";
            this.toolStripMenuItemSave.Click += new System.EventHandler(this.SaveAttachments);
            //
            // toolStripMenuItemSaveAs
            //
            this.toolStripMenuItemSaveAs.Name = "toolStripMenuItemSaveAs";
            this.toolStripMenuItemSaveAs.Size = new System.Drawing.Size(137, 22);
            this.toolStripMenuItemSaveAs.Text = "Save as";
            this.toolStripMenuItemSaveAs.Click += new System.EventHandler(this.SaveAttachmentsAs);
            //
            // toolStripMenuItemSaveAll
            //
            this.toolStripMenuItemSaveAll.Name = "toolStripMenuItemSaveAll";
            this.toolStripMenuItemSaveAll.Size = new System.Drawing.Size(137, 22);
            this.toolStripMenuItemSaveAll.Text = "Save all";
            this.toolStripMenuItemSaveAll.Click += new System.EventHandler(this.SaveAllAttachments);
            //
            // ucMailViewer
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Name = "ucMailViewer";
            this.Size = new System.Drawing.Size(373, 187);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.webView2)).EndInit();
            this.contextMenuAttachment.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
