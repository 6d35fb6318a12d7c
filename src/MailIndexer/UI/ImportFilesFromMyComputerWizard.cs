/*
 * Lists preset mail folders from the "searchLocations" configuration section as a grouped,
 * checkable list, then, on Next, gathers mail archive files from the ticked paths and hands them
 * to the embedded ImportFilesControl. Both pages fill the same client area, and only their Visible
 * flags decide which one shows. Events from the control are raised again with this form as sender,
 * and its finish or cancel sets DialogResult, which closes the modal dialog. Locations load only
 * through this type's own ShowDialog.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using MailIndexer.ProjectManagement;
using System.Configuration;
using Zaltenor.Forms;
using MailIndexer.Indexing.Resources;
using System.IO;

namespace MailIndexer.UI
{
	public class ImportFilesFromMyComputerWizard : BaseForm
	{
	  public event EventHandler<ProjectAddedEventArgs> ProjectAdded;
    public event EventHandler<FileAddedEventArgs> FileAdded;

    private ListView SearchLocationsTreeView;
    private ColumnHeader NameColumn;
    private ColumnHeader PathColumn;
    private Panel LookInPanel;
    private Panel panel2;
    private DevExpress.XtraEditors.SimpleButton simpleButton2;
    private System.Windows.Forms.Panel SelectLocationsPanel;
    private CheckBox AllCheckbox;
    private Label label1;
    private DevExpress.XtraEditors.SimpleButton simpleButton1;
    private ImportFilesControl importFilesControl1;

		public ImportFilesFromMyComputerWizard()
		{
      InitializeComponent();

      // Handlers are wired once, so every later import run reports through this form.
      importFilesControl1.ProjectAdded += new EventHandler<ProjectAddedEventArgs>(importFilesControl1_ProjectAdded);
      importFilesControl1.FileAdded += new EventHandler<FileAddedEventArgs>(importFilesControl1_FileAdded);
      importFilesControl1.ImportFilesFinished += new EventHandler(importFilesControl1_ImportFilesFinished);
      importFilesControl1.ImportFilesCanceled += new EventHandler(importFilesControl1_ImportFilesCanceled);
    }

    private void importFilesControl1_ImportFilesCanceled(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    private void importFilesControl1_ImportFilesFinished(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
    }

    private void importFilesControl1_FileAdded(object sender, FileAddedEventArgs e)
    {
      if (FileAdded != null) FileAdded(this, e);
    }

    private void importFilesControl1_ProjectAdded(object sender, ProjectAddedEventArgs e)
    {
      if (ProjectAdded != null) ProjectAdded(this, e);
    }

    /// <summary>
    /// Rebuilds the list from scratch on each call, so repeated opens never duplicate rows. A
    /// missing configuration section leaves an empty list and an empty next step.
    /// </summary>
    private void LoadSearchLocations()
    {
      SearchLocationsTreeView.Groups.Clear();
      SearchLocationsTreeView.Items.Clear();

      var locations = new List<SearchLocation>();
      
      var section = ConfigurationManager.GetSection ("searchLocations") as SearchLocationsSection;
      if ( section != null )
      {
        foreach (SearchLocationElement location in section.SearchLocations)
        {
          var loc = new SearchLocation
          {
            Name = location.Name,
            Group = location.Group,
            Path = location.Path,
          };
          locations.Add(loc);
        }
      }

      // OrderBy is stable, so locations keep their configuration order within a group. Grouping
      // makes equal groups adjacent: groups B, A, B become A, B, B, which creates two ListView
      // groups instead of three.
      var sortedlocations = locations.OrderBy(p => p.Group).ToList();
      
      string group = null;
      foreach (var loc in sortedlocations)
      {
        if (loc.Group != group)
        {
          SearchLocationsTreeView.Groups.Add(new ListViewGroup(loc.Group, loc.Group));
          group = loc.Group;
        }

        // The second column holds the resolved path, which Next_Click reads back through
        // SubItems[1]. Every location starts ticked.
        SearchLocationsTreeView.Items.Add(new ListViewItem(new string[] {loc.Name, ResolveEnvironmentFolders(loc.Path)}, SearchLocationsTreeView.Groups[group])).Checked = true;
      }

      SelectLocationsPanel.Visible = true;
      importFilesControl1.Visible = false;
      SelectLocationsPanel.Dock = importFilesControl1.Dock = DockStyle.Fill;
      // If the box is already checked, no CheckedChanged fires, but the items were ticked one by
      // one above anyway.
      AllCheckbox.Checked = true;
    }

	  /// <summary>
	  /// Replaces every occurrence of each folder token with the current user's special folder, in
	  /// a fixed order: roaming data, then local data, then Documents.
	  /// </summary>
	  private string ResolveEnvironmentFolders(string path)
    {
      return path.Replace(Constants.ApplicationData, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
                 .Replace(Constants.LocalApplicationData, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData))
                 .Replace(Constants.MyDocuments, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
    }


    /// <summary>
    /// Forces every item to match the box, discarding individual choices in both directions.
    /// </summary>
    private void AllCheckbox_CheckedChanged(object sender, EventArgs e)
    {
      foreach (ListViewItem item in SearchLocationsTreeView.Items)
      {
        item.Checked = AllCheckbox.Checked;
      }
    }

    private void Next_Click(object sender, EventArgs e)
    {
      var fileInfos = new List<FileInfo>();
      
      foreach (ListViewItem item in SearchLocationsTreeView.Items)
      {
        if (item.Checked)
        {
          try
          {
            var path = item.SubItems[1].Text;
            // Only paths that contain Constants.SubDir after lowercasing are searched recursively.
            var recurse = path.ToLower().Contains(Constants.SubDir);

            MailFilesFinder.SearchLocation(path, Project.ContainerExts, recurse)
              .ToList()
              .ForEach(file =>
              { 
                // Files found through overlapping locations are kept once, matched by exact
                // FullName. The linear Exists check makes this quadratic in the number of files.
                if (!fileInfos.Exists(f => f.FullName == file.FullName))
                  fileInfos.Add(file);
              });
          }
          catch (System.ArgumentException)
          {
          }
        }
      }

      // The file list must be set before DataBind so the control shows this search's results.
      importFilesControl1.FileInfos = CheckedFileInfo.FromFileInfos(fileInfos);

      importFilesControl1.DataBind();

      SelectLocationsPanel.Visible = false;
      importFilesControl1.Visible = true;
    }

    /// <summary>
    /// Declared with new rather than override, so a call through a Form reference skips loading the
    /// locations. Each open restarts on the location page.
    /// </summary>
    public new DialogResult ShowDialog(IWin32Window owner)
    {
      LoadSearchLocations();
      SelectLocationsPanel.Visible = true;
      importFilesControl1.Visible = false;
      return base.ShowDialog(owner);
    }

    /// <summary>
    /// Callers must invoke this themselves, because it is not run by the constructor or ShowDialog.
    /// It also localizes the child control.
    /// </summary>
    public void Localize()
    {
      NameColumn.Text = Localizer.Name;
      PathColumn.Text = Localizer.Path;
      AllCheckbox.Text = Localizer.Select_All;
      label1.Text = Localizer.Select_the_locations_you_want_to_search_;
      simpleButton2.Text = Localizer.Next;
      simpleButton1.Text = Localizer.Cancel;
      Text = Localizer.Import_Files_From_this_Computer;
      importFilesControl1.Localize();
    }

    /// <summary>
    /// Returns to the location page, and the next Next click replaces the file list.
    /// </summary>
    private void LocationsWindow_BackButtonClicked(object sender, EventArgs e)
    {
      SelectLocationsPanel.Visible = true;
      importFilesControl1.Visible = false;
    }

 protected override void Dispose(bool disposing)
      {
          if (disposing && (components != null))
          {
              components.Dispose();
          }
          base.Dispose(disposing);
      }

   	#region Windows Form Designer generated code

		//*******************************************************************************
		// InitializeComponent() - Needed for the Visual Studio Windows Forms Designer 
		// support - DO NOT REMOVE
		//*******************************************************************************
		private void InitializeComponent()
		{
      this.SearchLocationsTreeView = new System.Windows.Forms.ListView();
      this.NameColumn = new System.Windows.Forms.ColumnHeader();
      this.PathColumn = new System.Windows.Forms.ColumnHeader();
      this.LookInPanel = new System.Windows.Forms.Panel();
      this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
      this.panel2 = new System.Windows.Forms.Panel();
      this.AllCheckbox = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.SelectLocationsPanel = new System.Windows.Forms.Panel();
      this.importFilesControl1 = new MailIndexer.UI.ImportFilesControl();
      this.LookInPanel.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SelectLocationsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // SearchLocationsTreeView
      // 
      this.SearchLocationsTreeView.CheckBoxes = true;
      this.SearchLocationsTreeView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.NameColumn,
            this.PathColumn});
      this.SearchLocationsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.SearchLocationsTreeView.GridLines = true;
      this.SearchLocationsTreeView.Location = new System.Drawing.Point(0, 44);
      this.SearchLocationsTreeView.Name = "SearchLocationsTreeView";
      this.SearchLocationsTreeView.Size = new System.Drawing.Size(637, 338);
      this.SearchLocationsTreeView.TabIndex = 1;
      this.SearchLocationsTreeView.UseCompatibleStateImageBehavior = false;
      this.SearchLocationsTreeView.View = System.Windows.Forms.View.Details;
      // 
      // NameColumn
      // 
      this.NameColumn.Text = "Name";
      this.NameColumn.Width = 120;
      // 
      // PathColumn
      // 
      this.PathColumn.Text = "Path";
      this.PathColumn.Width = 450;
      // 
      // LookInPanel
      // 
      this.LookInPanel.Controls.Add(this.simpleButton2);
      this.LookInPanel.Controls.Add(this.simpleButton1);
      this.LookInPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.LookInPanel.Location = new System.Drawing.Point(0, 382);
      this.LookInPanel.Name = "LookInPanel";
      this.LookInPanel.Size = new System.Drawing.Size(637, 50);
      this.LookInPanel.TabIndex = 2;
      // 
      // simpleButton2
      // 
      this.simpleButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleButton2.Location = new System.Drawing.Point(478, 24);
      this.simpleButton2.Name = "simpleButton2";
      this.simpleButton2.Size = new System.Drawing.Size(75, 23);
      this.simpleButton2.TabIndex = 2;
      this.simpleButton2.Text = "Next";
      this.simpleButton2.Click += new System.EventHandler(this.Next_Click);
      // 
      // simpleButton1
      // 
      this.simpleButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.simpleButton1.Location = new System.Drawing.Point(559, 24);
      this.simpleButton1.Name = "simpleButton1";
      this.simpleButton1.Size = new System.Drawing.Size(75, 23);
      this.simpleButton1.TabIndex = 1;
      this.simpleButton1.Text = "Cancel";
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.AllCheckbox);
      this.panel2.Controls.Add(this.label1);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(637, 44);
      this.panel2.TabIndex = 3;
      // 
      // AllCheckbox
      // 
      this.AllCheckbox.AutoSize = true;
      this.AllCheckbox.Location = new System.Drawing.Point(6, 21);
      this.AllCheckbox.Name = "AllCheckbox";
      this.AllCheckbox.Size = new System.Drawing.Size(69, 17);
      this.AllCheckbox.TabIndex = 1;
      this.AllCheckbox.Text = "Select All";
      this.AllCheckbox.UseVisualStyleBackColor = true;
      this.AllCheckbox.CheckedChanged += new System.EventHandler(this.AllCheckbox_CheckedChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 4);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(200, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Select the locations you want to search:";
      // 
      // SelectLocationsPanel
      // 
      this.SelectLocationsPanel.Controls.Add(this.SearchLocationsTreeView);
      this.SelectLocationsPanel.Controls.Add(this.panel2);
      this.SelectLocationsPanel.Controls.Add(this.LookInPanel);
      this.SelectLocationsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.SelectLocationsPanel.Location = new System.Drawing.Point(0, 0);
      this.SelectLocationsPanel.Name = "SelectLocationsPanel";
      this.SelectLocationsPanel.Size = new System.Drawing.Size(637, 432);
      this.SelectLocationsPanel.TabIndex = 5;
      // 
      // importFilesControl1
      // 
      this.importFilesControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.importFilesControl1.FileInfos = null;
      this.importFilesControl1.Location = new System.Drawing.Point(0, 0);
      this.importFilesControl1.Name = "importFilesControl1";
      this.importFilesControl1.Size = new System.Drawing.Size(637, 432);
      this.importFilesControl1.TabIndex = 6;
      this.importFilesControl1.BackButtonClicked += new System.EventHandler(this.LocationsWindow_BackButtonClicked);
      // 
      // ImportFilesFromMyComputerWizard
      // 
      this.AcceptButton = this.simpleButton2;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.simpleButton1;
      this.ClientSize = new System.Drawing.Size(637, 432);
      this.ControlBox = false;
      this.Controls.Add(this.importFilesControl1);
      this.Controls.Add(this.SelectLocationsPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ImportFilesFromMyComputerWizard";
      this.ShowInTaskbar = false;
      this.Text = "Import Files From this Computer";
      this.LookInPanel.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.SelectLocationsPanel.ResumeLayout(false);
      this.ResumeLayout(false);

		}
    private System.ComponentModel.IContainer components;
		#endregion
  }
}
