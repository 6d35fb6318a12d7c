/*
 * Builds a fixed-size modal form entirely in code: a check box that turns the proxy on, and three
 * text boxes for host, user and password. The constructor fills the controls from
 * AppContext.Settings when they exist, then calls UpdateEnabled so the text boxes are enabled
 * exactly when the box is checked, both at start and after each change. The form saves nothing
 * itself. The fields are internal so the caller can read them after the form closes. OK and Cancel
 * set DialogResult and also answer Enter and Esc.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaltenor.MV;
using LP = Zaltenor.LP;

namespace Zaltenor.MessageViewer.GUI
{
    /// <summary>
    /// The proxy for the licence activation: whether to use one, its host, user and password.
    /// It opens with the stored settings; the registration dialog stores what it returns with OK.
    /// </summary>
    internal class SetupProxyDialog : Form
    {
        /// <summary>
        /// Internal so the caller can read the entered values once ShowDialog returns.
        /// </summary>
        internal readonly CheckBox proxyEnabledCheck;
        internal readonly TextBox proxyHostEdit;
        internal readonly TextBox proxyUserEdit;
        internal readonly TextBox proxyPasswordEdit;

        internal SetupProxyDialog()
        {
            Text = LP.Localizer.LP_Form_Proxy_Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 170);

            proxyEnabledCheck = new CheckBox { Text = LP.Localizer.LP_Form_Proxy_UseProxy, Location = new Point(12, 12), Size = new Size(336, 22) };
            proxyHostEdit = new TextBox { Location = new Point(120, 42), Size = new Size(228, 22) };
            proxyUserEdit = new TextBox { Location = new Point(120, 70), Size = new Size(228, 22) };
            // Masks the password on screen; the Text property still holds the plain value.
            proxyPasswordEdit = new TextBox { Location = new Point(120, 98), Size = new Size(228, 22), UseSystemPasswordChar = true };
            Button okButton = new Button { Text = Zaltenor.MV.Localizer.Button_OK, DialogResult = DialogResult.OK, Location = new Point(172, 132), Size = new Size(84, 28) };
            Button cancelButton = new Button { Text = Zaltenor.MV.Localizer.Button_Cancel, DialogResult = DialogResult.Cancel, Location = new Point(264, 132), Size = new Size(84, 28) };
            Controls.AddRange(new Control[]
            {
                proxyEnabledCheck,
                new Label { Text = LP.Localizer.LP_Form_Proxy_Host, Location = new Point(12, 45), Size = new Size(104, 20) }, proxyHostEdit,
                new Label { Text = LP.Localizer.LP_Form_Proxy_User, Location = new Point(12, 73), Size = new Size(104, 20) }, proxyUserEdit,
                new Label { Text = LP.Localizer.LP_Form_Proxy_Password, Location = new Point(12, 101), Size = new Size(104, 20) }, proxyPasswordEdit,
                okButton, cancelButton
            });
            AcceptButton = okButton;
            CancelButton = cancelButton;

            // The handler is attached before the settings are loaded, so setting Checked to true
            // from the settings already runs UpdateEnabled.
            proxyEnabledCheck.CheckedChanged += (s, e) => UpdateEnabled();
            // Without settings, the check box stays unchecked and the text boxes stay empty.
            if (AppContext.Settings != null)
            {
                proxyEnabledCheck.Checked = AppContext.Settings.ActivationProxyEnabled;
                proxyHostEdit.Text = AppContext.Settings.ActivationProxyHost;
                proxyUserEdit.Text = AppContext.Settings.ActivationProxyUser;
                proxyPasswordEdit.Text = AppContext.Settings.ActivationProxyPassword;
            }
            // Still needed: if Checked stays false, no change event fires and the boxes would keep
            // their default enabled state.
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            proxyHostEdit.Enabled = proxyUserEdit.Enabled = proxyPasswordEdit.Enabled = proxyEnabledCheck.Checked;
        }
    }
}
