/*
 * Reply-and-forward action made with its flag true and typed EditAndForward.
 */
namespace Zaltenor.MV.Actions
{
	public class ActionEditAndForward: ActionReplyAndForward 
	{
		public ActionEditAndForward( Zaltenor.Mail.MailHeader header ):base (header, true)
		{
			actionType = ActionType.EditAndForward;
		}
	}
}
