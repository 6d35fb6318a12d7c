/*
 * Shows one mail inside a WebView2 control hosted in a panel. ShowMail turns the mail, or a blank
 * page for null, into a file path through MailHTMLFormatter and navigates the view to it, using
 * Source until the core is initialized and Navigate after that. Page messages go to
 * WebViewActionsHandler, zoom changes are re-raised as WebViewZoomChanged, and localization
 * updates refresh the context menu text. The context menu items run attachment actions on the
 * current mail, taking the attachment index from the menu's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Localization;
using DevExpress.Data;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Layout;
using Zaltenor.Forms;
using Zaltenor.MV.Actions;
using Zaltenor.MV.Forms;
using Zaltenor.MV.Interfaces;
using Zaltenor.MV.Mail;
using Zaltenor.MV.Properties;
using Zaltenor.Toys;
using log4net;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// This is the main mail display on the ribbon.
    /// </summary>
    public class ucMailViewer : BaseControl, IMailDisplayForm
    {
        static readonly ILog s_logger = log4net.LogManager.GetLogger(typeof(ucMailViewer));

        /// <summary>
        /// Raised with the web view's new zoom factor each time that factor changes.
        /// </summary>
        public event EventHandler<double> WebViewZoomChanged;

        MailHTMLFormatter _mailFormatter;

        /// <summary>
        /// Set by ShowMail and may be null, in which case a blank page is shown.
        /// </summary>
        private Zaltenor.Mail.IMailItem _mailItem;
        /// <summary>
        /// Any temp file named here is cleaned up when the next navigation completes.
        /// </summary>
        private string lastHTMLFile;
        private WebViewActionsHandler _webViewManage;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip _cmsWebView;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openWithToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem saveAllToolStripMenuItem;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView21;

        #region Properties

        /// <summary>
        /// Gets the displayed mail.
        /// </summary>
        /// <value>The mail item.</value>
        public Zaltenor.Mail.IMailItem MailItem
        {
            get { return _mailItem; }
        }

        /// <summary>
        /// Gets the IContainer instance.
        /// </summary>
        /// <value>The const container.</value>
        public System.ComponentModel.IContainer Components
        {
            get { return components; }
        }

        public Microsoft.Web.WebView2.WinForms.WebView2 WebView2
        {
            get { return webView21; }
        }

        #endregion Properties
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ucMailViewer"/> class.
        /// </summary>
        public ucMailViewer()
        {
            // This must run first, because the lines below use webView21.
            InitializeComponent();

            _mailFormatter = new MailHTMLFormatter();

            // This subscription is removed again in Dispose.
            LocalizerContext.EventUpdate += LocalizerContextUpdate;

            WebViewSettingsProvider.Initialize(webView21);          

            webView21.WebMessageReceived += WebViewMessageReceived;

            webView21.NavigationCompleted += WebViewNavigationCompleted;

            webView21.ZoomFactorChanged += WebViewZoomFactorChanged;
            
            // The handler gets this control, and WebViewMessageReceived passes every page message
            // to it.
            _webViewManage = new WebViewActionsHandler(this);              
        }

        private void WebViewZoomFactorChanged(object sender, EventArgs e)
        {
            // The check skips raising the event when nothing is subscribed.
            if (WebViewZoomChanged != null)
            {
                WebViewZoomChanged(this, webView21.ZoomFactor);
            }
        }

        /// <summary>
        /// Zooms the specified pvalue.
        /// </summary>
        /// <param name="pvalue">The pvalue.</param>
        public void Zoom(double pvalue)
        {
            if (webView21.InvokeRequired)
            {
                // Off the UI thread the change is queued with BeginInvoke, so Zoom returns before
                // the new factor is applied.
                webView21.BeginInvoke(new System.Action(() => webView21.ZoomFactor = pvalue));
            }
            else
            {
                webView21.ZoomFactor = pvalue;
            }
        }

        public double ZoomFactor
        {
            get
            {
                return webView21.ZoomFactor;
            }
        }

        #endregion Constructors

        #region Methods
        private void LocalizerContextUpdate(object sender, EventArgs e)
        {
            // Menu text is not refreshed in the designer.
            if (!DesignMode)
            {
                UpdateResources();
            }
        }

        private void UpdateResources()
        {
            openToolStripMenuItem.Text = Localizer.ContextMenu_Open;
            openWithToolStripMenuItem.Text = Localizer.ContextMenu_OpenWith;
            saveToolStripMenuItem.Text = Localizer.ContextMenu_Save;
            saveAsToolStripMenuItem.Text = Localizer.ContextMenu_SaveAs;
            saveAllToolStripMenuItem.Text = Localizer.ContextMenu_SaveAll;
        }

        private void WebViewNavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            if (!string.IsNullOrEmpty(lastHTMLFile))
            {
                // The temp file is removed and the field reset, so the next navigation does not
                // clean it up again.
                TempFolder.CleanUp(lastHTMLFile);
                lastHTMLFile = null;
            }
        }

        private void WebViewMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
        {
            try
            {
               _webViewManage.HandleMessage(sender, e);
            }       
            catch (Exception ex)
            {
                s_logger.Error(StringTable.GetWebMessageErrorText(), ex);
                // The error is logged and then propagated to the caller of the event.
                throw ex;
            }
        }

        protected override void LookAndFeelStyleChanged()
        {
            base.LookAndFeelStyleChanged();
            var currentSkin = CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);

            var lightclr = currentSkin.Colors.GetColor(CommonColors.BackLight);
            var darkclr = currentSkin.Colors.GetColor(CommonColors.BackDark);
        }

        public void ShowSearchDialog()
        {
            // The web view gets focus first so that the Ctrl+F keystroke sent next reaches it;
            // HideSearch does the same with Escape.
            webView21.Focus();
            SendKeys.Send("^f");
        }

        public void HideSearch()
        {
            webView21.Focus();
            SendKeys.Send("{ESC}");
        }

        internal void ShowMail(Zaltenor.Mail.IMailItem mail)
        {
            _mailItem = mail;

            // A real mail is formatted using the plain-text-body, date-format and font settings.
            string fileManifest = mail is null ? MailHTMLFormatter.BlankTmpFile : MailHTMLFormatter.FormatMessage(mail, AppContext.Settings.UsePlainTextBody, AppContext.Settings.DateFormat, AppContext.Settings.FontFamilyName);

            // Before the core is initialized, setting Source starts initialization and then
            // navigates; Navigate needs an initialized core.
            if (webView21.CoreWebView2 is null)
            {
                webView21.Source = new Uri(fileManifest);
            }
            else
            {
                webView21.CoreWebView2.Navigate(fileManifest);
            }                       
        }

        #endregion Methods

        #region Click handlers

        private void OpenToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The menu's Tag must hold a boxed int attachment index when an item is clicked, or
            // the cast throws.
            Process_OpenAttachment(OpenAttachmentType.Open, (int)_cmsWebView.Tag);
        }

        private void OpenWithToolStripMenuItemClick(object sender, EventArgs e)
        {
            Process_OpenAttachment(OpenAttachmentType.OpenWith, (int)_cmsWebView.Tag);
        }

        private void SaveToolStripMenuItemClick(object sender, EventArgs e)
        {
            Process_OpenAttachment(OpenAttachmentType.Save, (int)_cmsWebView.Tag);
        }

        private void SaveAsToolStripMenuItemClick(object sender, EventArgs e)
        {
            Process_OpenAttachment(OpenAttachmentType.SaveAs, (int)_cmsWebView.Tag); 
        }

        private void SaveAllToolStripMenuItemClick(object sender, EventArgs e)
        {
            Process_OpenAttachment(OpenAttachmentType.SaveAll);
        }

        private void Process_OpenAttachment(OpenAttachmentType type, int index)
        {
            // An index outside the attachments is ignored: with 3 attachments, -1 and 3 do
            // nothing, while 0 to 2 run the action.
            if (index >= 0 && index < MailItem.AttachmentCount)
            {
                new ActionProcessAttachment(MailItem, index, type).Run();
            }
        }

        private void Process_OpenAttachment(OpenAttachmentType type)
        {
            // Used for Save All, which acts on the mail without an index.
            new ActionProcessAttachment(MailItem, type).Run();
        }

        #endregion Event Handlers


        protected override void Dispose(bool disposing)
        {
            // The view is hidden and the localization handler removed before the base dispose
            // runs, so a disposed control gets no more menu updates.
            webView21.Visible = false;
            LocalizerContext.EventUpdate -= LocalizerContextUpdate;
            if (disposing && (Components != null))
            {
                // This also disposes the context menu, which was created inside this container.
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panel, the web view docked to fill it, and the context menu; the
        /// BeginInit/SuspendLayout calls are paired with EndInit/ResumeLayout at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
            _cmsWebView = new System.Windows.Forms.ContextMenuStrip(Components);
            openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openWithToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)webView21).BeginInit();
            _cmsWebView.SuspendLayout();
            SuspendLayout();
            // 
            // panelControl1
            // 
            panelControl1.Controls.Add(webView21);
            panelControl1.Location = new System.Drawing.Point(0, 0);
            panelControl1.Name = StringTable.GetPanelName();
            panelControl1.Size = new System.Drawing.Size(200, 100);
            panelControl1.TabIndex = 1;
            panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // webView21
            // 
            webView21.CreationProperties = null;
            webView21.Dock = System.Windows.Forms.DockStyle.Fill;
            webView21.Location = new System.Drawing.Point(2, 2);
            webView21.Name = StringTable.GetWebViewName();
            webView21.TabIndex = 0;
            webView21.ZoomFactor = 1d;
            // 
            // _cmsWebView
            // 
            _cmsWebView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                openToolStripMenuItem,
                openWithToolStripMenuItem,
                toolStripSeparator1,
                saveToolStripMenuItem,
                saveAsToolStripMenuItem,
                saveAllToolStripMenuItem});
            _cmsWebView.Name = StringTable.GetContextMenuName();
            _cmsWebView.Size = new System.Drawing.Size(138, 120);
            // 
            // openToolStripMenuItem
            // 
            openToolStripMenuItem.Name = StringTable.CachedString668();
            openToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            openToolStripMenuItem.Text = StringTable.GetText196();
            openToolStripMenuItem.Click += OpenToolStripMenuItemClick;
            // 
            // openWithToolStripMenuItem
            // 
            openWithToolStripMenuItem.Name = StringTable.CachedString669();
            openWithToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            openWithToolStripMenuItem.Text = StringTable.CachedString484();
            openWithToolStripMenuItem.Click += OpenWithToolStripMenuItemClick;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = StringTable.CachedString670();
            toolStripSeparator1.Size = new System.Drawing.Size(134, 6);
            // 
            // saveToolStripMenuItem
            // 
            saveToolStripMenuItem.Name = StringTable.CachedString671();
            saveToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            saveToolStripMenuItem.Text = StringTable.CachedString485();
            saveToolStripMenuItem.Click += SaveToolStripMenuItemClick;
            // 
            // saveAsToolStripMenuItem
            // 
            saveAsToolStripMenuItem.Name = StringTable.CachedString672();
            saveAsToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            saveAsToolStripMenuItem.Text = StringTable.CachedString486();
            saveAsToolStripMenuItem.Click += SaveAsToolStripMenuItemClick;
            // 
            // saveAllToolStripMenuItem
            // 
            saveAllToolStripMenuItem.Name = StringTable.CachedString673();
            saveAllToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            saveAllToolStripMenuItem.Text = StringTable.CachedString487();
            saveAllToolStripMenuItem.Click += SaveAllToolStripMenuItemClick;
            // 
            // ucMailViewer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panelControl1);
            Name = StringTable.GetViewerName();
            Size = new System.Drawing.Size(373, 187);
            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)webView21).EndInit();
            _cmsWebView.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
