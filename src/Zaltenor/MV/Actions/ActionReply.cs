using Zaltenor.Mail;

namespace Zaltenor.MV.Actions
{
  /// <summary>
  /// Reply variant of the reply/forward action; it fixes actionType to Reply and leaves the base
  /// class to honour toAll.
  /// </summary>
  public class ActionReply : ActionReplyAndForward
  {
    public ActionReply(MailHeader header, bool toAll)
      : base(header, toAll)
    {
      this.actionType = ActionType.Reply;
    }
  }
}
