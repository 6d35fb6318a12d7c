/*
 * A modal dialog that asks whether to export the mails selected in the mail list or the items
 * selected in the project tree. The caller sets MailControl and passes options through
 * SetParameter or SetExportOptions, which fill the count labels and show or hide the extra
 * checkbox. On activation, and whenever a radio button changes, UpdateWarning compares the chosen
 * selection's count with 10,000. After the dialog closes, the caller reads ExportSubjectSelection
 * and GetExportOptions; the checkbox state has already been written into those options.
 */
using System;
using System.Windows.Forms;

using Zaltenor.MV.Ribbon;
using Licensing;
using App.Localization;

namespace Zaltenor.MV.Forms
{
    /// <summary>
    /// Export closes with DialogResult.OK and Cancel with DialogResult.Cancel, and they are also
    /// the Enter and Esc buttons; the title bar has no control box.
    /// </summary>
    public class DialogExportSubjectSelection : Zaltenor.Forms.BaseForm
    {
        private System.Windows.Forms.Panel mainPanel;

        private System.Windows.Forms.Panel buttonPanel;

        private DevExpress.XtraEditors.SimpleButton cancelButton;

        private DevExpress.XtraEditors.SimpleButton exportButton;

        private System.Windows.Forms.RadioButton projectTreeRadioButton;

        private System.Windows.Forms.RadioButton mailListRadioButton;

        /// <summary>
        /// Supplies SelectionCount for the mail-list label and for the large-export check in
        /// UpdateWarning.
        /// </summary>
        private Zaltenor.MV.Ribbon.Mail mailControl;

        /// <summary>
        /// The object passed to SetExportOptions; the checkbox handler writes into it and
        /// GetExportOptions hands it back.
        /// </summary>
        private ExportOptions exportOptions;

        private System.Windows.Forms.Label titleLabel;

        private System.Windows.Forms.Label projectTreeInfoLabel;

        private System.Windows.Forms.Label mailListInfoLabel;

        private System.Windows.Forms.Label warningLabel;

        private System.Windows.Forms.CheckBox optionCheckBox;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Sets or gets the MailControl
        /// </summary>
        public Zaltenor.MV.Ribbon.Mail MailControl
        {
            get
            {
                return this.mailControl;
            }
            set
            {
                this.mailControl = value;
                // A null control leaves the previous count text on the label.
                if (this.mailControl != null)
                {
                    this.mailListInfoLabel.Text = string.Format(StringTable.GetSelectedMailCountFormat(), this.mailControl.SelectionCount);
                }
            }
        }

        /// <summary>
        /// Returns the options given to SetExportOptions, with any checkbox change applied; it is
        /// null if no options were ever set.
        /// </summary>
        internal ExportOptions GetExportOptions()
        {
            return this.exportOptions;
        }

        /// <summary>
        /// Offers the project tree selection of the main window.
        /// </summary>
        internal void SetParameter(global::MailViewer.SelectionArgs args)
        {
            // Goes through SetExportOptions so the labels and checkbox are filled the same way as
            // when options are passed in directly.
            SetExportOptions(args.ToExportOptions());
        }

        /// <summary>
        /// The mail count label is refreshed here as well, so MailControl and the options can be
        /// set in either order and the label still shows the count.
        /// </summary>
        internal void SetExportOptions(ExportOptions c) {
            this.exportOptions = c;
            if (this.MailControl != null)
            {
                this.mailListInfoLabel.Text = string.Format(StringTable.GetSelectedMailCountFormat(), this.MailControl.SelectionCount);
            }
            // This step needs a non-null ExportOptions; the folder label, option text and checkbox
            // visibility all come from it.
            this.projectTreeInfoLabel.Text = string.Format(StringTable.GetProjectTreeSelectionFormat(), this.exportOptions.GetFolderName(), this.exportOptions.GetItemCount());
            this.optionCheckBox.Text = string.Format(StringTable.GetOptionCheckBoxFormat(), this.exportOptions.GetOptionLabel());
            // The extra option is shown only when the export source is a folder; for any other
            // source the checkbox stays hidden.
            this.optionCheckBox.Visible = this.exportOptions.GetSourceKind() == ExportOptions.SourceKind.Folder;
        }

