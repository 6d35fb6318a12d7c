/*
 * The export profile editor: one row per setting of CurrentProfile (name, format, method,
 * attachments, store, naming, folders, zip and error handling). The rows show the profile when it
 * is set; AcceptChanges (the OK button of ExportAdvancedForm) writes them back into that same
 * profile object, and a changed format brings in that format's default properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaltenor.Export.PickControls;
using Zaltenor.Forms;
using Zaltenor.Toys;

namespace Zaltenor.Export.Controls
{
    /// <summary>
    /// Edits an ExportProfile in place through a two-column table of label and editor rows, built
    /// once in the constructor. Setting CurrentProfile calls Deploy, which copies the profile's
    /// fields and named properties into the controls. AcceptChanges copies them back into the same
    /// object, and RejectChanges re-runs Deploy, so edits reach the profile only through
    /// AcceptChanges. The enum-backed combo boxes hold member names, so Deploy selects with
    /// ToString and AcceptChanges reads the choice back with Enum.Parse. A combo box with no
    /// selection leaves its profile value untouched, while the text boxes are always written, even
    /// when empty.
    /// </summary>
    public class ExportProfileEditor2 : UserControl, INotifiedControl
    {
        private ExportProfile profile;
        private readonly TableLayoutPanel table = new TableLayoutPanel();
        internal readonly TextBox nameBox = new TextBox();
        internal readonly ComboBox formatBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly ComboBox methodBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly ComboBox attachBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly ComboBox fileTypesBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly ComboBox storeBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly ComboBox namingBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly ExportNamePickEdit pickEdit = new ExportNamePickEdit();
        internal readonly TextBox rootFolderBox = new TextBox();
        internal readonly TextBox singleFileBox = new TextBox();
        internal readonly TextBox copyFailedBox = new TextBox();
        internal readonly CheckBox zipTargetBox = new CheckBox();
        internal readonly CheckBox attachmentLabelBox = new CheckBox();
        internal readonly CheckBox stopOnErrorBox = new CheckBox();

        public ExportProfileEditor2()
        {
            Size = new Size(600, 560);
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            // The first column is fixed at 180 pixels for labels, and the second takes all
            // remaining width for the editors.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.AutoScroll = true;
            formatBox.Items.AddRange(ExportManager.SupportedFormats);
            // Filling these lists with enum member names is what lets Deploy select an item by
            // ToString and AcceptChanges turn the selected name back into the enum.
            methodBox.Items.AddRange(Enum.GetNames(typeof(ExportProfile.epMethod)));
            attachBox.Items.AddRange(Enum.GetNames(typeof(ExportAttachmentAction)));
            storeBox.Items.AddRange(Enum.GetNames(typeof(ExportProfile.epStore)));
            namingBox.Items.AddRange(new object[] { "Source", "Subject", "Custom" });
            foreach (string ft in ExportManager.GetAttachmentFileTypes.FileTypes)
                fileTypesBox.Items.Add(ft);
            pickEdit.Height = 110;

            AddRow(Localizer.PE_Caption_editorRowName, nameBox);
            AddRow(Localizer.PE_Caption_editorRowFormat, formatBox);
            AddRow(Localizer.PE_Caption_editorRowGroup, methodBox);
            AddRow(Localizer.PE_Caption_editorRowAttach, attachBox);
            AddRow(Localizer.PE_Caption_editorRowAttachFileTypes, fileTypesBox);
            AddRow(Localizer.PE_Caption_editorRowAttachmentLabel, attachmentLabelBox);
            AddRow(Localizer.PE_Caption_editorRowStore, storeBox);
            AddRow(Localizer.PE_Caption_editorRowPredefinedFolder, rootFolderBox);
            AddRow(Localizer.PE_Caption_editorRowNaming, namingBox);
            AddRow(Localizer.PE_Caption_editorRowPickString, pickEdit);
            AddRow("SingleFileName", singleFileBox);
            AddRow(Localizer.PE_Caption_editorRowZipTarget, zipTargetBox);
            AddRow("StopOnError", stopOnErrorBox);
            AddRow("CopyFailedTo", copyFailedBox);
            Controls.Add(table);
        }

        private void AddRow(string caption, Control editor)
        {
            string c, d;
            Localizer.GetPEItemLocalization(caption, out c, out d);
            // The post-increment returns the index of the new row and grows the table: with
            // RowCount at 0, the row is 0 and RowCount becomes 1.
            int row = table.RowCount++;
            // When the localizer gives no caption text, the raw caption key is shown instead.
            table.Controls.Add(new Label { Text = string.IsNullOrEmpty(c) ? caption : c, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            editor.Dock = DockStyle.Fill;
            // The control is named by the unlocalized key, not by the label text.
            editor.Name = caption;
            table.Controls.Add(editor, 1, row);
        }

        /// <summary>The profile shown and edited in place.</summary>
        public ExportProfile CurrentProfile
        {
            get { return profile; }
            set
            {
                profile = value;
                // The controls are refreshed as soon as the profile is set; a null profile leaves
                // them showing whatever they held before.
                Deploy();
            }
        }

        public bool TrackChanges { get; set; }

        /// <summary>Shows the profile's settings.</summary>
        public void Deploy()
        {
            if (profile == null)
                return;
            nameBox.Text = profile.Name;
            formatBox.SelectedItem = profile.Format;
            methodBox.SelectedItem = profile.Method.ToString();
            attachBox.SelectedItem = profile.AttachmentPolicy.ToString();
            string ft = profile.AttachmentProperties.GetPropertyValue("AttachmentFileTypes");
            // A stored file type missing from the shipped list is added first, so it can be
            // selected and survives a later AcceptChanges.
            if (ft != null && !fileTypesBox.Items.Contains(ft))
                fileTypesBox.Items.Add(ft);
            // When ft is null, nothing is selected, and AcceptChanges then leaves the stored value
            // as it was.
            fileTypesBox.SelectedItem = ft;
            attachmentLabelBox.Checked = profile.AttachmentLabel;
            storeBox.SelectedItem = profile.Store.ToString();
            rootFolderBox.Text = profile.StoreProperties.GetPropertyValue("RootFolder") ?? string.Empty;
            // A profile with no FileNaming value shows Source.
            namingBox.SelectedItem = profile.MethodProperties.GetPropertyValue("FileNaming") ?? "Source";
            pickEdit.PickString = profile.MethodProperties.GetPropertyValue("PickString") ?? string.Empty;
            singleFileBox.Text = profile.MethodProperties.GetPropertyValue("SingleFileName") ?? string.Empty;
            zipTargetBox.Checked = profile.ZipTarget;
            bool stop;
            // The box is checked unless the stored value parses as false: null, "yes" or "True"
            // give checked, and "False" gives unchecked.
            stopOnErrorBox.Checked = !bool.TryParse(profile.MiscProperties.GetPropertyValue("StopOnError"), out stop) || stop;
            copyFailedBox.Text = profile.MiscProperties.GetPropertyValue("CopyFailedTo") ?? string.Empty;
        }

        /// <summary>Writes the rows back into the profile.</summary>
        public void AcceptChanges()
        {
            if (profile == null)
                return;
            if (!string.IsNullOrWhiteSpace(nameBox.Text))
                profile.Name = nameBox.Text.Trim();
            string format = formatBox.SelectedItem as string;
            if (format != null && format != profile.Format)
            {
                profile.Format = format;
                // Only a real change of format replaces FormatProperties with that format's
                // defaults; keeping the same format keeps its current settings.
                profile.FormatProperties = profile.GetDefaultProperties(format);
            }
            if (methodBox.SelectedItem != null)
                profile.Method = (ExportProfile.epMethod)Enum.Parse(typeof(ExportProfile.epMethod), (string)methodBox.SelectedItem);
            if (attachBox.SelectedItem != null)
                profile.AttachmentPolicy = (ExportAttachmentAction)Enum.Parse(typeof(ExportAttachmentAction), (string)attachBox.SelectedItem);
            if (fileTypesBox.SelectedItem != null)
                profile.AttachmentProperties.SetPropertyValue("AttachmentFileTypes", (string)fileTypesBox.SelectedItem);
            profile.AttachmentLabel = attachmentLabelBox.Checked;
            if (storeBox.SelectedItem != null)
                profile.Store = (ExportProfile.epStore)Enum.Parse(typeof(ExportProfile.epStore), (string)storeBox.SelectedItem);
            // Empty text is still written, so clearing the box stores an empty RootFolder.
            profile.StoreProperties.SetPropertyValue("RootFolder", rootFolderBox.Text);
            if (namingBox.SelectedItem != null)
                profile.MethodProperties.SetPropertyValue("FileNaming", (string)namingBox.SelectedItem);
            profile.MethodProperties.SetPropertyValue("PickString", pickEdit.PickString);
            profile.MethodProperties.SetPropertyValue("SingleFileName", singleFileBox.Text);
            if (!string.IsNullOrEmpty(singleFileBox.Text))
                profile.MethodProperties.SetPropertyValue("SingleFileMethod", "Predefined");
            profile.ZipTarget = zipTargetBox.Checked;
            // Stored as "True" or "False", which bool.TryParse in Deploy reads back.
            profile.MiscProperties.SetPropertyValue("StopOnError", stopOnErrorBox.Checked.ToString());
            profile.MiscProperties.SetPropertyValue("CopyFailedTo", copyFailedBox.Text);
        }

        public void RejectChanges()
        {
            // Since only AcceptChanges writes to the profile, showing it again discards the
            // unsaved edits in the controls.
            Deploy();
        }

        public void Help()
        {
        }

        public void DEBUG()
        {
        }
    }
}
