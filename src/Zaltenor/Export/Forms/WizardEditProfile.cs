/*
 * Creates a new export profile: the editor rows on a new profile that starts from the default
 * profile, with Finish and Cancel. CurrentProfile is the new profile once Finish was pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaltenor.Export.Controls;

namespace Zaltenor.Export.Forms
{
    public class WizardEditProfile : Zaltenor.Forms.BaseForm
    {
        /// <summary>
        /// The profile being edited lives in this editor, and CurrentProfile reads it back from
        /// there.
        /// </summary>
        internal readonly ExportProfileEditor2 editor = new ExportProfileEditor2();

        public WizardEditProfile()
        {
            Text = Localizer.WizardExportProfile_Caption;
            ClientSize = new Size(620, 620);
            // The new profile starts as a copy of the default settings, with the welcome text as
            // its name.
            ExportProfile profile = ExportManager.CreateDefaultProfile();
            profile.Name = Localizer.WizardExportProfile_Welcome_Text;
            // The first known attachment file type becomes the default only when the list is
            // non-empty, so an empty list leaves the property unchanged instead of failing on
            // index 0.
            if (ExportManager.GetAttachmentFileTypes.FileTypes.Count > 0)
                profile.AttachmentProperties.SetPropertyValue("AttachmentFileTypes", ExportManager.GetAttachmentFileTypes.FileTypes[0]);
            editor.CurrentProfile = profile;
            editor.Dock = DockStyle.Fill;

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            Button finish = new Button { Text = Localizer.WizardExportProfile_FinishText, DialogResult = DialogResult.OK, Size = new Size(90, 26), Location = new Point(420, 7) };
            Button cancel = new Button { Text = Localizer.WizardExportProfile_CancelText, DialogResult = DialogResult.Cancel, Size = new Size(90, 26), Location = new Point(520, 7) };
            // The Click handler runs before the OK result closes the form, so the editor's rows
            // are committed into CurrentProfile by the time the caller reads it.
            finish.Click += (s, e) => editor.AcceptChanges();
            buttons.Controls.Add(finish);
            buttons.Controls.Add(cancel);
            Controls.Add(editor);
            // The button panel is added after the editor so that docking lays it out first, at the
            // bottom. The Fill editor then takes only the space that is left.
            Controls.Add(buttons);
            AcceptButton = finish;
            CancelButton = cancel;
        }

        /// <summary>
        /// This is returned whatever the dialog result was, so only the DialogResult tells whether
        /// Finish was pressed.
        /// </summary>
        public ExportProfile CurrentProfile => editor.CurrentProfile;

        /// <summary>
        /// Nothing to do here, because the texts are set once in the constructor.
        /// </summary>
        protected override void _UpdateLocalization()
        {
        }
    }
}
