/*
 * Runs a two-step dialog. First it shows a checkbox list of drives read through WMI: removable
 * drives, or network drives when NetworkDrives is set. Then an embedded ImportFilesControl
 * receives the mail container files found on the ticked drives. ShowDialog fills the list, and
 * Next searches each ticked row's Path column and swaps the list panel for the import control.
 * That control's Back button rebuilds the list and keeps the earlier ticks. Its project and file
 * events are re-raised with the dialog as sender, and its finish and cancel events set
 * DialogResult, which closes the modal dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using MailIndexer.Indexing.Resources;
using MailIndexer.ProjectManagement;

namespace MailIndexer.UI
{
	public class ImportFilesFromAttachedDrivesDialog : Zaltenor.Forms.BaseForm
	{
		/// <summary>
		/// Chooses the drive source in LoadDrives and the wording in ShowDialog, so it must be set
		/// before ShowDialog is called.
		/// </summary>
		private bool networkDrives;
		private System.ComponentModel.IContainer components;

		private ImportFilesControl importFilesControl1;

		private System.Windows.Forms.Panel panelAttachedDrives;

		private System.Windows.Forms.ListView listFilesAttachedDrives;

		private System.Windows.Forms.ColumnHeader columnHeader1;

		private System.Windows.Forms.ColumnHeader columnHeader2;

		private System.Windows.Forms.Panel panel1;

		private System.Windows.Forms.CheckBox chkSelectAllAttachedDrives;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Panel panel3;

		private DevExpress.XtraEditors.SimpleButton simpleButton3;

		private DevExpress.XtraEditors.SimpleButton btnCancelAttachedDrives;

		public event System.EventHandler<ProjectAddedEventArgs> ProjectAdded;

		public event System.EventHandler<FileAddedEventArgs> FileAdded;

		public bool NetworkDrives
		{
			get
			{
				return this.networkDrives;
			}
			set
			{
				this.networkDrives = value;
			}
		}

		public ImportFilesFromAttachedDrivesDialog()
		{
			this.InitializeComponent();
			importFilesControl1.ProjectAdded += OnProjectAdded;
			importFilesControl1.FileAdded += OnFileAdded;
			// Finish maps to OK and cancel maps to Cancel; assigning DialogResult on a modal form
			// closes it.
			importFilesControl1.ImportFilesFinished += OnImportFilesFinished;
			importFilesControl1.ImportFilesCanceled += OnImportFilesCanceled;
		}

		private void OnImportFilesCanceled(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		private void OnImportFilesFinished(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Re-raises with the dialog as sender, so subscribers see this form rather than the inner
		/// control; with no handler attached nothing happens.
		/// </summary>
		private void OnFileAdded(object sender, FileAddedEventArgs e)
		{
			if (this.FileAdded != null)
			{
				this.FileAdded(this, e);
			}
		}

		private void OnProjectAdded(object sender, ProjectAddedEventArgs e)
		{
			if (this.ProjectAdded != null)
			{
				this.ProjectAdded(this, e);
			}
		}

		/// <summary>
		/// Rebuilds the list from a fresh WMI query. With checkedDrives null every row starts
		/// ticked; otherwise a row is ticked only if a remembered drive has the same volume label
		/// and root name, e.g. E:\ labelled BACKUP stays ticked after Back while both still match.
		/// </summary>
		private void LoadDrives(List<DriveInfo> checkedDrives = null)
		{
			this.listFilesAttachedDrives.Items.Clear();
			IEnumerable<DriveInfoWrapper> enumerable = networkDrives ? GetNetworkDrives() : GetRemovableDrives();
			if (enumerable != null)
			{
				foreach (DriveInfoWrapper item in enumerable)
				{
					ListViewItem listViewItem = this.listFilesAttachedDrives.Items.Add(new ListViewItem(new string[]
					{
						item.DisplayName,
						item.Path
					}));
					listViewItem.Checked = (checkedDrives == null || checkedDrives.Any((DriveInfo c) => c.Name == item.DriveInfo.Name && c.VolumeLabel == item.DriveInfo.VolumeLabel));
					// The wrapper is kept so the Back handler can recover each ticked row's
					// DriveInfo.
					listViewItem.Tag = item;
				}
			}
			this.panelAttachedDrives.Visible = true;
			this.importFilesControl1.Visible = false;
			// Both views fill the same area, so visibility alone decides which one is seen.
			this.importFilesControl1.Dock = (this.panelAttachedDrives.Dock = DockStyle.Fill);
			if (checkedDrives == null)
			{
				this.chkSelectAllAttachedDrives.Checked = true;
			}
		}

		private void chkSelectAllAttachedDrives_CheckedChanged(object sender, System.EventArgs e)
		{
			foreach (object obj in this.listFilesAttachedDrives.Items)
			{
				((ListViewItem)obj).Checked = this.chkSelectAllAttachedDrives.Checked;
			}
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			List<FileInfo> files = new List<FileInfo>();
			foreach (object obj in this.listFilesAttachedDrives.Items)
			{
				ListViewItem listViewItem = (ListViewItem)obj;
				if (listViewItem.Checked)
				{
					// A drive whose search throws ArgumentException adds no files, and the loop
					// continues with the next ticked drive.
					try
					{
						// Searches the Path column text: the root such as E:\ for local drives, or
						// the provider name for network drives.
						IEnumerable<FileInfo> source = MailFilesFinder.SearchLocation(listViewItem.SubItems[1].Text, Project.ContainerExts, true);
						source.ToList<FileInfo>().ForEach(delegate(FileInfo fn)
						{
							// A file reached through two ticked drives is added once, compared by
							// full path; the check is a linear scan, so cost grows with the square
							// of the file count.
							if (!files.Exists((FileInfo x) => x.FullName == fn.FullName))
							{
								files.Add(fn);
							}
						});
					}
					catch (ArgumentException)
					{
					}
				}
			}
			// The import control receives the combined list before DataBind, then replaces the
			// drive panel on screen.
			this.importFilesControl1.FileInfos = CheckedFileInfo.FromFileInfos(files);
			this.importFilesControl1.DataBind();
			this.panelAttachedDrives.Visible = false;
			this.importFilesControl1.Visible = true;
		}

		public DialogResult ShowDialog(IWin32Window owner)
		{
			// The list is loaded first, and then the label and title are set by mode; Localize
			// writes the removable-drive wording, so calling it after this point would overwrite
			// the network text.
			this.LoadDrives(null);
			this.label1.Text = (this.networkDrives ? Localizer.Select_network_drive_s__to_search_ : Localizer.Select_removable_drive_s__to_search_);
			this.Text = (this.networkDrives ? Localizer.Import_Files_From_Network_Drive_s_ : Localizer.Import_Files_From_Attached_Drive_s_);
			this.panelAttachedDrives.Visible = true;
			this.importFilesControl1.Visible = false;
			return base.ShowDialog(owner);
		}

		public void Localize()
		{
			this.columnHeader1.Text = Localizer.Name;
			this.columnHeader2.Text = Localizer.Path;
			this.chkSelectAllAttachedDrives.Text = Localizer.Select_All;
			this.label1.Text = Localizer.Select_removable_drive_s__to_search_;
			this.simpleButton3.Text = Localizer.Next;
			this.btnCancelAttachedDrives.Text = Localizer.Cancel;
			this.Text = Localizer.Import_Files_From_Attached_Drive_s_;
			this.importFilesControl1.Localize();
		}

		/// <summary>
		/// Remembers the DriveInfo of every ticked row, then re-queries the drives and restores
		/// ticks by label and name matching in LoadDrives.
		/// </summary>
		private void importFilesControl1_BackButtonClicked(object sender, System.EventArgs e)
		{
			List<DriveInfo> list = new List<DriveInfo>();
			foreach (object obj in this.listFilesAttachedDrives.Items)
			{
				ListViewItem listViewItem = (ListViewItem)obj;
				if (listViewItem.Checked)
				{
					list.Add((listViewItem.Tag as DriveInfoWrapper).DriveInfo);
				}
			}
			this.LoadDrives(list);
			this.panelAttachedDrives.Visible = true;
			this.importFilesControl1.Visible = false;
		}

		/// <summary>
		/// Walks nested WMI queries, where each result's Id or Name value formats the next query
		/// down. A drive is added when the outermost object's interface value, lowercased, contains
		/// the removable marker. The DriveInfo chosen is the one whose root name, with its trailing
		/// backslash removed, equals the innermost object's Id.
		/// </summary>
		private List<DriveInfoWrapper> GetRemovableDrives()
		{
			List<DriveInfoWrapper> list = new List<DriveInfoWrapper>();
			DriveInfo[] drives = DriveInfo.GetDrives();
			using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(WmiStrings.DrivesQuery()))
			{
				foreach (ManagementObject managementObject in managementObjectSearcher.Get())
				{
					using (ManagementObjectCollection managementObjectCollection = new ManagementObjectSearcher(string.Format(WmiStrings.PartitionsQueryFormat(), managementObject[WmiStrings.IdKey()])).Get())
					{
						foreach (ManagementBaseObject managementBaseObject in managementObjectCollection)
						{
							ManagementObject managementObject2 = (ManagementObject)managementBaseObject;
							if (managementObject2 != null)
							{
								using (ManagementObjectCollection managementObjectCollection2 = new ManagementObjectSearcher(string.Format(WmiStrings.LogicalDisksQueryFormat(), managementObject2[WmiStrings.IdKey()])).Get())
								{
									foreach (ManagementBaseObject managementBaseObject2 in managementObjectCollection2)
									{
										ManagementObject managementObject3 = (ManagementObject)managementBaseObject2;
										if (managementObject3 != null)
										{
											using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = new ManagementObjectSearcher(string.Format(WmiStrings.VolumeQueryFormat(), managementObject3[WmiStrings.NameKey()])).Get().GetEnumerator())
											{
												// Only the first result of the innermost query is
												// read.
												managementObjectEnumerator.MoveNext();
												using (ManagementObject managementObject4 = (ManagementObject)managementObjectEnumerator.Current)
												{
													if (managementObject[WmiStrings.InterfaceKey()].ToString().ToLowerInvariant().Contains(WmiStrings.RemovableMarker()))
													{
														// Single throws unless exactly one drive root
														// matches.
														DriveInfo driveInfo = ((IEnumerable<DriveInfo>)drives).Single((DriveInfo fn) => fn.Name.TrimEnd(new char[]
														{
															'\\'
														}) == managementObject4[WmiStrings.IdKey()].ToString());
														list.Add(new DriveInfoWrapper(driveInfo, null));
													}
												}
											}
											// Each ManagementObject is disposed once the queries
											// nested under it have finished.
											managementObject3.Dispose();
										}
									}
								}
								managementObject2.Dispose();
							}
						}
					}
					managementObject.Dispose();
				}
			}
			return list;
		}

		private List<DriveInfoWrapper> GetNetworkDrives()
		{
			List<DriveInfoWrapper> list = new List<DriveInfoWrapper>();
			// Queries in the scope from NetworkScope; each result's Id plus PathSuffix forms the
			// DriveInfo root, and its provider name becomes the Path column.
			ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(WmiStrings.NetworkScope(), WmiStrings.NetworkDrivesQuery());
			foreach (ManagementObject managementObject in managementObjectSearcher.Get())
			{
				DriveInfo driveInfo = new DriveInfo(managementObject[WmiStrings.IdKey()]?.ToString() + WmiStrings.PathSuffix());
				list.Add(new DriveInfoWrapper(driveInfo, (string)managementObject[WmiStrings.ProviderNameKey()]));
				managementObject.Dispose();
			}
			managementObjectSearcher.Dispose();
			return list;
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
		/// The drive panel holds the list, with a header strip above it and a button strip below,
		/// while the import control fills the same client area. ControlBox is off, so the dialog
		/// closes only through Cancel, whose DialogResult is preset, or through the import
		/// control's events.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelAttachedDrives = new System.Windows.Forms.Panel();
			this.listFilesAttachedDrives = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkSelectAllAttachedDrives = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancelAttachedDrives = new DevExpress.XtraEditors.SimpleButton();
			this.importFilesControl1 = new MailIndexer.UI.ImportFilesControl();
			this.panelAttachedDrives.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			base.SuspendLayout();
			this.panelAttachedDrives.Controls.Add(this.listFilesAttachedDrives);
			this.panelAttachedDrives.Controls.Add(this.panel1);
			this.panelAttachedDrives.Controls.Add(this.panel3);
			this.panelAttachedDrives.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelAttachedDrives.Location = new System.Drawing.Point(0, 0);
			this.panelAttachedDrives.Name = "panelAttachedDrives";
			this.panelAttachedDrives.Size = new System.Drawing.Size(636, 454);
			this.panelAttachedDrives.TabIndex = 6;
			this.listFilesAttachedDrives.CheckBoxes = true;
			this.listFilesAttachedDrives.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
			{
				this.columnHeader1,
				this.columnHeader2
			});
			this.listFilesAttachedDrives.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listFilesAttachedDrives.GridLines = true;
			this.listFilesAttachedDrives.Location = new System.Drawing.Point(0, 44);
			this.listFilesAttachedDrives.Name = "listFilesAttachedDrives";
			this.listFilesAttachedDrives.Size = new System.Drawing.Size(636, 360);
			this.listFilesAttachedDrives.TabIndex = 1;
			this.listFilesAttachedDrives.UseCompatibleStateImageBehavior = false;
			this.listFilesAttachedDrives.View = System.Windows.Forms.View.Details;
			this.columnHeader1.Text = "Name";
			this.columnHeader1.Width = 120;
			this.columnHeader2.Text = "Path";
			this.columnHeader2.Width = 450;
			this.panel1.Controls.Add(this.chkSelectAllAttachedDrives);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(636, 44);
			this.panel1.TabIndex = 3;
			this.chkSelectAllAttachedDrives.AutoSize = true;
			this.chkSelectAllAttachedDrives.Location = new System.Drawing.Point(6, 21);
			this.chkSelectAllAttachedDrives.Name = "chkSelectAllAttachedDrives";
			this.chkSelectAllAttachedDrives.Size = new System.Drawing.Size(69, 17);
			this.chkSelectAllAttachedDrives.TabIndex = 1;
			this.chkSelectAllAttachedDrives.Text = "Select All";
			this.chkSelectAllAttachedDrives.UseVisualStyleBackColor = true;
			this.chkSelectAllAttachedDrives.CheckedChanged += this.chkSelectAllAttachedDrives_CheckedChanged;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(181, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Select removable drive(s) to search:";
			this.panel3.Controls.Add(this.simpleButton3);
			this.panel3.Controls.Add(this.btnCancelAttachedDrives);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 404);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(636, 50);
			this.panel3.TabIndex = 2;
			this.simpleButton3.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.simpleButton3.Location = new System.Drawing.Point(477, 24);
			this.simpleButton3.Name = "simpleButton3";
			this.simpleButton3.Size = new System.Drawing.Size(75, 23);
			this.simpleButton3.TabIndex = 2;
			this.simpleButton3.Text = "Next";
			this.simpleButton3.Click += this.btnNext_Click;
			this.btnCancelAttachedDrives.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancelAttachedDrives.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancelAttachedDrives.Location = new System.Drawing.Point(558, 24);
			this.btnCancelAttachedDrives.Name = "btnCancelAttachedDrives";
			this.btnCancelAttachedDrives.Size = new System.Drawing.Size(75, 23);
			this.btnCancelAttachedDrives.TabIndex = 1;
			this.btnCancelAttachedDrives.Text = "Cancel";
			this.importFilesControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.importFilesControl1.FileInfos = null;
			this.importFilesControl1.Location = new System.Drawing.Point(0, 0);
			this.importFilesControl1.Name = "importFilesControl1";
			this.importFilesControl1.Size = new System.Drawing.Size(636, 454);
			this.importFilesControl1.TabIndex = 0;
			this.importFilesControl1.BackButtonClicked += this.importFilesControl1_BackButtonClicked;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(636, 454);
			base.ControlBox = false;
			base.Controls.Add(this.importFilesControl1);
			base.Controls.Add(this.panelAttachedDrives);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ImportFilesFromAttachedDrivesDialog";
			base.ShowInTaskbar = false;
			this.Text = "Import Files From Attached Drive(s)";
			this.panelAttachedDrives.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel3.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
