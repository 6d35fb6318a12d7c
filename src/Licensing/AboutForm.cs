using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Zaltenor.Forms;
using Zaltenor.Toys;
using Zaltenor.MV;
using App.Localization;
using log4net;
namespace Licensing
{
    internal class AboutForm : BaseForm
    {
        /// <summary>
        /// Created once for the type by the static constructor at the end of the class.
        /// </summary>
        private static readonly ILog log;
        private IContainer components;
        private LabelControl versionLabel;
        private LabelControl licenseLabel;
        private LabelControl noticeLabel;
        private LinkLabel websiteLink;
        private LabelControl copyrightLabel;
        private LabelControl descriptionLabel;
        private SimpleButton supportButton;
        private SimpleButton closeButton;
        private LabelControl thanksLabel;
        private RtfEditor creditsBox;

        /// <summary>
        /// Reads the attribute from the assembly that contains this code, not from the host
        /// executable. When no AssemblyCopyrightAttribute is present it falls back to a
        /// string-table entry, so the label is never left empty by a missing attribute.
        /// </summary>
        internal string GetCopyright()
        {
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (attributes.Length == 0)
            {
                return StringTable.GetText44();
            }
            return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
        }

        internal AboutForm()
        {
            this.InitializeComponent();
            this.copyrightLabel.Text = this.GetCopyright();
        }

        private void AboutForm_Load(object sender, EventArgs e)
        {
            this.UpdateLicenseInfo();
            this.creditsBox.Rtf = LocalizedResources.Text02();
        }

        protected override void _UpdateLocalization()
        {
            this.UpdateLicenseInfo();
            // The localized label is concatenated with a fixed string-table suffix, so only the
            // first part changes with the language.
            this.websiteLink.Text = Zaltenor.MV.Localizer.Form_About_VisitSite + StringTable.Lg();
            this.supportButton.Text = Zaltenor.MV.Localizer.Form_About_ContactSupport;
            // Application.ProductName fills the {0} placeholder in the localized format strings
            // here and in the description below.
            this.thanksLabel.Text = string.Format(Zaltenor.MV.Localizer.Form_About_Thanks, Application.ProductName);
            this.descriptionLabel.Text = string.Format(Zaltenor.MV.Localizer.Form_About_ProductDescription, Application.ProductName);
        }

        /// <summary>
        /// Builds the version line and the license line, and assigns both labels only at the end.
        /// The license line has three branches: Licensed shows the serial key, or a fallback string
        /// when the key is null or empty; Trial shows the remaining days; every other state shows
        /// the expired text. For example, a trial with DaysLeft() returning 12 produces
        /// Form_About_LicTrial, then a separator, then "12".
        /// </summary>
        private void UpdateLicenseInfo()
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this picks one of two
            // suffixes for the version text.
            string platform = ((IntPtr.Size == 8) ? StringTable.Lh() : StringTable.LH());
            string versionText = Zaltenor.MV.Localizer.Form_About_Version + StringTable.GetText103() + Application.ProductVersion + platform;
            string licenseText = string.Empty;
            LicenseState state = LicenseManager.GetState();
            if (state == LicenseState.Licensed)
            {
                licenseText = Zaltenor.MV.Localizer.Form_About_License + StringTable.GetText103();
                if (string.IsNullOrEmpty(LicenseManager.SerialKey()))
                {
                    licenseText += StringTable.LI();
                }
                else
                {
                    licenseText += LicenseManager.SerialKey();
                }
            }
            else
            {
                if (state == LicenseState.Trial)
                {
                    int daysLeft = LicenseManager.DaysLeft();
                    // licenseText is still empty at this point, so the concatenation begins with
                    // the trial label.
                    licenseText = licenseText + Zaltenor.MV.Localizer.Form_About_LicTrial + StringTable.GetText51() + daysLeft.ToString();
                }
                else
                {
                    // Covers every state other than Licensed and Trial, including any value added
                    // to LicenseState later.
                    licenseText += Zaltenor.MV.Localizer.Form_About_LicExpired;
                }
            }
            this.versionLabel.Text = versionText;
            this.licenseLabel.Text = licenseText;
        }

