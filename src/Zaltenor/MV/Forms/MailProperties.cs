/*
 * Shows a message's header and file link on an Info tab, with a transport-header tab and a
 * properties tab. These are shown only when the message has that data. Setting Header passes the
 * value to both info controls and briefly builds a MessageMailItem to decide which tabs are
 * visible. The transport header text and the properties tree are loaded the first time their tab
 * is about to be selected. Each load is guarded by a field so it runs once per dialog, and a
 * failure is traced and leaves the tab empty. Header must be set before those tabs are picked,
 * because both loads rebuild a mail item from headerInfoControl.Header.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Zaltenor.Mail;
using Zaltenor.Forms;
using Zaltenor.MV.Mail;
using log4net;
using Zaltenor.Toys;

namespace Zaltenor.MV.Forms
{
    /// <summary>
    /// The Mail Properties dialog class
    /// </summary>
    public class MailProperties : Zaltenor.Forms.BaseForm
    {		
        #region Constructors, destructor, and finalizer.

        public MailProperties()
        {
            InitializeComponent();
        }

        #endregion

        #region Public methods and properties.

        /// <summary>
        /// Assigns/retrieves the MailHeader instance.
        /// </summary>
        public MailHeader Header
        {
            // The same header object serves as the link for the file group, and the mail item is
            // disposed as soon as visibility is decided.
            set
            {
                headerInfoControl.Header = value;
                linkInfoControl.Link = value;
                using (IMailItem msg =  new MessageMailItem(headerInfoControl.Header))
                {
                    // Properties is hidden when the item reports none, and Transport header is
                    // hidden when its text is null, empty or whitespace.
                    tabProperties.PageVisible = msg.Properties != null;
                    tabTrHeader.PageVisible = !String.IsNullOrWhiteSpace(msg.TransportHeader);
                }
            }
            get { return headerInfoControl.Header; }
        }

        #endregion

        /// <summary>
        /// Callback for localization update event.
        /// </summary>
        protected override void _UpdateLocalization()
        {
            // Replaces the designer's fixed captions with localized text for the form, groups,
            // button and tabs.
            Text = MV.Localizer.Form_MailProperties_Caption;
            groupHeader.Text = MV.Localizer.Form_MailProperties_HeaderGroup;
            groupFile.Text = MV.Localizer.Form_MailProperties_FileGroup;
            buttonClose.Text = Zaltenor.Toys.Localizer.Close;
            tabHeader.Text = MV.Localizer.Form_MailProperties_InfoTab;
            tabTrHeader.Text = MV.Localizer.Form_MailProperties_TrHeaderTab;
            tabProperties.Text = MV.Localizer.Form_MailProperties_PropertiesTab;
        }

        #region Event handlers.

        /// <summary>
        /// buttonClose also carries DialogResult OK and is the AcceptButton, so Enter closes the
        /// dialog the same way.
        /// </summary>
        private void OkButtonClick(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Null means not yet loaded. After a load, even a failed one, it holds a string, so the
        /// load is never retried.
        /// </summary>
        private string _TransportHeader = null;

        /// <summary>
        /// Runs on SelectedPageChanging, so content is filled before the page is first displayed.
        /// </summary>
        private void tabHidden_PageChanging(object sender, TabPageChangingEventArgs e)
        {
            if (e.Page == tabTrHeader && _TransportHeader == null)
            {
                try
                {
                    using (var msg = new MessageMailItem(headerInfoControl.Header))
                    {
                        _TransportHeader = msg.TransportHeader;
                    }
                }
                catch (Exception ex)
                {
                    Tracer.TraceException(ex, true, ErrorLevel.Severe);
                }
                // A failed or missing header becomes an empty string, which blocks further load
                // attempts and clears the memo.
                if (_TransportHeader == null)
                    _TransportHeader = String.Empty;
                memoTrHeader.Text = _TransportHeader;
            }
            if (e.Page == tabProperties && !_DeployedProperties)
            {
                // The flag is set before the attempt, so a Deploy that throws is not tried again
                // on later tab switches.
                _DeployedProperties = true;
                try
                {
                    using (var mailItem = new MessageMailItem(headerInfoControl.Header))
                    {                        
                        propertiesTreeControl.Deploy(mailItem);
                    }
                }
                catch (Exception ex)
                {
                    Tracer.TraceException(ex, true, ErrorLevel.Severe);
                }                
            }
        }

        #endregion

        #region Private methods and members.


        private static readonly ILog log = LogManager.GetLogger(typeof(MailProperties));

        /// <summary>
        /// True once the properties tree has been deployed or attempted for this dialog.
        /// </summary>
        private bool _DeployedProperties = false;

        /// <summary>
        /// Dispose of the resources (other than memory) used by this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Compiler defined members.

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton buttonClose;
        private DevExpress.XtraEditors.GroupControl groupHeader;
        private DevExpress.XtraEditors.GroupControl groupFile;
        private Zaltenor.Mail.Controls.HeaderInfoControl headerInfoControl;
        private Zaltenor.Mail.Controls.LinkInfoControl linkInfoControl;
        private DevExpress.XtraTab.XtraTabControl tabHidden;
        private DevExpress.XtraTab.XtraTabPage tabTrHeader;
        private DevExpress.XtraTab.XtraTabPage tabHeader;
        private DevExpress.XtraEditors.MemoEdit memoTrHeader;
        private DevExpress.XtraTab.XtraTabPage tabProperties;
        private Zaltenor.Forms.PropertiesTreeControl propertiesTreeControl;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(MailProperties));
            this.buttonClose = new DevExpress.XtraEditors.SimpleButton();
            this.groupHeader = new DevExpress.XtraEditors.GroupControl();
            this.headerInfoControl = new Zaltenor.Mail.Controls.HeaderInfoControl(Zaltenor.MV.AppContext.Settings.DateFormat);
            this.groupFile = new DevExpress.XtraEditors.GroupControl();
            this.linkInfoControl = new Zaltenor.Mail.Controls.LinkInfoControl();
            this.tabHidden = new DevExpress.XtraTab.XtraTabControl();
            this.tabHeader = new DevExpress.XtraTab.XtraTabPage();
            this.tabTrHeader = new DevExpress.XtraTab.XtraTabPage();
            this.memoTrHeader = new DevExpress.XtraEditors.MemoEdit();
            this.tabProperties = new DevExpress.XtraTab.XtraTabPage();
            this.propertiesTreeControl = new Zaltenor.Forms.PropertiesTreeControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupHeader)).BeginInit();
            this.groupHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupFile)).BeginInit();
            this.groupFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabHidden)).BeginInit();
            this.tabHidden.SuspendLayout();
            this.tabHeader.SuspendLayout();
            this.tabTrHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoTrHeader.Properties)).BeginInit();
            this.tabProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(481, 379);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(85, 23);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "&Close";
            this.buttonClose.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // groupHeader
            // 
            this.groupHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeader.ContentImageAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.groupHeader.Controls.Add(this.headerInfoControl);
            this.groupHeader.Location = new System.Drawing.Point(3, 3);
            this.groupHeader.Name = "groupHeader";
            this.groupHeader.Size = new System.Drawing.Size(541, 204);
            this.groupHeader.TabIndex = 11;
            this.groupHeader.Text = "Header";
            // 
            // headerInfoControl
            // 
            this.headerInfoControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.headerInfoControl.BackColor = System.Drawing.Color.Transparent;
            this.headerInfoControl.Header = null;
            this.headerInfoControl.Location = new System.Drawing.Point(6, 26);
            this.headerInfoControl.MinimumSize = new System.Drawing.Size(228, 172);
            this.headerInfoControl.Name = "headerInfoControl";
            this.headerInfoControl.Size = new System.Drawing.Size(530, 174);
            this.headerInfoControl.TabIndex = 0;
            // 
            // groupFile
            // 
            this.groupFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupFile.ContentImageAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.groupFile.Controls.Add(this.linkInfoControl);
            this.groupFile.Location = new System.Drawing.Point(3, 213);
            this.groupFile.Name = "groupFile";
            this.groupFile.Size = new System.Drawing.Size(541, 118);
            this.groupFile.TabIndex = 12;
            this.groupFile.Text = "File";
            // 
            // linkInfoControl
            // 
            this.linkInfoControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.linkInfoControl.BackColor = System.Drawing.Color.Transparent;
            this.linkInfoControl.Link = null;
            this.linkInfoControl.Location = new System.Drawing.Point(6, 26);
            this.linkInfoControl.MinimumSize = new System.Drawing.Size(228, 84);
            this.linkInfoControl.Name = "linkInfoControl";
            this.linkInfoControl.Size = new System.Drawing.Size(530, 86);
            this.linkInfoControl.TabIndex = 0;
            // 
            // tabHidden
            // 
            this.tabHidden.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabHidden.Location = new System.Drawing.Point(12, 12);
            this.tabHidden.Name = "tabHidden";
            this.tabHidden.SelectedTabPage = this.tabHeader;
            this.tabHidden.Size = new System.Drawing.Size(554, 361);
            this.tabHidden.TabIndex = 13;
            this.tabHidden.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabHeader,
            this.tabTrHeader,
            this.tabProperties});
            this.tabHidden.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.tabHidden_PageChanging);
            // 
            // tabHeader
            // 
            this.tabHeader.Controls.Add(this.groupHeader);
            this.tabHeader.Controls.Add(this.groupFile);
            this.tabHeader.Name = "tabHeader";
            this.tabHeader.Size = new System.Drawing.Size(547, 332);
            this.tabHeader.Text = "Info";
            // 
            // tabTrHeader
            // 
            this.tabTrHeader.Controls.Add(this.memoTrHeader);
            this.tabTrHeader.Name = "tabTrHeader";
            this.tabTrHeader.Size = new System.Drawing.Size(547, 332);
            this.tabTrHeader.Text = "Transport header";
            // 
            // memoTrHeader
            // 
            this.memoTrHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.memoTrHeader.Location = new System.Drawing.Point(3, 3);
            this.memoTrHeader.Name = "memoTrHeader";
            this.memoTrHeader.Properties.ReadOnly = true;
            this.memoTrHeader.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.memoTrHeader.Properties.WordWrap = false;
            this.memoTrHeader.Size = new System.Drawing.Size(541, 326);
            this.memoTrHeader.TabIndex = 0;
            // 
            // tabProperties
            // 
            this.tabProperties.Controls.Add(this.propertiesTreeControl);
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.Size = new System.Drawing.Size(547, 332);
            this.tabProperties.Text = "Properties";
            // 
            // propertiesTreeControl
            // 
            this.propertiesTreeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertiesTreeControl.Location = new System.Drawing.Point(0, 0);
            this.propertiesTreeControl.Name = "propertiesTreeControl";
            this.propertiesTreeControl.Size = new System.Drawing.Size(547, 332);
            this.propertiesTreeControl.TabIndex = 0;
            // 
            // MailProperties
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(578, 414);
            this.Controls.Add(this.tabHidden);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(351, 441);
            this.Name = "MailProperties";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MailProperties";
            ((System.ComponentModel.ISupportInitialize)(this.groupHeader)).EndInit();
            this.groupHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupFile)).EndInit();
            this.groupFile.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabHidden)).EndInit();
            this.tabHidden.ResumeLayout(false);
            this.tabHeader.ResumeLayout(false);
            this.tabTrHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoTrHeader.Properties)).EndInit();
            this.tabProperties.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
