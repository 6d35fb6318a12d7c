/*
 * Shows a checked list of candidate files and lets the user either name a new project or pick an
 * existing one, then adds every checked path to that project through ProjectManager.Instance. The
 * host assigns FileInfos, calls DataBind to fill the list and project choices, and may call
 * Localize to replace the designer captions. Results leave only through events: ProjectAdded once
 * and FileAdded per file during import, then ImportFilesFinished; ImportFilesCanceled and
 * BackButtonClicked end the step otherwise. Back writes the rows' check states into the held list,
 * and the FileInfos setter carries them over to the next list it receives.
 */
using MailIndexer.ProjectManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using MailIndexer.Indexing;
using MailIndexer.Indexing.Resources;
using DevExpress.XtraEditors;

namespace MailIndexer.UI
{
    public class ImportFilesControl : UserControl
    {
        #region Events
        /// <summary>
        /// Raised after the rows' check states have been copied back into fileInfos.
        /// </summary>
        public event EventHandler BackButtonClicked;
        #endregion

        #region Public properties
        public List<CheckedFileInfo> FileInfos
        {
            get { return fileInfos; }
            // When a list is already held, each incoming entry takes the Checked value of the old
            // entry with the same full path; for example, if a.msg was unchecked before and
            // arrives checked from FromFileInfos, it ends up unchecked. The incoming list object
            // itself becomes the new backing list.
            set
            {
                if (fileInfos != null)
                {
                    List<CheckedFileInfo> infos = value;
                    infos.ForEach(fileInfo =>
                    {
                        CheckedFileInfo f = fileInfos.SingleOrDefault(p => p.FileInfo.FullName == fileInfo.FileInfo.FullName);
                        if (f != null)
                            fileInfo.Checked = f.Checked;
                    });
                    fileInfos = infos;
                }
                else
                    fileInfos = value;
            }
        }
        #endregion

        #region Events
        public event EventHandler ImportFilesFinished;
        public event EventHandler ImportFilesCanceled;
        /// <summary>
        /// Raised for a newly created project before any of its files are added.
        /// </summary>
        public event EventHandler<ProjectAddedEventArgs> ProjectAdded;
        public event EventHandler<FileAddedEventArgs> FileAdded;
        #endregion

        #region Public Methods
        public ImportFilesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects FileInfos to be set; rebuilds every row from it, so row edits that were not
        /// written back are discarded.
        /// </summary>
        public void DataBind()
        {
            fileListView.Items.Clear();
            newProjectTextBox.Clear();

            bool all = true;
            foreach (CheckedFileInfo cfi in FileInfos)
            {
                ListViewItem lvi = fileListView.Items.Add(new ListViewItem(new string[] { cfi.FileInfo.FullName }));
                // Copies each entry's flag onto its row and keeps select-all checked only while
                // every entry is checked; an empty list leaves it checked.
                all &= lvi.Checked = cfi.Checked;
            }
            selectAllCheckBox.CheckedChanged -= checkAllCheckBox_CheckedChanged;
            selectAllCheckBox.Checked = all;
            selectAllCheckBox.CheckedChanged += checkAllCheckBox_CheckedChanged;

            InitializeProjectsCombo();
            // Syncs the two inputs with the radio buttons, which InitializeProjectsCombo may have
            // just switched.
            addToExistingProjectComboBox.Enabled = existingProjectRadioButton.Checked;
            newProjectTextBox.Enabled = newProjectRadioButton.Checked;
        }

