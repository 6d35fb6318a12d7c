using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaltenor.Mail;
using Zaltenor.Toys;

namespace Zaltenor.MV.Actions
{
  /// <summary>
  /// Holds the mail headers picked for a drag-drop operation and sets the action up as cancellable.
  /// Its progress total is the number of headers. Both constructors go through Initialize; the
  /// single-mail one wraps its header in a one-element array. Ignore_Progress copies the step of an
  /// incoming progress event into this action's progress and reports it. Once the action is
  /// cancelled, it marks the event as cancelled instead.
  /// </summary>
  public class ActionPrepareDragDrop : Zaltenor.Toys.Action
  {
    public ActionPrepareDragDrop(MailHeader mail)
      : base(Localizer.Action_PrepareDragDrop_Name)
    {
      Initialize(new MailHeader[] { mail });
    }

    public ActionPrepareDragDrop(ICollection<MailHeader> list)
      : base(Localizer.Action_PrepareDragDrop_Name)
    {
      Initialize(list);
    }

    public IDataObject DataObject
    {
      get { return dataObject; }
    }
    
    private void Ignore_Progress(object sender, ProgressStatusEventArgs eventArgs)
    {
      if (Canceled)
      {
        // Setting the event's Canceled flag passes this action's cancellation back to whoever
        // raised the progress event.
        eventArgs.Canceled = Canceled;
        return;
      }
      Progress.Step = eventArgs.Status.Step;
      ReportProgress();
    }

    protected override void DoWork()
    {

    }

    private void Initialize(System.Collections.Generic.ICollection<MailHeader> list)
    {
      this.list = list;
      CanBeCanceled = true;
      Progress.Total = list.Count;
    }

    private System.Collections.Generic.ICollection<MailHeader> list;
    private IDataObject dataObject;
  }
}
