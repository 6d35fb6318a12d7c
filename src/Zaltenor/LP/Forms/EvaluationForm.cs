using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Zaltenor.LP.Forms
{
    /// <summary>
    /// Shown at the start while the program is not licensed: the message, the days left and a
    /// link to buy. Register closes it with OK (the caller then opens the registration), Continue
    /// with Cancel.
    /// </summary>
    public class EvaluationForm : Form
    {
        private readonly LicenseType licenseType;
        private readonly string buyUrl;
        private readonly int daysLeft;
        private readonly bool allowContinue;

        internal readonly Label messageLabel;
        internal readonly Label daysLabel;
        internal readonly LinkLabel buyLink;
        internal readonly Button registerButton;
        internal readonly Button continueButton;

        /// <param name="licenseType">evaluation or subscription</param>
        /// <param name="message">the text shown</param>
        /// <param name="buyUrl">the purchase page</param>
        /// <param name="daysLeft">days left of the trial</param>
        /// <param name="icon">the picture shown, or null</param>
        /// <param name="allowContinue">whether the program may go on without registering</param>
        public EvaluationForm(LicenseType licenseType, string message, string buyUrl, int daysLeft, Image icon, bool allowContinue)
        {
            this.licenseType = licenseType;
            this.buyUrl = buyUrl;
            this.daysLeft = daysLeft;
            this.allowContinue = allowContinue;

            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 190);

            PictureBox picture = new PictureBox { Image = icon, Location = new Point(12, 12), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom };
            messageLabel = new Label { Text = message, Location = new Point(72, 12), Size = new Size(336, 70) };
            daysLabel = new Label
            {
                Text = string.Format(Localizer.LP_Form_Evaluation_DaysLeft, Math.Max(0, daysLeft)),
                Location = new Point(72, 86),
                Size = new Size(336, 20),
                Visible = licenseType == LicenseType.Subscription
            };
            buyLink = new LinkLabel { Location = new Point(72, 112), Size = new Size(336, 20), Enabled = !string.IsNullOrEmpty(buyUrl) };
            buyLink.LinkClicked += OnBuyLinkClicked;
            registerButton = new Button { Text = Localizer.LP_Form_Evaluation_Register, DialogResult = DialogResult.OK, Location = new Point(212, 150), Size = new Size(96, 28) };
            continueButton = new Button { Text = Localizer.LP_Form_Evaluation_Continue, DialogResult = DialogResult.Cancel, Location = new Point(312, 150), Size = new Size(96, 28), Enabled = allowContinue };
            Controls.AddRange(new Control[] { picture, messageLabel, daysLabel, buyLink, registerButton, continueButton });
            AcceptButton = registerButton;
            CancelButton = continueButton;
            ProductName = Application.ProductName;
        }

        /// <summary>
        /// The product named in the title and the buy link.
        /// </summary>
        public new string ProductName
        {
            get { return Text; }
            set
            {
                Text = value;
                buyLink.Text = string.Format(Localizer.LP_Form_Evaluation_BuyLink, value);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Without leave to go on, only Register closes the form.
            if (!allowContinue && DialogResult != DialogResult.OK && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private void OnBuyLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(buyUrl);
        }
    }
}
