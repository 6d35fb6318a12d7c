/*
 * Shows a dialog of check boxes, one per e-mail file extension, and registers the running executable
 * path in ApplicationPath as the handler for each checked extension through AM. The constructor
 * presets each box from the extension's current association, then disables the boxes whose
 * extension is already associated. The Load handler puts each extension's ProgId into its box's
 * tool tip. Changing certain boxes enables the Apply button; Apply and OK both call Save, and OK
 * then closes the dialog with an OK result.
 */
using System;
using System.Windows.Forms;
using Zaltenor.Forms;

namespace Zaltenor.MV.Forms
{
    public class FileAssocSettings : BaseForm
    {
        // Fields
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.CheckEdit chEMLFile;
        private DevExpress.XtraEditors.CheckEdit chMSGFile;
        private DevExpress.XtraEditors.SimpleButton CancelBtn;
        private DevExpress.XtraEditors.SimpleButton OkBtn;
        private DevExpress.XtraEditors.SimpleButton SaveBtn;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.CheckEdit chInstallPrompt;
        private DevExpress.XtraEditors.CheckEdit chPSTFile;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.CheckEdit checkOSTFile;
        private DevExpress.XtraEditors.CheckEdit chMHTFile;
        private DevExpress.XtraEditors.CheckEdit chMHTMLFile;
        private DevExpress.XtraEditors.CheckEdit cEMLXFile;
        private DevExpress.XtraEditors.CheckEdit chOLMFile;
        private DevExpress.XtraEditors.CheckEdit chUnRgstr;
        private readonly Toys.FileAssociation.AssociationManager AM = new Toys.FileAssociation.AssociationManager();
        /// <summary>
        /// The same path is passed to every IsAssociated and SetAssociation call in the form, so
        /// the checks and the writes always refer to one executable.
        /// </summary>
        private static string ApplicationPath = Application.ExecutablePath;

        /// <summary>
        /// startup selects the first-run layout, which hides Apply and moves OK into its place.
        /// Apply is disabled last because setting Checked raises the CheckedChanged handlers that
        /// enable it, and those handlers are already attached by InitializeComponent.
        /// </summary>
        public FileAssocSettings(bool startup)
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            if (startup)
            {
                SaveBtn.Visible = false;
                OkBtn.Left = SaveBtn.Left;
            }
            else
            {
                chInstallPrompt.Visible = false;
            }

            chMSGFile.Checked = AM.IsAssociated(ApplicationPath, ".msg");
            chEMLFile.Checked = AM.IsAssociated(ApplicationPath, ".eml");
            chUnRgstr.Checked = AM.IsAssociated(ApplicationPath, ".mbox");
            chPSTFile.Checked = AM.IsAssociated(ApplicationPath, ".pst");
            checkOSTFile.Checked = AM.IsAssociated(ApplicationPath, ".ost");
            chMHTFile.Checked = AM.IsAssociated(ApplicationPath, ".mht");
            chMHTMLFile.Checked = AM.IsAssociated(ApplicationPath, ".mhtml");
            SaveBtn.Enabled = false;

            UpdateIconToolTips();
        }

        public static bool NeedToShow()
        {
            return false;
        }

        /// <summary>
        /// Replaces the designer captions with localized text for the title, every extension box,
        /// the prompt box, the heading label and the three buttons; SaveBtn is given the Apply
        /// caption.
        /// </summary>
        protected override void _UpdateLocalization()
        {
            Text = Localizer.Form_FileAssoc_Caption;

            chMSGFile.Text = Localizer.Form_FileAssoc_MSG;
            chEMLFile.Text = Localizer.Form_FileAssoc_EML;
            cEMLXFile.Text = Localizer.Form_FileAssoc_EMLX;
            chUnRgstr.Text = Localizer.Form_FileAssoc_MBOX;
            chPSTFile.Text = Localizer.Form_FileAssoc_PST;
            checkOSTFile.Text = Localizer.Form_FileAssoc_OST;
            chOLMFile.Text = Localizer.Form_FileAssoc_OLM;
            chMHTFile.Text = Localizer.Form_FileAssoc_MHT;
            chMHTMLFile.Text = Localizer.Form_FileAssoc_MHTML;
            chInstallPrompt.Text = Localizer.Form_FileAssoc_Show;

            labelControl2.Text = Localizer.Form_FileAssoc_Msg;

            SaveBtn.Text = Zaltenor.Toys.Localizer.Apply;
            CancelBtn.Text = Zaltenor.Toys.Localizer.Cancel;
            OkBtn.Text = Zaltenor.Toys.Localizer.Ok;
        }

