/*
 * Shows one file resource's indexing errors in a read-only grid. Assigning FileResource turns each
 * error into a display row that also carries the file name, project name and full path. A
 * double-click on a row hands that row to ErrorReportItemClicked subscribers. Column captions and
 * the title come from Localizer, first in the designer and then again on every localizer update.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Zaltenor.Forms;
using Zaltenor.Toys;
using MailIndexer.Indexing.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MailIndexer.UI
{
 public partial class ErrorReport : BaseForm
 {
  /// <summary>
  /// Event that is raised when user clicks one of the rows in the error report
  /// </summary>
  public event EventHandler<IndexingErrorDisplayWrapper> ErrorReportItemClicked;

  /// <summary>
  /// File resource that is associated with this error report view
  /// </summary>
  private FileResource fileResource;

  public FileResource FileResource
  {
   get => fileResource;
   set
   {
    // Each assignment builds a fresh list and replaces the grid's data source. The assigned value,
    // its Errors list and its Project must all be non-null for this to work.
    fileResource = value;
    var list = new List<IndexingErrorDisplayWrapper>();
    fileResource.Errors.ForEach(d => list.Add(new IndexingErrorDisplayWrapper()
    {
     IsMailItemReadError = d.IsMailItemReadError,
     MessageID = d.MessageID,
     Subject = d.Subject,
     OriginalException = d.OriginalExceptionMessage,
     ErrorMessage = d.ErrorMessage,
     AttachmentName = d.AttachmentName,
     File = fileResource.Name,
     Project = fileResource.Project.ProjectName,
     IndexingError = d,
     FileFullPath = fileResource.Path
    }));
    // The grid matches each column's FieldName to a wrapper property name. Columns bound through
    // Localizer values therefore depend on those values staying equal to the property names.
    grdErrorReport.DataSource = list;
   }
  }

  public ErrorReport()
  {
   InitializeComponent();

   // Skipping the subscription in design mode keeps the designer from attaching to the shared
   // static event.
   if (!DesignMode)
   {
    LocalizerContext.EventUpdate += LocalizerContext_EventUpdate;
   }
  }

  /// <summary>
  /// Raises this event when an item was double-clicked
  /// </summary>
  /// <param name="sender">error report grid control</param>
  /// <param name="e">event args</param>
  private void GridView1_DoubleClick(object sender, EventArgs e)
  {
   DXMouseEventArgs ea = e as DXMouseEventArgs;
   DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
   GridHitInfo info = view.CalcHitInfo(ea.Location);
   // check the mouse is within the grid row area
   if (info.InRow || info.InRowCell)
   {
    // get the row's value
    IndexingErrorDisplayWrapper doubleClickedRow = view.GetRow(info.RowHandle) as IndexingErrorDisplayWrapper;
    // The row is the wrapper built in the FileResource setter, so handlers also receive the
    // original IndexingError and FileFullPath, which have no columns.
    ErrorReportItemClicked(this, doubleClickedRow);
   }
  }

  /// <summary>
  /// Raises this event to cleanup unmanaged resources
  /// </summary>
  /// <param name="disposing">indicates if disposing unmanaged resources or not</param>
  protected override void Dispose(bool disposing)
  {
   if (disposing)
   {
    LocalizerContext.EventUpdate -= LocalizerContext_EventUpdate;
   }
   if (disposing && (components != null))
   {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  /// <summary>
  /// Raises this event when localizer context changes by changing columns headers, form title and button labels accordingly
  /// </summary>
  /// <param name="sender">contextual source of this event</param>
  /// <param name="e">standard event args</param>
  private void LocalizerContext_EventUpdate(object sender, EventArgs e)
  {
   // Re-reads the current Localizer values. Only captions and the title change here; FieldName
   // bindings stay as the designer set them.
   colErrorMessage.Caption = Localizer.Error_Message;
   colSubject.Caption = Localizer.Subject;
   colMessageID.Caption = Localizer.Message_ID;
   colAttachmentName.Caption = Localizer.Attachment_Name;
   colFile.Caption = Localizer.File;
   colProject.Caption = Localizer.Project;
   this.Text = Localizer.Error_Report;
  }
 }
}