        /// <summary>
        /// Gets the user selected export subject
        /// </summary>
        public ExportSubject ExportSubjectSelection
        {
            get
            {
                // Anything other than the project-tree button being checked counts as the
                // mail-list selection, which is the default set in InitializeComponent.
                if (!this.projectTreeRadioButton.Checked)
                {
                    return ExportSubject.MailListSelection;
                }
                return ExportSubject.ProjectTreeSelection;
            }
            set
            {
                // Both buttons are set explicitly, so any value other than the project tree
                // selects the mail list.
                this.projectTreeRadioButton.Checked = (value == ExportSubject.ProjectTreeSelection);
                this.mailListRadioButton.Checked = (value != ExportSubject.ProjectTreeSelection);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DialogExportSubjectSelection()
        {
            this.InitializeComponent();
        }

        protected override void OnActivated(EventArgs e)
        {
            // The warning is recomputed every time the form is activated, so it reflects counts
            // set after construction without waiting for a radio button change.
            this.UpdateWarning();
            base.OnActivated(e);
        }

        /// <summary>
        /// Hides the label first so that switching to a smaller selection clears an earlier
        /// warning. For example, with 12,000 selected mails and 500 tree items, the warning shows
        /// while the mail list is chosen and disappears when the project tree is chosen.
        /// </summary>
        private void UpdateWarning()
        {
            this.warningLabel.Visible = false;
            // Both branches use a strict greater-than, so exactly 10,000 items shows no warning.
            // The mail-list branch reads MailControl without a null check, so MailControl must be
            // set before the dialog is activated or a radio button changes.
            if ((this.ExportSubjectSelection == ExportSubject.MailListSelection && this.MailControl.SelectionCount > 10000) || (this.ExportSubjectSelection == ExportSubject.ProjectTreeSelection && this.exportOptions.GetItemCount() > 10000L))
            {
                this.warningLabel.Visible = true;
                // Resets the text to the same localized warning that InitializeComponent sets.
                this.warningLabel.Text = StringTable.GetLargeExportWarning();
            }
        }

        /// <summary>
        /// A switch raises CheckedChanged on both buttons. Each call recomputes from the current
        /// state, so the last call decides what is shown.
        /// </summary>
        private void MailListRadioButton_CheckedChanged(object c, EventArgs d)
        {
            this.UpdateWarning();
        }

        private void ProjectTreeRadioButton_CheckedChanged(object c, EventArgs d)
        {
            this.UpdateWarning();
        }

        private void OptionCheckBox_CheckedChanged(object c, EventArgs d)
        {
            // The checkbox state is written straight into the shared ExportOptions, so the caller
            // sees the choice without reading the dialog back.
            this.exportOptions.SetOptionChecked(this.optionCheckBox.Checked);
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
        /// The mail-list button is checked before its handler is attached. Because of this,
        /// UpdateWarning does not run during construction, when MailControl is still null.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainPanel = new System.Windows.Forms.Panel();
            this.optionCheckBox = new System.Windows.Forms.CheckBox();
            this.warningLabel = new System.Windows.Forms.Label();
            this.projectTreeInfoLabel = new System.Windows.Forms.Label();
            this.mailListInfoLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.projectTreeRadioButton = new System.Windows.Forms.RadioButton();
            this.mailListRadioButton = new System.Windows.Forms.RadioButton();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.exportButton = new DevExpress.XtraEditors.SimpleButton();
            this.mainPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            base.SuspendLayout();
            this.mainPanel.Controls.Add(this.optionCheckBox);
            this.mainPanel.Controls.Add(this.warningLabel);
            this.mainPanel.Controls.Add(this.projectTreeInfoLabel);
            this.mainPanel.Controls.Add(this.mailListInfoLabel);
            this.mainPanel.Controls.Add(this.titleLabel);
            this.mainPanel.Controls.Add(this.projectTreeRadioButton);
            this.mainPanel.Controls.Add(this.mailListRadioButton);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = StringTable.CachedString1058();
            this.mainPanel.Size = new System.Drawing.Size(335, 172);
            this.mainPanel.TabIndex = 0;
            this.optionCheckBox.AutoSize = true;
            this.optionCheckBox.Location = new System.Drawing.Point(12, 119);
            this.optionCheckBox.Name = StringTable.GetOptionCheckBoxName();
            this.optionCheckBox.Size = new System.Drawing.Size(77, 17);
            this.optionCheckBox.TabIndex = 6;
            this.optionCheckBox.Text = StringTable.GetOptionCheckBoxText();
            this.optionCheckBox.UseVisualStyleBackColor = true;
            this.optionCheckBox.CheckedChanged += new System.EventHandler(this.OptionCheckBox_CheckedChanged);
            this.warningLabel.ForeColor = System.Drawing.Color.Red;
            this.warningLabel.Location = new System.Drawing.Point(12, 139);
            this.warningLabel.Name = StringTable.GetWarningLabelName();
            this.warningLabel.Size = new System.Drawing.Size(311, 32);
            this.warningLabel.TabIndex = 5;
            this.warningLabel.Text = StringTable.GetLargeExportWarning();
            this.warningLabel.Visible = false;
            this.projectTreeInfoLabel.AutoSize = true;
            this.projectTreeInfoLabel.Location = new System.Drawing.Point(12, 102);
            this.projectTreeInfoLabel.Name = StringTable.GetProjectTreeInfoLabelName();
            this.projectTreeInfoLabel.Size = new System.Drawing.Size(35, 13);
            this.projectTreeInfoLabel.TabIndex = 4;
            this.projectTreeInfoLabel.Text = StringTable.GetProjectTreeInfoLabelText();
            this.mailListInfoLabel.AutoSize = true;
            this.mailListInfoLabel.Location = new System.Drawing.Point(12, 49);
            this.mailListInfoLabel.Name = StringTable.GetMailListInfoLabelName();
            this.mailListInfoLabel.Size = new System.Drawing.Size(35, 13);
            this.mailListInfoLabel.TabIndex = 3;
            this.mailListInfoLabel.Text = StringTable.GetMailListInfoLabelText();
            this.titleLabel.AutoSize = true;
            this.titleLabel.Location = new System.Drawing.Point(12, 9);
            this.titleLabel.Name = StringTable.GetText129();
            this.titleLabel.Size = new System.Drawing.Size(149, 13);
            this.titleLabel.TabIndex = 2;
            this.titleLabel.Text = StringTable.GetTitleLabelText();
            this.projectTreeRadioButton.AutoSize = true;
            this.projectTreeRadioButton.Location = new System.Drawing.Point(12, 82);
            this.projectTreeRadioButton.Name = StringTable.GetProjectTreeRadioName();
            this.projectTreeRadioButton.Size = new System.Drawing.Size(135, 17);
            this.projectTreeRadioButton.TabIndex = 1;
            this.projectTreeRadioButton.Text = StringTable.GetProjectTreeRadioText();
            this.projectTreeRadioButton.UseVisualStyleBackColor = true;
            this.projectTreeRadioButton.CheckedChanged += new System.EventHandler(this.ProjectTreeRadioButton_CheckedChanged);
            this.mailListRadioButton.AutoSize = true;
            this.mailListRadioButton.Checked = true;
            this.mailListRadioButton.Location = new System.Drawing.Point(12, 29);
            this.mailListRadioButton.Name = StringTable.GetMailListRadioName();
            this.mailListRadioButton.Size = new System.Drawing.Size(108, 17);
            this.mailListRadioButton.TabIndex = 0;
            this.mailListRadioButton.TabStop = true;
            this.mailListRadioButton.Text = StringTable.GetMailListRadioText();
            this.mailListRadioButton.UseVisualStyleBackColor = true;
            this.mailListRadioButton.CheckedChanged += new System.EventHandler(this.MailListRadioButton_CheckedChanged);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.exportButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 172);
            this.buttonPanel.Name = StringTable.GetButtonPanelName();
            this.buttonPanel.Size = new System.Drawing.Size(335, 55);
            this.buttonPanel.TabIndex = 1;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(170, 20);
            this.cancelButton.Name = StringTable.GetCancelButtonName();
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = StringTable.GetText184();
            this.exportButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exportButton.Location = new System.Drawing.Point(89, 20);
            this.exportButton.Name = StringTable.GetExportButtonName();
            this.exportButton.Size = new System.Drawing.Size(75, 23);
            this.exportButton.TabIndex = 0;
            this.exportButton.Text = StringTable.GetExportButtonText();
            base.AcceptButton = this.exportButton;
            base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new System.Drawing.Size(335, 227);
            base.ControlBox = false;
            base.Controls.Add(this.mainPanel);
            base.Controls.Add(this.buttonPanel);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = StringTable.GetExportDialogName();
            this.Text = StringTable.GetExportDialogTitle();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