        /// <summary>
        /// Writes an association for each checked box and does nothing for unchecked ones, so
        /// unchecking a box never removes an existing association. It then records that the popup
        /// need not appear again, and re-runs UpdateIconToolTips so boxes for newly associated
        /// extensions become disabled.
        /// </summary>
        private void Save()
        {
            if (chMSGFile.Checked)
            {
                AM.SetAssociation(ApplicationPath, ".msg");
            }

            if (chEMLFile.Checked)
            {
                AM.SetAssociation(ApplicationPath, ".eml");
            }

            if (cEMLXFile.Checked)
            {
                AM.SetAssociation(ApplicationPath, ".emlx");
            }

            if (chUnRgstr.Checked)
            {
                AM.SetAssociation(ApplicationPath, ".mbox");
            }

            if (chPSTFile.Checked)
            {
                AM.SetAssociation(ApplicationPath, ".pst");
            }

            if (checkOSTFile.Checked)
            {
                AM.SetAssociation(ApplicationPath, ".ost");
            }

            if (chOLMFile.Checked)
            {
                AM.SetAssociation(ApplicationPath, ".olm");
            }

            if (chMHTFile.Checked)
            {
                AM.SetAssociation(ApplicationPath, ".mht");
            }

            if (chMHTMLFile.Checked)
            {
                AM.SetAssociation(ApplicationPath, ".mhtml");
            }

            AppContext.Settings.FileAssocPopup_DontShowAgain = true;

            UpdateIconToolTips();
        }

        /// <summary>
        /// Despite its name, this changes no tool tips: it disables the box of each extension that
        /// is already associated, so the user cannot uncheck it. Boxes are only ever disabled here
        /// and never re-enabled.
        /// </summary>
        private void UpdateIconToolTips()
        {
            if (AM.IsAssociated(ApplicationPath, ".msg"))
            {
                chMSGFile.Enabled = false;
            }

            if (AM.IsAssociated(ApplicationPath, ".eml"))
            {
                chEMLFile.Enabled = false;
            }

            if (AM.IsAssociated(ApplicationPath, ".mbox"))
            {
                chUnRgstr.Enabled = false;
            }

            if (AM.IsAssociated(ApplicationPath, ".pst"))
            {
                chPSTFile.Enabled = false;
            }

            if (AM.IsAssociated(ApplicationPath, ".ost"))
            {
                checkOSTFile.Enabled = false;
            }

            if (AM.IsAssociated(ApplicationPath, ".mht"))
            {
                chMHTFile.Enabled = false;
            }

            if (AM.IsAssociated(ApplicationPath, ".mhtml"))
            {
                chMHTMLFile.Enabled = false;
            }
        }

        /// <summary>
        /// Applies the current choices, then disables Apply until a tracked box changes again.
        /// </summary>
        private void OnSaveClick(object sender, EventArgs e)
        {
            Save();
            SaveBtn.Enabled = false;
        }

