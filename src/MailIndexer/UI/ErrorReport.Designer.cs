namespace MailIndexer.UI
{
 partial class ErrorReport
 {
  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer components = null;

  private DevExpress.XtraGrid.Columns.GridColumn colErrorMessage;
  private DevExpress.XtraGrid.Columns.GridColumn colSubject;
  private DevExpress.XtraGrid.Columns.GridColumn colMessageID;
  private DevExpress.XtraGrid.Columns.GridColumn colAttachmentName;
  private DevExpress.XtraGrid.Columns.GridColumn colFile;
  private DevExpress.XtraGrid.Columns.GridColumn colProject;
  private DevExpress.XtraGrid.GridControl grdErrorReport;
  private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

  /// <summary>
  /// Required method for Designer support
  /// </summary>
  private void InitializeComponent()
  {
   this.colErrorMessage = new DevExpress.XtraGrid.Columns.GridColumn();
   this.colSubject = new DevExpress.XtraGrid.Columns.GridColumn();
   this.colMessageID = new DevExpress.XtraGrid.Columns.GridColumn();
   this.colAttachmentName = new DevExpress.XtraGrid.Columns.GridColumn();
   this.colFile = new DevExpress.XtraGrid.Columns.GridColumn();
   this.colProject = new DevExpress.XtraGrid.Columns.GridColumn();
   this.grdErrorReport = new DevExpress.XtraGrid.GridControl();
   this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
   ((System.ComponentModel.ISupportInitialize)(this.grdErrorReport)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
   this.SuspendLayout();
   // 
   // colErrorMessage
   // 
   this.colErrorMessage.Caption = Localizer.Error_Message;
   this.colErrorMessage.FieldName = nameof(IndexingErrorDisplayWrapper.ErrorMessage);
   this.colErrorMessage.Name = "colErrorMessage";
   this.colErrorMessage.Visible = true;
   this.colErrorMessage.VisibleIndex = 0;
   // 
   // colSubject
   // 
   this.colSubject.Caption = Localizer.Subject;
   this.colSubject.FieldName = nameof(IndexingErrorDisplayWrapper.Subject);
   this.colSubject.Name = "colSubject";
   this.colSubject.Visible = true;
   this.colSubject.VisibleIndex = 1;
   // 
   // colMessageID
   // 
   this.colMessageID.Caption = Localizer.Message_ID;
   this.colMessageID.FieldName = nameof(IndexingErrorDisplayWrapper.MessageID);
   this.colMessageID.Name = "colMessageID";
   this.colMessageID.Visible = true;
   this.colMessageID.VisibleIndex = 2;
   // 
   // colAttachmentName
   // 
   this.colAttachmentName.Caption = Localizer.Attachment_Name;
   this.colAttachmentName.FieldName = nameof(IndexingErrorDisplayWrapper.AttachmentName);
   this.colAttachmentName.Name = "colAttachmentName";
   this.colAttachmentName.Visible = true;
   this.colAttachmentName.VisibleIndex = 3;
   // 
   // colFile
   // 
   this.colFile.Caption = Localizer.File;
   this.colFile.FieldName = nameof(IndexingErrorDisplayWrapper.File);
   this.colFile.Name = "colFile";
   this.colFile.Visible = true;
   this.colFile.VisibleIndex = 4;
   // 
   // colProject
   // 
   this.colProject.Caption = Localizer.Project;
   this.colProject.FieldName = nameof(IndexingErrorDisplayWrapper.Project);
   this.colProject.Name = "colProject";
   this.colProject.Visible = true;
   this.colProject.VisibleIndex = 5;
   // 
   // grdErrorReport
   // 
   this.grdErrorReport.Dock = System.Windows.Forms.DockStyle.Fill;
   this.grdErrorReport.Location = new System.Drawing.Point(0, 0);
   this.grdErrorReport.MainView = this.gridView1;
   this.grdErrorReport.Name = "grdErrorReport";
   this.grdErrorReport.Size = new System.Drawing.Size(1136, 430);
   this.grdErrorReport.TabIndex = 2;
   this.grdErrorReport.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
   this.gridView1});
   // 
   // gridView1
   // 
   this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
   this.colErrorMessage,
   this.colSubject,
   this.colMessageID,
   this.colAttachmentName,
   this.colFile,
   this.colProject});
   this.gridView1.GridControl = this.grdErrorReport;
   this.gridView1.Name = "gridView1";
   this.gridView1.OptionsBehavior.Editable = false;
   this.gridView1.DoubleClick += new System.EventHandler(this.GridView1_DoubleClick);
   // 
   // ErrorReport
   // 
   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.ClientSize = new System.Drawing.Size(1136, 430);
   this.Controls.Add(this.grdErrorReport);
   this.Name = "ErrorReport";
   this.Text = Localizer.Error_Report;
   ((System.ComponentModel.ISupportInitialize)(this.grdErrorReport)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
   this.ResumeLayout(false);
  }
 }
}
