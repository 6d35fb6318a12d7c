/*
 * Modal dialog that collects a new project's name and whether to index attachments. Callers open
 * it through the ShowDialog overload and read ProjectName and IndexAttachments after an OK result.
 * OK closes it only when Project.ValidateProjectName accepts the text; otherwise an error box
 * lists the naming rules and the dialog stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using MailIndexer.ProjectManagement;
using MailIndexer.Indexing.Resources;

namespace MailIndexer.UI
{
    public class NewProjectDialog : XtraForm
    {
        private IContainer components;
        private Label labelProjectName;
        private TextBox textProjectName;
        private SimpleButton buttonOK;
        private SimpleButton buttonCancel;
        private ColorDialog colorDialog;
        private CheckBox checkIndexAtts;

        /// <summary>
        /// Reapplies localized captions to the label, buttons and title, while the checkbox caption
        /// stays as set in InitializeComponent.
        /// </summary>
        public void Localize()
        {
            labelProjectName.Text = Localizer.NewProjectDialog_labelProjectName_Text;
            buttonOK.Text = Localizer.NewProjectDialog_buttonOK_Text;
            buttonCancel.Text = Localizer.NewProjectDialog_buttonCancel_Text;
            Text = Localizer.NewProjectDialog_Text;            
        }

        /// <summary>
        /// Attachment indexing starts checked, so this is true unless the user unchecks it.
        /// </summary>
        public bool IndexAttachments
        {
            get{ return checkIndexAtts.Checked; }
        }

        public string ProjectName
        {
            get { return textProjectName.Text; }
            set { textProjectName.Text = value; }
        }
        
        public NewProjectDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The OK button sets no DialogResult itself, so the assignment below is what closes the
        /// form.
        /// </summary>
        private void OnOK(object sender, System.EventArgs e)
        {
            if (!Project.ValidateProjectName(textProjectName.Text))
            {
      
                MessageBox.Show(this, Localizer.Project_name_should_not_be_empty_ + Environment.NewLine + 
                                Localizer.Project_name_can_contain_letters__digit + Environment.NewLine + 
                                Localizer.Project_name_length_is_limitted_to_256_chars, Localizer.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else 
                this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clearing by default gives each new project a blank name; pass false to keep a preset
        /// ProjectName.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner, bool clearProjectName = true)
        {
            if (clearProjectName)
                textProjectName.Clear();
            textProjectName.Select();
            return base.ShowDialog(owner);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            labelProjectName = new Label();
            textProjectName = new TextBox();
            buttonOK = new SimpleButton();
            buttonCancel = new SimpleButton();
            colorDialog = new ColorDialog();
            checkIndexAtts = new CheckBox();
            SuspendLayout();
            // 
            // labelProjectName
            // 
            labelProjectName.AutoSize = true;
            labelProjectName.Location = new Point(10, 9);
            labelProjectName.Name = "labelProjectName";
            labelProjectName.Size = new Size(71, 13);
            labelProjectName.TabIndex = 0;
            labelProjectName.Text = Localizer.NewProjectDialog_labelProjectName_Text;
            // 
            // textProjectName
            // 
            textProjectName.Location = new Point(13, 25);
            textProjectName.Name = "textProjectName";
            textProjectName.Size = new Size(267, 21);
            textProjectName.TabIndex = 0;
            // 
            // buttonOK
            // 
            buttonOK.Location = new Point(59, 96);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(71, 23);
            buttonOK.TabIndex = 3;
            buttonOK.Text = Localizer.NewProjectDialog_buttonOK_Text;
            buttonOK.Click += new EventHandler(OnOK);
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(150, 96);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(63, 23);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = Localizer.NewProjectDialog_buttonCancel_Text;
            // 
            // checkIndexAtts
            // 
            checkIndexAtts.AutoSize = true;
            checkIndexAtts.Checked = true;
            checkIndexAtts.CheckState = CheckState.Checked;
            checkIndexAtts.Location = new Point(12, 51);
            checkIndexAtts.Name = "checkIndexAtts";
            checkIndexAtts.Size = new Size(118, 17);
            checkIndexAtts.TabIndex = 7;
            checkIndexAtts.Text = "Index attachments";
            checkIndexAtts.UseVisualStyleBackColor = true;
            // 
            // NewProjectDialog
            // 
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = buttonCancel;
            ClientSize = new Size(292, 142);
            ControlBox = false;
            Controls.Add(checkIndexAtts);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(textProjectName);
            Controls.Add(labelProjectName);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NewProjectDialog";
            ShowInTaskbar = false;
            Text = Localizer.NewProjectDialog_Text;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