        private void WebsiteLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start can throw, for example when no program handles the target. The
            // exception is logged at Error level instead of propagating.
            try
            {
                Process.Start(StringTable.Li());
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, true, ErrorLevel.Error);
            }
        }

        private void SupportButton_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(StringTable.LJ());
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, true, ErrorLevel.Error);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Also reached through Escape, because this button is the form's CancelButton and
            // CloseByEscape is set.
            base.Close();
        }

        private void CreditsBox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                // Opens whatever link text the RTF content holds, so the links are set by the
                // credits RTF loaded in AboutForm_Load.
                Process.Start(e.LinkText);
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, true, ErrorLevel.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a borderless 450x350 dialog over a centered background image, using fixed pixel
        /// positions. AutoScaleMode.None means these positions do not scale with DPI. The notice,
        /// thanks and credits controls start hidden. The texts set here are placeholders: the
        /// constructor, Load and localization replace the visible ones.
        /// </summary>
        private void InitializeComponent()
        {
            this.versionLabel = new LabelControl();
            this.licenseLabel = new LabelControl();
            this.noticeLabel = new LabelControl();
            this.websiteLink = new LinkLabel();
            this.copyrightLabel = new LabelControl();
            this.descriptionLabel = new LabelControl();
            this.supportButton = new SimpleButton();
            this.closeButton = new SimpleButton();
            this.thanksLabel = new LabelControl();
            this.creditsBox = new RtfEditor();
            base.SuspendLayout();
            this.versionLabel.Appearance.ForeColor = Color.White;
            this.versionLabel.AutoSizeMode = LabelAutoSizeMode.None;
            this.versionLabel.Location = new Point(21, 105);
            this.versionLabel.Name = StringTable.Lj();
            this.versionLabel.Size = new Size(395, 18);
            this.versionLabel.TabIndex = 0;
            this.versionLabel.Text = StringTable.LK();
            this.licenseLabel.Appearance.ForeColor = Color.White;
            this.licenseLabel.AutoSizeMode = LabelAutoSizeMode.None;
            this.licenseLabel.Location = new Point(21, 171);
            this.licenseLabel.Name = StringTable.GetText109();
            this.licenseLabel.Size = new Size(395, 18);
            this.licenseLabel.TabIndex = 1;
            this.licenseLabel.Text = StringTable.Lk();
            this.noticeLabel.AllowHtmlString = true;
            this.noticeLabel.Appearance.ForeColor = Color.White;
            this.noticeLabel.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            this.noticeLabel.AutoSizeMode = LabelAutoSizeMode.None;
            this.noticeLabel.Location = new Point(21, 277);
            this.noticeLabel.Name = StringTable.LL();
            this.noticeLabel.Size = new Size(417, 36);
            this.noticeLabel.TabIndex = 2;
            this.noticeLabel.Text = StringTable.Ll();
            this.noticeLabel.Visible = false;
            this.websiteLink.ActiveLinkColor = Color.White;
            this.websiteLink.AutoEllipsis = true;
            this.websiteLink.BackColor = Color.Transparent;
            this.websiteLink.ForeColor = Color.White;
            this.websiteLink.LinkColor = Color.White;
            this.websiteLink.Location = new Point(18, 201);
            this.websiteLink.Name = StringTable.LM();
            this.websiteLink.Size = new Size(408, 18);
            this.websiteLink.TabIndex = 3;
            this.websiteLink.TabStop = true;
            this.websiteLink.Text = StringTable.Lm();
            this.websiteLink.VisitedLinkColor = Color.White;
            this.websiteLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.WebsiteLink_LinkClicked);
            this.copyrightLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.copyrightLabel.Appearance.ForeColor = Color.White;
            this.copyrightLabel.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            this.copyrightLabel.AutoSizeMode = LabelAutoSizeMode.None;
            this.copyrightLabel.Location = new Point(21, 319);
            this.copyrightLabel.Name = StringTable.LN();
            this.copyrightLabel.Size = new Size(219, 19);
            this.copyrightLabel.TabIndex = 5;
            this.copyrightLabel.Text = StringTable.Ln();
            this.descriptionLabel.Appearance.ForeColor = Color.White;
            this.descriptionLabel.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            this.descriptionLabel.AutoSizeMode = LabelAutoSizeMode.None;
            this.descriptionLabel.Location = new Point(21, 129);
            this.descriptionLabel.Name = StringTable.LO();
            this.descriptionLabel.Size = new Size(405, 36);
            this.descriptionLabel.TabIndex = 6;
            this.descriptionLabel.Text = StringTable.Lo();
            this.supportButton.Location = new Point(21, 227);
            this.supportButton.Name = StringTable.LP();
            this.supportButton.Size = new Size(123, 23);
            this.supportButton.TabIndex = 7;
            this.supportButton.TabStop = false;
            this.supportButton.Text = StringTable.Lp();
            this.supportButton.Click += new EventHandler(this.SupportButton_Click);
            this.closeButton.BackgroundImageLayout = ImageLayout.Center;
            this.closeButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Image = LocalizedResources.Image02();
            this.closeButton.ImageLocation = ImageLocation.MiddleLeft;
            this.closeButton.Location = new Point(425, 7);
            this.closeButton.Name = StringTable.LQ();
            this.closeButton.Size = new Size(19, 19);
            this.closeButton.TabIndex = 8;
            this.closeButton.Click += new EventHandler(this.CloseButton_Click);
            this.thanksLabel.AllowHtmlString = true;
            this.thanksLabel.Appearance.ForeColor = Color.White;
            this.thanksLabel.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            this.thanksLabel.AutoSizeMode = LabelAutoSizeMode.None;
            this.thanksLabel.Location = new Point(21, 261);
            this.thanksLabel.Name = StringTable.Lq();
            this.thanksLabel.Size = new Size(417, 18);
            this.thanksLabel.TabIndex = 9;
            this.thanksLabel.Text = StringTable.LR();
            this.thanksLabel.Visible = false;
            this.creditsBox.BorderStyle = BorderStyle.None;
            this.creditsBox.Cursor = Cursors.Default;
            this.creditsBox.ForeColor = Color.White;
            this.creditsBox.Location = new Point(20, 281);
            this.creditsBox.Name = StringTable.Lr();
            this.creditsBox.ReadOnly = true;
            this.creditsBox.ScrollBars = RichTextBoxScrollBars.None;
            this.creditsBox.Size = new Size(405, 29);
            this.creditsBox.TabIndex = 11;
            this.creditsBox.TabStop = false;
            this.creditsBox.Text = StringTable.LS();
            this.creditsBox.Visible = false;
            this.creditsBox.LinkClicked += new LinkClickedEventHandler(this.CreditsBox_LinkClicked);
            base.AutoScaleMode = AutoScaleMode.None;
            base.BackgroundImageLayoutStore = ImageLayout.Center;
            base.BackgroundImageStore = LocalizedResources.Image22();
            base.CancelButton = this.closeButton;
            base.ClientSize = new Size(450, 350);
            base.CloseByEscape = true;
            base.ControlBox = false;
            base.Controls.Add(this.creditsBox);
            base.Controls.Add(this.thanksLabel);
            base.Controls.Add(this.closeButton);
            base.Controls.Add(this.supportButton);
            base.Controls.Add(this.descriptionLabel);
            base.Controls.Add(this.copyrightLabel);
            base.Controls.Add(this.websiteLink);
            base.Controls.Add(this.noticeLabel);
            base.Controls.Add(this.licenseLabel);
            base.Controls.Add(this.versionLabel);
            this.DoubleBuffered = true;
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = StringTable.Ls();
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = StringTable.Ls();
            base.Load += new EventHandler(this.AboutForm_Load);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Runs once, before the first use of AboutForm.
        /// </summary>
        static AboutForm()
        {
            log = LogManager.GetLogger(typeof(AboutForm));
        }
    }
    /// <summary>
    /// RichTextBox that tries to create its window with a different window class.
    /// </summary>
    internal class RtfEditor : System.Windows.Forms.RichTextBox
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string path);
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams createParams = base.CreateParams;
                // Runs every time CreateParams is read. If the library fails to load, LoadLibrary
                // returns zero and the base parameters are returned unchanged, so the control
                // still works as a plain RichTextBox.
                if (LoadLibrary(StringTable.LT()) != System.IntPtr.Zero)
                {
                    // The style bit and the class name change only together, and only when the
                    // library is loaded.
                    createParams.ExStyle |= 32;
                    createParams.ClassName = StringTable.Lt();
                }
                return createParams;
            }
        }
    }
}