        /// <summary>
        /// Runs on Load, after the constructor, and sets each box's tool tip to the ProgId that AM
        /// reports for its extension, so hovering shows which registration currently handles it.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            chMSGFile.ToolTip = AM.GetProgIdByExtension(".msg");
            chEMLFile.ToolTip = AM.GetProgIdByExtension(".eml");
            chUnRgstr.ToolTip = AM.GetProgIdByExtension(".mbox");
            chPSTFile.ToolTip = AM.GetProgIdByExtension(".pst");
            checkOSTFile.ToolTip = AM.GetProgIdByExtension(".ost");
            chMHTFile.ToolTip = AM.GetProgIdByExtension(".mht");
            chMHTMLFile.ToolTip = AM.GetProgIdByExtension(".mhtml");
        }

        /// <summary>
        /// Each CheckedChanged handler only enables Apply to mark the choices as unsaved;
        /// checkOSTFile shares chEMLXFile_CheckedChanged.
        /// </summary>
        private void chMSGFile_CheckedChanged(object sender, EventArgs e)
        {
            SaveBtn.Enabled = true;
        }

        private void chEMLFile_CheckedChanged(object sender, EventArgs e)
        {
            SaveBtn.Enabled = true;
        }

        private void chPSTFile_CheckedChanged(object sender, EventArgs e)
        {
            SaveBtn.Enabled = true;
        }

        /// <summary>
        /// Wired to OkBtn.Click, not to a check box. It runs before the OK DialogResult closes the
        /// form, so OK always writes the checked boxes, even after Apply.
        /// </summary>
        private void DontShowChk_CheckedChanged(object sender, EventArgs e)
        {
            Save();
        }

        private void chEMLXFile_CheckedChanged(object sender, EventArgs e)
        {
            SaveBtn.Enabled = true;
        }

        private void chMBOX_CheckedChanged(object sender, EventArgs e)
        {
            SaveBtn.Enabled = true;
        }

        /// <summary>
        /// Disposes the designer's component container, if there is one, before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and attaches the handlers. The buttons sit in panelControl1, which
        /// is docked to the bottom of the form.
        /// </summary>
        private void InitializeComponent()
        {
            chEMLFile = new DevExpress.XtraEditors.CheckEdit();
            chMSGFile = new DevExpress.XtraEditors.CheckEdit();
            CancelBtn = new DevExpress.XtraEditors.SimpleButton();
            SaveBtn = new DevExpress.XtraEditors.SimpleButton();
            OkBtn = new DevExpress.XtraEditors.SimpleButton();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            chInstallPrompt = new DevExpress.XtraEditors.CheckEdit();
            chPSTFile = new DevExpress.XtraEditors.CheckEdit();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            checkOSTFile = new DevExpress.XtraEditors.CheckEdit();
            chMHTFile = new DevExpress.XtraEditors.CheckEdit();
            chMHTMLFile = new DevExpress.XtraEditors.CheckEdit();
            chUnRgstr = new DevExpress.XtraEditors.CheckEdit();
            cEMLXFile = new DevExpress.XtraEditors.CheckEdit();
            chOLMFile = new DevExpress.XtraEditors.CheckEdit();

            ((System.ComponentModel.ISupportInitialize)chEMLFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chMSGFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chInstallPrompt.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chPSTFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)checkOSTFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chMHTFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chMHTMLFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chUnRgstr.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cEMLXFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chOLMFile.Properties).BeginInit();
            SuspendLayout();
            // 
            // chMSGFile
            // 
            chMSGFile.Location = new System.Drawing.Point(95, 95);
            chMSGFile.Margin = new Padding(3, 2, 3, 2);
            chMSGFile.Name = "chMSGFile";
            chMSGFile.Properties.Caption = "maldex-eml-document";
            chMSGFile.Size = new System.Drawing.Size(388, 20);
            chMSGFile.TabIndex = 1;
            chMSGFile.CheckedChanged += chMSGFile_CheckedChanged;
            // 
            // chEMLFile
            // 
            chEMLFile.Location = new System.Drawing.Point(95, 47);
            chEMLFile.Margin = new Padding(3, 2, 3, 2);
            chEMLFile.Name = "chEMLFile";
            chEMLFile.Properties.Caption = "maldex-emlx-document";
            chEMLFile.Size = new System.Drawing.Size(388, 20);
            chEMLFile.TabIndex = 2;
            chEMLFile.CheckedChanged += chEMLFile_CheckedChanged;
            // 
            // CancelBtn
            // 
            CancelBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CancelBtn.DialogResult = DialogResult.Cancel;
            CancelBtn.Location = new System.Drawing.Point(378, 13);
            CancelBtn.Margin = new Padding(3, 2, 3, 2);
            CancelBtn.Name = "CancelBtn";
            CancelBtn.Size = new System.Drawing.Size(89, 21);
            CancelBtn.TabIndex = 0;
            CancelBtn.Text = "&Cancel";
            // 
            // SaveBtn
            // 
            SaveBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            SaveBtn.Location = new System.Drawing.Point(283, 13);
            SaveBtn.Margin = new Padding(3, 2, 3, 2);
            SaveBtn.Name = "SaveBtn";
            SaveBtn.Size = new System.Drawing.Size(89, 21);
            SaveBtn.TabIndex = 3;
            SaveBtn.Text = "&Save";
            SaveBtn.Click += OnSaveClick;
            // 
            // OkBtn
            // 
            OkBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            OkBtn.DialogResult = DialogResult.OK;
            OkBtn.Location = new System.Drawing.Point(188, 13);
            OkBtn.Margin = new Padding(3, 2, 3, 2);
            OkBtn.Name = "OkBtn";
            OkBtn.Size = new System.Drawing.Size(89, 21);
            OkBtn.TabIndex = 4;
            OkBtn.Text = "O&k";
            OkBtn.Click += DontShowChk_CheckedChanged;
            // 
            // labelControl2
            // 
            labelControl2.Location = new System.Drawing.Point(58, 17);
            labelControl2.Margin = new Padding(3, 2, 3, 2);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new System.Drawing.Size(315, 13);
            labelControl2.TabIndex = 5;
            labelControl2.Text = "Set Windows to use Maldex for the associated file types:";
            // 
            // chInstallPrompt
            // 
            chInstallPrompt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            chInstallPrompt.Location = new System.Drawing.Point(13, 14);
            chInstallPrompt.Margin = new Padding(3, 2, 3, 2);
            chInstallPrompt.Name = "chInstallPrompt";
            chInstallPrompt.Properties.Caption = "Do not show this again (use the Settings Manager to change).";
            chInstallPrompt.Size = new System.Drawing.Size(171, 20);
            chInstallPrompt.TabIndex = 6;
            chInstallPrompt.Visible = false;
            // 
            // chPSTFile
            // 
            chPSTFile.Location = new System.Drawing.Point(95, 118);
            chPSTFile.Margin = new Padding(3, 2, 3, 2);
            chPSTFile.Name = "chPSTFile";
            chPSTFile.Properties.Caption = "maldex-pst-document";
            chPSTFile.Size = new System.Drawing.Size(388, 20);
            chPSTFile.TabIndex = 7;
            chPSTFile.CheckedChanged += chPSTFile_CheckedChanged;
            // 
            // labelControl6
            // 
            labelControl6.Appearance.Image = (System.Drawing.Image)global::Licensing.FileExtensions.M();
            labelControl6.Appearance.Options.UseImage = true;
            labelControl6.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            labelControl6.Location = new System.Drawing.Point(12, 6);
            labelControl6.Margin = new Padding(3, 2, 3, 2);
            labelControl6.Name = "labelControl6";
            labelControl6.Size = new System.Drawing.Size(43, 36);
            labelControl6.TabIndex = 8;
            // 
            // panelControl1
            // 
            panelControl1.Controls.Add(chInstallPrompt);
            panelControl1.Controls.Add(CancelBtn);
            panelControl1.Controls.Add(SaveBtn);
            panelControl1.Controls.Add(OkBtn);
            panelControl1.Dock = DockStyle.Bottom;
            panelControl1.Location = new System.Drawing.Point(0, 271);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(477, 46);
            panelControl1.TabIndex = 9;
            // 
            // checkOSTFile
            // 
            checkOSTFile.Location = new System.Drawing.Point(95, 141);
            checkOSTFile.Margin = new Padding(3, 2, 3, 2);
            checkOSTFile.Name = "checkOSTFile";
            checkOSTFile.Properties.Caption = "maldex-ost-document";
            checkOSTFile.Size = new System.Drawing.Size(388, 20);
            checkOSTFile.TabIndex = 10;
            checkOSTFile.CheckedChanged += chEMLXFile_CheckedChanged;
            // 
            // chMHTFile
            // 
            chMHTFile.Location = new System.Drawing.Point(95, 211);
            chMHTFile.Margin = new Padding(3, 2, 3, 2);
            chMHTFile.Name = "chMHTFile";
            chMHTFile.Properties.Caption = "maldex-mht-document";
            chMHTFile.Size = new System.Drawing.Size(388, 20);
            chMHTFile.TabIndex = 11;
            // 
            // chMHTMLFile
            // 
            chMHTMLFile.Location = new System.Drawing.Point(95, 234);
            chMHTMLFile.Margin = new Padding(3, 2, 3, 2);
            chMHTMLFile.Name = "chMHTMLFile";
            chMHTMLFile.Properties.Caption = "maldex-mhtml-document";
            chMHTMLFile.Size = new System.Drawing.Size(388, 20);
            chMHTMLFile.TabIndex = 12;
            // 
            // chUnRgstr
            // 
            chUnRgstr.Location = new System.Drawing.Point(95, 164);
            chUnRgstr.Margin = new Padding(3, 2, 3, 2);
            chUnRgstr.Name = "chUnRgstr";
            chUnRgstr.Properties.Caption = "maldex-mbox-document";
            chUnRgstr.Size = new System.Drawing.Size(388, 20);
            chUnRgstr.TabIndex = 13;
            chUnRgstr.CheckedChanged += chMBOX_CheckedChanged;
            // 
            // cEMLXFile
            // 
            cEMLXFile.Location = new System.Drawing.Point(95, 71);
            cEMLXFile.Margin = new Padding(3, 2, 3, 2);
            cEMLXFile.Name = "cEMLXFile";
            cEMLXFile.Properties.Caption = "maldex-msg-document";
            cEMLXFile.Size = new System.Drawing.Size(388, 20);
            cEMLXFile.TabIndex = 14;
            // 
            // chOLMFile
            // 
            chOLMFile.Location = new System.Drawing.Point(95, 188);
            chOLMFile.Margin = new Padding(3, 2, 3, 2);
            chOLMFile.Name = "chOLMFile";
            chOLMFile.Properties.Caption = "maldex-olm-document";
            chOLMFile.Size = new System.Drawing.Size(388, 20);
            chOLMFile.TabIndex = 15;
            // 
            // FileAssocSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(477, 317);
            Controls.Add(chOLMFile);
            Controls.Add(cEMLXFile);
            Controls.Add(chUnRgstr);
            Controls.Add(chMHTMLFile);
            Controls.Add(chMHTFile);
            Controls.Add(checkOSTFile);
            Controls.Add(panelControl1);
            Controls.Add(labelControl6);
            Controls.Add(chPSTFile);
            Controls.Add(labelControl2);
            Controls.Add(chEMLFile);
            Controls.Add(chMSGFile);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 2, 3, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FileAssocSettings";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Maldex Extension settings";
            Load += OnFormLoad;
            ((System.ComponentModel.ISupportInitialize)chEMLFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chMSGFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chInstallPrompt.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chPSTFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)checkOSTFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chMHTFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chMHTMLFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chUnRgstr.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cEMLXFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chOLMFile.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
