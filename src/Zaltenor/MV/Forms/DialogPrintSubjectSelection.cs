/*
 * Shows a fixed-size modal dialog that asks whether to print as a list or as a table. Print closes
 * it with OK and Cancel closes it with Cancel. The caller then reads PrintTableStyle.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using App.Localization;

namespace Zaltenor.MV.Forms
{
    public class DialogPrintSubjectSelection : Zaltenor.Forms.BaseForm
    {
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.LabelControl headerLabel;

        private System.Windows.Forms.RadioButton listStyleRadioButton;

        private System.Windows.Forms.Panel optionsPanel;

        private System.Windows.Forms.RadioButton tableStyleRadioButton;

        private System.Windows.Forms.Panel buttonPanel;

        private DevExpress.XtraEditors.SimpleButton cancelButton;

        private DevExpress.XtraEditors.SimpleButton printButton;

        /// <summary>
        /// Gets whether to print in table style.
        /// </summary>
        public bool PrintTableStyle
        {
            get
            {
                // Both radio buttons sit in optionsPanel, so only one can be checked. List style
                // starts checked, so this stays false unless the user picks table.
                return this.tableStyleRadioButton.Checked;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DialogPrintSubjectSelection()
        {
            this.InitializeComponent();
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
        /// Docked controls added later are laid out first. That puts headerLabel at the top,
        /// optionsPanel below it and buttonPanel filling the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.headerLabel = new DevExpress.XtraEditors.LabelControl();
            this.listStyleRadioButton = new System.Windows.Forms.RadioButton();
            this.optionsPanel = new System.Windows.Forms.Panel();
            this.tableStyleRadioButton = new System.Windows.Forms.RadioButton();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.printButton = new DevExpress.XtraEditors.SimpleButton();
            this.optionsPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            base.SuspendLayout();
            this.headerLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerLabel.Location = new System.Drawing.Point(0, 0);
            this.headerLabel.Name = StringTable.GetHeaderLabelName();
            this.headerLabel.Padding = new System.Windows.Forms.Padding(16);
            this.headerLabel.Size = new System.Drawing.Size(121, 45);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = StringTable.GetPrintHeaderText();
            this.listStyleRadioButton.AutoSize = true;
            this.listStyleRadioButton.Checked = true;
            this.listStyleRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.listStyleRadioButton.Location = new System.Drawing.Point(0, 0);
            this.listStyleRadioButton.Name = StringTable.GetListStyleRadioName();
            this.listStyleRadioButton.Padding = new System.Windows.Forms.Padding(16);
            this.listStyleRadioButton.Size = new System.Drawing.Size(182, 49);
            this.listStyleRadioButton.TabIndex = 0;
            this.listStyleRadioButton.TabStop = true;
            this.listStyleRadioButton.Text = StringTable.GetListStyleRadioText();
            this.listStyleRadioButton.UseVisualStyleBackColor = true;
            this.optionsPanel.Controls.Add(this.tableStyleRadioButton);
            this.optionsPanel.Controls.Add(this.listStyleRadioButton);
            this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.optionsPanel.Location = new System.Drawing.Point(0, 45);
            this.optionsPanel.Name = StringTable.CachedString1058();
            this.optionsPanel.Size = new System.Drawing.Size(182, 100);
            this.optionsPanel.TabIndex = 2;
            this.tableStyleRadioButton.AutoSize = true;
            this.tableStyleRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableStyleRadioButton.Location = new System.Drawing.Point(0, 49);
            this.tableStyleRadioButton.Name = StringTable.GetTableStyleRadioName();
            this.tableStyleRadioButton.Padding = new System.Windows.Forms.Padding(16);
            this.tableStyleRadioButton.Size = new System.Drawing.Size(182, 49);
            this.tableStyleRadioButton.TabIndex = 1;
            this.tableStyleRadioButton.TabStop = true;
            this.tableStyleRadioButton.Text = StringTable.GetTableStyleRadioText();
            this.tableStyleRadioButton.UseVisualStyleBackColor = true;
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.printButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonPanel.Location = new System.Drawing.Point(0, 145);
            this.buttonPanel.Name = StringTable.GetButtonPanelName();
            this.buttonPanel.Size = new System.Drawing.Size(182, 53);
            this.buttonPanel.TabIndex = 2;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(93, 19);
            this.cancelButton.Name = StringTable.GetCancelButtonName();
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = StringTable.GetText184();
            this.printButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.printButton.Location = new System.Drawing.Point(12, 19);
            this.printButton.Name = StringTable.GetPrintButtonName();
            this.printButton.Size = new System.Drawing.Size(75, 23);
            this.printButton.TabIndex = 0;
            this.printButton.Text = StringTable.GetText183();
            base.AcceptButton = this.printButton;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.cancelButton;
            base.ClientSize = new System.Drawing.Size(182, 198);
            base.ControlBox = false;
            base.Controls.Add(this.buttonPanel);
            base.Controls.Add(this.optionsPanel);
            base.Controls.Add(this.headerLabel);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = StringTable.GetPrintDialogName();
            this.Text = StringTable.GetPrintDialogTitle();
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
