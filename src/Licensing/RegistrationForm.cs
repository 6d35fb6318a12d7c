/*
 * Runs the license dialog. The Load handler sets the localized captions and then calls
 * UpdateState, which reads LicenseManager and from it sets the key fields, the button states, the
 * purchase link and the status text. Activate and Release show a marquee bar and call
 * LicenseManager on the UI thread. Either way they show any exception in a message box and end in
 * UpdateState, which raises the static StateChanged event. The manual-activation check box toggles
 * the activation-key and machine-ID fields locally until a successful activation stores that
 * choice, and the proxy button copies a sub-dialog's values into application settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaltenor.MessageViewer.GUI;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using Zaltenor.MV;
using App.Localization;
using Localizer = Zaltenor.MV.Localizer;

namespace Licensing
{
	/// <summary>
	/// License dialog. Every action ends in UpdateState, so the controls always reflect
	/// LicenseManager's state rather than the last user input.
	/// </summary>
	internal class RegistrationForm : XtraForm
	{
		/// <summary>
		/// Has the same shape as EventHandler: subscribers receive the form whose UpdateState ran
		/// and a fresh, empty EventArgs.
		/// </summary>
		internal delegate void StateChangedHandler(object sender, EventArgs e);
		/// <summary>
		/// Backing field for the static event. It is null while nobody is subscribed, which is why
		/// UpdateState checks it before invoking.
		/// </summary>
		private static StateChangedHandler stateChanged;
		/// <summary>
		/// Stays null until ActivateButton_Click runs on this instance.
		/// </summary>
		private string serialKey;
		private IContainer components;
		private SimpleButton activateButton;
		private TextEdit serialKeyEdit;
		private LabelControl serialKeyLabel;
		private LabelControl iconLabel;
		private SimpleButton closeButton;
		private SimpleButton releaseButton;
		private LinkLabel buyLink;
		private CheckEdit manualActivationCheck;
		private LabelControl activationKeyLabel;
		private TextEdit activationKeyEdit;
		private LabelControl computerIdLabel;
		private TextEdit computerIdEdit;
		private MarqueeProgressBarControl progressBar;
		private GroupControl registrationGroup;
		private LabelControl statusLabel;

		private SimpleButton proxyButton;

		/// <summary>
		/// A static event, so subscribers are shared across all instances and stay referenced until
		/// they remove themselves.
		/// </summary>
		internal static event StateChangedHandler StateChanged
		{
			add
			{
				// Combine does not skip duplicates, so adding the same handler twice makes it run
				// twice per state change.
				stateChanged = (StateChangedHandler)Delegate.Combine(stateChanged, value);
			}
			remove
			{
				stateChanged = (StateChangedHandler)Delegate.Remove(stateChanged, value);
			}
		}

		internal RegistrationForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns null if Activate was never clicked on this instance, and otherwise the value
		/// from the most recent click.
		/// </summary>
		internal string GetSerialKey()
		{
			return serialKey;
		}

		private void UpdateState()
		{
			// RegistryFlag records whether the current license came from manual activation. Only a
			// successful activation sets it.
			bool flag = LicenseManager.RegistryFlag();
			_ = LicenseManager.ProductKey();
			manualActivationCheck.Checked = flag;
			activationKeyEdit.Properties.ReadOnly = !flag;
			activationKeyEdit.Visible = flag;
			computerIdEdit.Visible = flag;
			computerIdLabel.Visible = flag;
			activationKeyLabel.Visible = flag;
			// Read on every call but used only in the trial status text.
			int num = LicenseManager.DaysLeft();
			// An online-registered license locks the key fields and allows release. A manually
			// activated one keeps activation available and release disabled.
			releaseButton.Enabled = LicenseManager.State == LicenseState.Registered && !flag;
			activateButton.Enabled = LicenseManager.State != LicenseState.Registered || flag;
			serialKeyEdit.Properties.ReadOnly = LicenseManager.State == LicenseState.Registered && !flag;
			activationKeyEdit.Properties.ReadOnly = LicenseManager.State == LicenseState.Registered && !flag;
			// The purchase link shows whenever the state is anything but Registered, including
			// Expired.
			buyLink.Visible = LicenseManager.State != LicenseState.Registered;
			// Refreshed on every update even while the field is hidden, so ticking manual
			// activation shows the current machine ID at once.
			computerIdEdit.Text = LicenseManager.MachineId();
			if (LicenseManager.State == LicenseState.Registered)
			{
				serialKeyEdit.Text = LicenseManager.SerialKey();
				activationKeyEdit.Text = LicenseManager.ProductKey();
				statusLabel.Text = Localizer.Action_Registration_Success;
				// Hiding the check box once registered means the manual/online mode can only
				// change before registration.
				manualActivationCheck.Visible = false;
				registrationGroup.Text = StringTable.GetText44();
			}
			else
			{
				serialKeyEdit.Text = StringTable.GetText44();
				activationKeyEdit.Text = StringTable.GetText44();
				manualActivationCheck.Visible = true;
				if (LicenseState.Expired == LicenseManager.State)
				{
					statusLabel.Text = Zaltenor.LP.Localizer.LP_Form_Evaluation_Message2_1;
				}
				else
				{
					// Trial text, separator, then the remaining day count, e.g. "... 14" for 14
					// days.
					statusLabel.Text = Localizer.Form_About_LicTrial + StringTable.GetText103() + Convert.ToString(num);
				}
				// Puts back the caption that the registered branch replaced, in case the state
				// just dropped out of Registered.
				registrationGroup.Text = string.Format(Localizer.BarItemLoc_Registration_Desc, Application.ProductName);
			}
			// This also fires on the first load, not only after activation or release.
			if (stateChanged != null)
			{
				stateChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// No shown path sets DialogResult.OK, so callers learn the outcome from LicenseManager,
		/// not from this result.
		/// </summary>
		private void CloseButton_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void ReleaseButton_Click(object sender, EventArgs e)
		{
			// Only an explicit No cancels. Any other result proceeds with the release.
			if (XtraMessageBox.Show(Zaltenor.LP.Localizer.LP_Form_Registration_ReleaseLicenseSure, Zaltenor.LP.Localizer.LP_Form_Registration_ReleaseLicense, MessageBoxButtons.YesNo) != DialogResult.No)
			{
				// The license calls run on the UI thread. Showing, refreshing and pumping messages
				// lets the marquee appear before the call blocks. DoEvents can also dispatch other
				// queued input meanwhile.
				progressBar.Show();
				progressBar.Refresh();
				Application.DoEvents();
				try
				{
					LicenseManager.CheckLicense(false);
				}
				catch (Exception ex)
				{
					// The caught exception is the only format argument, and the dialog stays open
					// afterwards.
					XtraMessageBox.Show(this, string.Format(Localizer.RegistrationForm_simpleButtonRelease_Click_, ex), Localizer.RegistrationForm_simpleButtonRelease_Click_Release_License_Error);
				}
				// Runs after both success and a caught failure, so the bar never stays visible and
				// the controls resync either way.
				progressBar.Hide();
				UpdateState();
			}
		}

		private void BuyLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			LicenseManager.OpenPurchasePage();
		}

		/// <summary>
		/// The captions set here replace the designer texts from InitializeComponent. UpdateState
		/// must come last because it overwrites the group caption when registered.
		/// </summary>
		private void RegistrationForm_Load(object sender, EventArgs e)
		{
			Text = Localizer.BarItemLoc_Registration;
			registrationGroup.Text = string.Format(Localizer.BarItemLoc_Registration_Desc, Application.ProductName);
			serialKeyLabel.Text = Zaltenor.LP.Localizer.LP_Form_Registration_SerialKey;
			releaseButton.Text = Zaltenor.LP.Localizer.LP_Form_Registration_ReleaseLicense;
			proxyButton.Text = Zaltenor.LP.Localizer.LP_Form_Registration_SetupProxy;
			activateButton.Text = Localizer.Activate;
			closeButton.Text = Zaltenor.Toys.Localizer.Close;
			buyLink.Text = string.Format(Zaltenor.LP.Localizer.LP_Form_Evaluation_BuyLink, Application.ProductName);
			UpdateState();
		}

		/// <summary>
		/// This changes visibility only. The stored RegistryFlag is untouched until an activation
		/// succeeds, and UpdateState resets the check box from it.
		/// </summary>
		private void ManualActivationCheck_CheckedChanged(object sender, EventArgs e)
		{
			// Mirrors the visibility block in UpdateState, but leaves the serial-key field and the
			// buttons alone.
			bool flag = manualActivationCheck.Checked;
			activationKeyEdit.Properties.ReadOnly = !flag;
			activationKeyEdit.Visible = flag;
			computerIdEdit.Visible = flag;
			computerIdLabel.Visible = flag;
			activationKeyLabel.Visible = flag;
		}

		private void ActivateButton_Click(object sender, EventArgs e)
		{
			// Over-long input is cut before trimming.
			if (serialKeyEdit.Text.Length > 200)
			{
				serialKeyEdit.Text = serialKeyEdit.Text.Substring(0, 199);
			}
			// GetSerialKey returns this trimmed copy after the dialog closes.
			serialKey = serialKeyEdit.Text.Trim();
			progressBar.Show();
			progressBar.Refresh();
			Application.DoEvents();
			try
			{
				bool flag = false;
				// Read before the call because UpdateState later resets the check box from the
				// stored flag.
				bool flag2 = manualActivationCheck.Checked;
				// Manual mode passes the activation key as well. Otherwise only the serial key is
				// sent.
				flag = ((!flag2) ? LicenseManager.TryRegister(serialKeyEdit.Text) : LicenseManager.TryRegister(serialKeyEdit.Text, activationKeyEdit.Text));
				if (flag)
				{
					// Manual mode is remembered only on success, so a failed attempt keeps the
					// previous UI mode.
					LicenseManager.RegistryFlag(flag2);
				}
			}
			catch (Exception ex)
			{
				// A failed activation that throws still falls through to UpdateState. A false
				// return shows no message and changes only what UpdateState reads back.
				XtraMessageBox.Show(this, string.Format(Localizer.RegistrationForm__bt_registration_Click_, ex), Localizer.RegistrationForm__bt_registration_Click_Activation_Error);
			}
			progressBar.Hide();
			UpdateState();
		}

		private void ProxyButton_Click(object sender, EventArgs e)
		{
			var setupProxyDialog = new SetupProxyDialog();
			// Proxy settings are written only when the dialog returns OK. Cancel leaves the
			// previous values.
			if (setupProxyDialog.ShowDialog(this) == DialogResult.OK)
			{
				// Values are read from the dialog's public controls after it closes. Saving
				// happens here, not inside SetupProxyDialog.
				Zaltenor.MV.AppContext.Settings.ActivationProxyEnabled = setupProxyDialog.proxyEnabledCheck.Checked;
				Zaltenor.MV.AppContext.Settings.ActivationProxyHost = setupProxyDialog.proxyHostEdit.Text;
				Zaltenor.MV.AppContext.Settings.ActivationProxyUser = setupProxyDialog.proxyUserEdit.Text;
				Zaltenor.MV.AppContext.Settings.ActivationProxyPassword = setupProxyDialog.proxyPasswordEdit.Text;
			}
		}

		/// <summary>
		/// components is disposed only when set. The controls are released through base.Dispose as
		/// children of the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. BeginInit and SuspendLayout hold back initialization and layout until
		/// every property is set, and EndInit and ResumeLayout apply them together. Control names
		/// and default texts come from StringTable, and RegistrationForm_Load replaces most visible
		/// texts. Only progressBar starts hidden. It is added to the group after its input
		/// controls, and it sits below them, at the y-position 257.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(RegistrationForm));
			activateButton = new SimpleButton();
			serialKeyEdit = new TextEdit();
			serialKeyLabel = new LabelControl();
			iconLabel = new LabelControl();
			closeButton = new SimpleButton();
			releaseButton = new SimpleButton();
			buyLink = new LinkLabel();
			manualActivationCheck = new CheckEdit();
			activationKeyLabel = new LabelControl();
			activationKeyEdit = new TextEdit();
			computerIdLabel = new LabelControl();
			computerIdEdit = new TextEdit();
			progressBar = new MarqueeProgressBarControl();
			registrationGroup = new GroupControl();
			proxyButton = new SimpleButton();
			statusLabel = new LabelControl();
			((ISupportInitialize)serialKeyEdit.Properties).BeginInit();
			((ISupportInitialize)manualActivationCheck.Properties).BeginInit();
			((ISupportInitialize)activationKeyEdit.Properties).BeginInit();
			((ISupportInitialize)computerIdEdit.Properties).BeginInit();
			((ISupportInitialize)progressBar.Properties).BeginInit();
			((ISupportInitialize)registrationGroup).BeginInit();
			registrationGroup.SuspendLayout();
			SuspendLayout();
			activateButton.Location = new System.Drawing.Point(311, 133);
			activateButton.Name = StringTable.GetText104();
			activateButton.Size = new System.Drawing.Size(135, 23);
			activateButton.TabIndex = 1;
			activateButton.Text = StringTable.GetText105();
			activateButton.Click += new System.EventHandler(ActivateButton_Click);
			serialKeyEdit.Location = new System.Drawing.Point(135, 100);
			serialKeyEdit.Name = StringTable.GetText106();
			serialKeyEdit.Size = new System.Drawing.Size(311, 20);
			serialKeyEdit.TabIndex = 0;
			serialKeyLabel.Location = new System.Drawing.Point(9, 103);
			serialKeyLabel.Name = StringTable.GetText107();
			serialKeyLabel.Size = new System.Drawing.Size(78, 13);
			serialKeyLabel.TabIndex = 2;
			serialKeyLabel.Text = StringTable.GetText108();
			iconLabel.Appearance.Image = LocalizedResources.Image01;
			iconLabel.AutoSizeMode = LabelAutoSizeMode.None;
			iconLabel.Location = new System.Drawing.Point(15, 35);
			iconLabel.Name = StringTable.GetText109();
			iconLabel.Size = new System.Drawing.Size(32, 32);
			iconLabel.TabIndex = 4;
			closeButton.Location = new System.Drawing.Point(365, 319);
			closeButton.Name = StringTable.GetText110();
			closeButton.Size = new System.Drawing.Size(110, 23);
			closeButton.TabIndex = 5;
			closeButton.Text = StringTable.GetText111();
			closeButton.Click += new System.EventHandler(CloseButton_Click);
			releaseButton.Location = new System.Drawing.Point(27, 133);
			releaseButton.Name = StringTable.GetText112();
			releaseButton.Size = new System.Drawing.Size(135, 23);
			releaseButton.TabIndex = 6;
			releaseButton.Text = StringTable.GetText113();
			releaseButton.Click += new System.EventHandler(ReleaseButton_Click);
			buyLink.AutoSize = true;
			buyLink.Location = new System.Drawing.Point(104, 74);
			buyLink.Name = StringTable.GetText114();
			buyLink.Size = new System.Drawing.Size(255, 13);
			buyLink.TabIndex = 9;
			buyLink.TabStop = true;
			buyLink.Text = StringTable.GetText115();
			buyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(BuyLink_LinkClicked);
			manualActivationCheck.Location = new System.Drawing.Point(100, 166);
			manualActivationCheck.Name = StringTable.GetText116();
			manualActivationCheck.Properties.Caption = StringTable.GetText117();
			manualActivationCheck.Size = new System.Drawing.Size(347, 19);
			manualActivationCheck.TabIndex = 19;
			manualActivationCheck.CheckedChanged += new System.EventHandler(ManualActivationCheck_CheckedChanged);
			activationKeyLabel.Location = new System.Drawing.Point(18, 226);
			activationKeyLabel.Name = StringTable.GetText118();
			activationKeyLabel.Size = new System.Drawing.Size(59, 13);
			activationKeyLabel.TabIndex = 18;
			activationKeyLabel.Text = StringTable.GetText119();
			activationKeyEdit.Location = new System.Drawing.Point(102, 223);
			activationKeyEdit.Name = StringTable.GetText120();
			activationKeyEdit.Size = new System.Drawing.Size(345, 20);
			activationKeyEdit.TabIndex = 17;
			computerIdLabel.Location = new System.Drawing.Point(18, 200);
			computerIdLabel.Name = StringTable.GetText121();
			computerIdLabel.Size = new System.Drawing.Size(54, 13);
			computerIdLabel.TabIndex = 16;
			computerIdLabel.Text = StringTable.GetText122();
			computerIdEdit.Location = new System.Drawing.Point(102, 197);
			computerIdEdit.Name = StringTable.GetText123();
			computerIdEdit.Properties.ReadOnly = true;
			computerIdEdit.Size = new System.Drawing.Size(345, 20);
			computerIdEdit.TabIndex = 15;
			progressBar.EditValue = 0;
			progressBar.Location = new System.Drawing.Point(102, 257);
			progressBar.Name = StringTable.GetText124();
			progressBar.Size = new System.Drawing.Size(345, 18);
			progressBar.TabIndex = 14;
			progressBar.Visible = false;
			registrationGroup.Controls.Add(proxyButton);
			registrationGroup.Controls.Add(statusLabel);
			registrationGroup.Controls.Add(iconLabel);
			registrationGroup.Controls.Add(manualActivationCheck);
			registrationGroup.Controls.Add(activationKeyLabel);
			registrationGroup.Controls.Add(buyLink);
			registrationGroup.Controls.Add(activationKeyEdit);
			registrationGroup.Controls.Add(serialKeyEdit);
			registrationGroup.Controls.Add(computerIdLabel);
			registrationGroup.Controls.Add(activateButton);
			registrationGroup.Controls.Add(computerIdEdit);
			registrationGroup.Controls.Add(serialKeyLabel);
			registrationGroup.Controls.Add(progressBar);
			registrationGroup.Controls.Add(releaseButton);
			registrationGroup.Location = new System.Drawing.Point(12, 12);
			registrationGroup.Name = StringTable.GetText125();
			registrationGroup.Size = new System.Drawing.Size(463, 289);
			registrationGroup.TabIndex = 42;
			registrationGroup.Text = StringTable.GetText126();
			proxyButton.Location = new System.Drawing.Point(169, 133);
			proxyButton.Name = StringTable.GetText127();
			proxyButton.Size = new System.Drawing.Size(135, 23);
			proxyButton.TabIndex = 21;
			proxyButton.Text = StringTable.GetText128();
			proxyButton.Click += new System.EventHandler(ProxyButton_Click);
			statusLabel.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
			statusLabel.AutoSizeMode = LabelAutoSizeMode.None;
			statusLabel.Location = new System.Drawing.Point(102, 35);
			statusLabel.Name = StringTable.GetText129();
			statusLabel.Size = new System.Drawing.Size(345, 36);
			statusLabel.TabIndex = 20;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(487, 354);
			Controls.Add(registrationGroup);
			Controls.Add(closeButton);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject(StringTable.GetText130());
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = StringTable.GetText131();
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = StringTable.GetText131();
			Load += new System.EventHandler(RegistrationForm_Load);
			((ISupportInitialize)serialKeyEdit.Properties).EndInit();
			((ISupportInitialize)manualActivationCheck.Properties).EndInit();
			((ISupportInitialize)activationKeyEdit.Properties).EndInit();
			((ISupportInitialize)computerIdEdit.Properties).EndInit();
			((ISupportInitialize)progressBar.Properties).EndInit();
			((ISupportInitialize)registrationGroup).EndInit();
			registrationGroup.ResumeLayout(false);
			registrationGroup.PerformLayout();
			ResumeLayout(false);
		}
	}
}