        /// <summary>
        /// Works one way: it pushes the select-all state onto every row, and changing single rows
        /// does not update the box.
        /// </summary>
        private void checkAllCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in fileListView.Items)
                item.Checked = selectAllCheckBox.Checked;
        }
        #endregion
        #region Private Fields
        List<CheckedFileInfo> fileInfos;
        #endregion

        #region Private & Protected Methods
        /// <summary>
        /// Binds a copied list of the current projects, so the combo does not follow later changes
        /// to ProjectManager's collection; with no projects it forces the new-project choice and
        /// disables the other.
        /// </summary>
        private void InitializeProjectsCombo()
        {
            addToExistingProjectComboBox.DisplayMember = MessageIndexingFields.PROJECTNAME;
            addToExistingProjectComboBox.ValueMember = MessageIndexingFields.PROJECTUID;
            List<Project> list = new List<Project>();
            list.AddRange(ProjectManager.Instance.Projects);
            addToExistingProjectComboBox.DataSource = list;
            if (list == null || list.Count <= 0)
            {
                existingProjectRadioButton.Enabled = false;
                newProjectRadioButton.Checked = true;
                existingProjectRadioButton.Checked = false;
            }
            else
                existingProjectRadioButton.Enabled = true;
        }

        /// <summary>
        /// Both radio handlers do the same work, since either event can fire when the selection
        /// moves.
        /// </summary>
        private void existingProjectRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            addToExistingProjectComboBox.Enabled = existingProjectRadioButton.Checked;
            newProjectTextBox.Enabled = newProjectRadioButton.Checked;
        }

        private void newProjectRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            addToExistingProjectComboBox.Enabled = existingProjectRadioButton.Checked;
            newProjectTextBox.Enabled = newProjectRadioButton.Checked;
        }

        private void importSimpleButton_Click(object sender, EventArgs e)
        {
            // Each failed check shows a message and returns before ImportFilesFinished is raised.
            if (newProjectRadioButton.Checked)
            {
                if (string.IsNullOrWhiteSpace(newProjectTextBox.Text))
                {
                    XtraMessageBox.Show(Localizer.Project_name_should_not_be_empty_, Localizer.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Names are compared trimmed and lower-cased, so " Mail " clashes with "mail";
                // CreateIndexingProject still receives the untrimmed text.
                if (ProjectManager.Instance.Projects.Any(p => p.ProjectName.Trim().ToLower() == newProjectTextBox.Text.Trim().ToLower()))
                {
                    XtraMessageBox.Show(Localizer.Project_with_the_same_name_already_exists_, Localizer.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (Project.ValidateProjectName(newProjectTextBox.Text))
                {
                    Project newProject = ProjectManager.Instance.CreateIndexingProject(newProjectTextBox.Text);
                    if (ProjectAdded != null)
                        ProjectAdded(this, new ProjectAddedEventArgs { Project = newProject });
                    foreach (ListViewItem lvi in fileListView.Items)
                        if (lvi.Checked)
                        {
                            // The first subitem holds the full path written by DataBind.
                            FileResource fileResource = ProjectManager.Instance.AddFileToProject(newProject.Uid, lvi.SubItems[0].Text);
                            if (FileAdded != null)
                                FileAdded(this, new FileAddedEventArgs() { FileResource = fileResource });
                        }
                }
                else
                {
                    MessageBox.Show(this, Localizer.Project_name_should_not_be_empty_ + MailIndexing.PROJECT_NAME_EXCEPTIONS + Localizer.Project_name_can_contain_letters__digit + MailIndexing.PROJECT_NAME_EXCEPTIONS + Localizer.Project_name_length_is_limitted_to_256_chars, Localizer.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else
            {
                // Adds into the project selected in the combo, which is read again for each
                // checked row.
                foreach (ListViewItem lvi in fileListView.Items)
                    if (lvi.Checked)
                    {
                        Project project = addToExistingProjectComboBox.SelectedItem as Project;
                        try
                        {
                            // A file already in the project throws
                            // ResourceAlreadyExistsInProjectException, which is swallowed, so that
                            // file is skipped without a FileAdded event and the loop goes on.
                            FileResource fileResource = ProjectManager.Instance.AddFileToProject(project.Uid, lvi.SubItems[0].Text);
                            if (FileAdded != null)
                                FileAdded(this, new FileAddedEventArgs() { FileResource = fileResource });
                        }
                        catch (ResourceAlreadyExistsInProjectException)
                        { }
                    }
            }
            // Reached after either branch completes; the click's own EventArgs is passed on.
            if (ImportFilesFinished != null)
                ImportFilesFinished(this, e);
        }

        private void cancelSimpleButton_Click(object sender, EventArgs e)
        {
            if (ImportFilesCanceled != null)
                ImportFilesCanceled(this, e);
        }

        /// <summary>
        /// Overwrites the designer captions, including "Create" on the import button, with
        /// localized strings.
        /// </summary>
        public void Localize()
        {
            columnHeader1.Text = Localizer.Path;
            cancelSimpleButton.Text = Localizer.Cancel;
            importSimpleButton.Text = Localizer.OK;
            existingProjectRadioButton.Text = Localizer.Add_to_Existing_Project;
            newProjectRadioButton.Text = Localizer.Create_New_Project;
            selectAllCheckBox.Text = Localizer.Select_All;
            label1.Text = Localizer.Select_files_to_import_to_the_project;
            backButton.Text = Localizer.Back;
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            // Copies check states back by path so that a later FileInfos assignment keeps the
            // user's choices; each row must match exactly one entry.
            foreach (ListViewItem lvi in fileListView.Items)
                fileInfos.Single(p => p.FileInfo.FullName == lvi.SubItems[0].Text).Checked = lvi.Checked;
            if (BackButtonClicked != null)
                BackButtonClicked(this, new EventArgs());
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Panel panel2;
        /// <summary>
        /// The check boxes on its rows are the file selection read by the import and back handlers.
        /// </summary>
        private ListView fileListView;
        private ColumnHeader columnHeader1;
        private Panel panel1;
        private SimpleButton backButton;
        private SimpleButton cancelSimpleButton;
        private SimpleButton importSimpleButton;
        private Panel panel3;
        private Panel panel4;
        private TextBox newProjectTextBox;
        private ComboBox addToExistingProjectComboBox;
        private RadioButton existingProjectRadioButton;
        private RadioButton newProjectRadioButton;
        private CheckBox selectAllCheckBox;
        private Label label1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container, then lets the base control dispose its
            // child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.fileListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.backButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.importSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.newProjectTextBox = new System.Windows.Forms.TextBox();
            this.addToExistingProjectComboBox = new System.Windows.Forms.ComboBox();
            this.existingProjectRadioButton = new System.Windows.Forms.RadioButton();
            this.newProjectRadioButton = new System.Windows.Forms.RadioButton();
            this.selectAllCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.fileListView);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(637, 431);
            this.panel2.TabIndex = 7;
            // 
            // fileListView
            // 
            this.fileListView.CheckBoxes = true;
            this.fileListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.fileListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileListView.GridLines = true;
            this.fileListView.Location = new System.Drawing.Point(0, 97);
            this.fileListView.Name = "fileListView";
            this.fileListView.Size = new System.Drawing.Size(637, 293);
            this.fileListView.TabIndex = 4;
            this.fileListView.UseCompatibleStateImageBehavior = false;
            this.fileListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Path";
            this.columnHeader1.Width = 632;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.backButton);
            this.panel1.Controls.Add(this.cancelSimpleButton);
            this.panel1.Controls.Add(this.importSimpleButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 390);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(637, 41);
            this.panel1.TabIndex = 1;
            // 
            // backButton
            // 
            this.backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.backButton.Location = new System.Drawing.Point(394, 15);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(75, 23);
            this.backButton.TabIndex = 4;
            this.backButton.Text = "Back";
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // cancelSimpleButton
            // 
            this.cancelSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelSimpleButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelSimpleButton.Location = new System.Drawing.Point(556, 15);
            this.cancelSimpleButton.Name = "cancelSimpleButton";
            this.cancelSimpleButton.Size = new System.Drawing.Size(75, 23);
            this.cancelSimpleButton.TabIndex = 2;
            this.cancelSimpleButton.Text = "Cancel";
            this.cancelSimpleButton.Click += new System.EventHandler(this.cancelSimpleButton_Click);
            // 
            // importSimpleButton
            // 
            this.importSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.importSimpleButton.Location = new System.Drawing.Point(475, 15);
            this.importSimpleButton.Name = "importSimpleButton";
            this.importSimpleButton.Size = new System.Drawing.Size(75, 23);
            this.importSimpleButton.TabIndex = 0;
            this.importSimpleButton.Text = "Create";
            this.importSimpleButton.Click += new System.EventHandler(this.importSimpleButton_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.selectAllCheckBox);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(637, 97);
            this.panel3.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.newProjectTextBox);
            this.panel4.Controls.Add(this.addToExistingProjectComboBox);
            this.panel4.Controls.Add(this.existingProjectRadioButton);
            this.panel4.Controls.Add(this.newProjectRadioButton);
            this.panel4.Location = new System.Drawing.Point(4, 4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(633, 54);
            this.panel4.TabIndex = 6;
            // 
            // newProjectTextBox
            // 
            this.newProjectTextBox.Location = new System.Drawing.Point(3, 27);
            this.newProjectTextBox.Name = "newProjectTextBox";
            this.newProjectTextBox.Size = new System.Drawing.Size(256, 20);
            this.newProjectTextBox.TabIndex = 7;
            // 
            // addToExistingProjectComboBox
            // 
            this.addToExistingProjectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.addToExistingProjectComboBox.FormattingEnabled = true;
            this.addToExistingProjectComboBox.Location = new System.Drawing.Point(349, 27);
            this.addToExistingProjectComboBox.Name = "addToExistingProjectComboBox";
            this.addToExistingProjectComboBox.Size = new System.Drawing.Size(281, 21);
            this.addToExistingProjectComboBox.TabIndex = 6;
            // 
            // existingProjectRadioButton
            // 
            this.existingProjectRadioButton.AutoSize = true;
            this.existingProjectRadioButton.Location = new System.Drawing.Point(349, 3);
            this.existingProjectRadioButton.Name = "existingProjectRadioButton";
            this.existingProjectRadioButton.Size = new System.Drawing.Size(131, 17);
            this.existingProjectRadioButton.TabIndex = 4;
            this.existingProjectRadioButton.Text = "Add to existing project";
            this.existingProjectRadioButton.UseVisualStyleBackColor = true;
            this.existingProjectRadioButton.CheckedChanged += new System.EventHandler(this.existingProjectRadioButton_CheckedChanged);
            // 
            // newProjectRadioButton
            // 
            this.newProjectRadioButton.AutoSize = true;
            this.newProjectRadioButton.Checked = true;
            this.newProjectRadioButton.Location = new System.Drawing.Point(3, 3);
            this.newProjectRadioButton.Name = "newProjectRadioButton";
            this.newProjectRadioButton.Size = new System.Drawing.Size(117, 17);
            this.newProjectRadioButton.TabIndex = 5;
            this.newProjectRadioButton.TabStop = true;
            this.newProjectRadioButton.Text = "Create new project";
            this.newProjectRadioButton.UseVisualStyleBackColor = true;
            this.newProjectRadioButton.CheckedChanged += new System.EventHandler(this.newProjectRadioButton_CheckedChanged);
            // 
            // selectAllCheckBox
            // 
            this.selectAllCheckBox.AutoSize = true;
            this.selectAllCheckBox.Location = new System.Drawing.Point(4, 77);
            this.selectAllCheckBox.Name = "selectAllCheckBox";
            this.selectAllCheckBox.Size = new System.Drawing.Size(70, 17);
            this.selectAllCheckBox.TabIndex = 2;
            this.selectAllCheckBox.Text = "Select all";
            this.selectAllCheckBox.UseVisualStyleBackColor = true;
            this.selectAllCheckBox.CheckedChanged += new System.EventHandler(this.checkAllCheckBox_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 61);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(166, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Select files to import to the project";
            // 
            // ImportFilesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Name = "ImportFilesControl";
            this.Size = new System.Drawing.Size(637, 431);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

    }
}
