/*
 * The crash dialog: the error line, the log behind a "view report" button, and a "send report to
 * support" choice that NeedToSend reads after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaltenor.Forms
{
    public class CriticalErrorForm : BaseForm
    {
        /// <summary>
        /// Kept so ShowDialog can make the dialog modal to the window that raised the error.
        /// </summary>
        private readonly IWin32Window _owner;
        private readonly TextBox _log = new TextBox();
        private readonly CheckBox _send = new CheckBox();

        public CriticalErrorForm(IWin32Window owner, string line, string log)
        {
            _owner = owner;
            Text = Localizer.CrErr_UnhandledException;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            // 150 is the collapsed height. The log box starts at y = 150, just below it, so it
            // stays out of view until toggled.
            ClientSize = new Size(520, 150);

            var icon = new PictureBox { Image = Properties.Resources.CriticalError32x32, Location = new Point(12, 12), Size = new Size(32, 32) };
            var text = new Label { Text = line, Location = new Point(56, 12), Size = new Size(450, 48) };
            var view = new Button { Text = Localizer.CrErr_ViewReport, Location = new Point(56, 68), AutoSize = true };
            _send.Text = Localizer.CrErr_SendReport;
            _send.Location = new Point(56, 100);
            _send.AutoSize = true;
            // OK carries DialogResult.OK, so clicking it or pressing Enter (it is the
            // AcceptButton) closes the modal dialog.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(430, 110) };
            _log.Multiline = true;
            _log.ReadOnly = true;
            _log.ScrollBars = ScrollBars.Both;
            _log.Text = log;
            _log.Location = new Point(12, 150);
            _log.Size = new Size(496, 220);
            _log.Visible = false;
            view.Click += delegate
            {
                _log.Visible = !_log.Visible;
                // Each click flips the log box. The expanded height 382 is its top of 150 plus its
                // height of 220 plus a 12-pixel margin.
                ClientSize = new Size(520, _log.Visible ? 382 : 150);
            };
            Controls.AddRange(new Control[] { icon, text, view, _send, ok, _log });
            AcceptButton = ok;
        }

        /// <summary>True when the user asked to send the report.</summary>
        public bool NeedToSend
        {
            // Read after ShowDialog returns. A modal form is hidden, not disposed, on close, so
            // the check box still holds the choice.
            get { return _send.Checked; }
        }

        /// <summary>Shows the dialog modal to the owner given at construction.</summary>
        public new DialogResult ShowDialog()
        {
            // Because this hides rather than overrides ShowDialog, a call through a Form or
            // BaseForm reference skips the owner. With no owner it falls back to the parameterless
            // ShowDialog.
            return _owner != null ? base.ShowDialog(_owner) : base.ShowDialog();
        }
    }

    /// <summary>A modal prompt for one line of text.</summary>
    public class InputBoxForm : BaseForm
    {
        /// <summary>
        /// Public so Context.ShowInputBox can read the typed text after the dialog returns OK.
        /// </summary>
        public TextBox textBoxInput = new TextBox();

        public InputBoxForm(string formCaption, string textCaption)
        {
            Text = formCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 110);
            var label = new Label { Text = textCaption, Location = new Point(12, 12), Size = new Size(336, 20) };
            textBoxInput.Location = new Point(12, 36);
            textBoxInput.Size = new Size(336, 20);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 72) };
            var cancel = new Button { Text = Zaltenor.Toys.Localizer.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(273, 72) };
            Controls.AddRange(new Control[] { label, textBoxInput, ok, cancel });
            AcceptButton = ok;
            // Cancel sets DialogResult.Cancel and, as the CancelButton, also answers Esc, so the
            // caller gets a non-OK result and keeps its text.
            CancelButton = cancel;
        }
    }
}
