/*
 * Small dialogs of the export. GetFileNameDialog asks for a file name when the naming schema gives
 * an empty one: OK saves under the typed name, Ignore skips the message, Abort stops the export.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zaltenor.Export
{
    public static class MessageCenter
    {
        public class GetFileNameDialog : Form
        {
            private readonly TextBox textBox;

            public GetFileNameDialog()
            {
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                MinimizeBox = false;
                MaximizeBox = false;
                ClientSize = new Size(460, 190);

                Label desc = new Label { Text = Localizer.GetFileNameDialog_Desc + Localizer.GetFileNameDialog_Solution, Location = new Point(10, 10), Size = new Size(440, 100) };
                textBox = new TextBox { Location = new Point(10, 115), Size = new Size(440, 20) };
                Button ok = new Button { Text = Localizer.Button_OK, DialogResult = DialogResult.OK, Location = new Point(210, 150), Size = new Size(75, 25) };
                Button ignore = new Button { Text = Localizer.Button_Ignore, DialogResult = DialogResult.Ignore, Location = new Point(293, 150), Size = new Size(75, 25) };
                Button abort = new Button { Text = Localizer.Button_Abort, DialogResult = DialogResult.Abort, Location = new Point(376, 150), Size = new Size(75, 25) };
                Controls.AddRange(new Control[] { desc, textBox, ok, ignore, abort });
                AcceptButton = ok;
            }

            public string FileName
            {
                get { return textBox.Text; }
                set { textBox.Text = value; }
            }
        }
    }
}
