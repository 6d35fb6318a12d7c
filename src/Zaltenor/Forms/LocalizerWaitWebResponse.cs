/*
 * Caption, body and cancel-confirmation texts used by the progress and wait forms.
 */
namespace Zaltenor.Forms
{
	public static partial class Localizer
	{
		public static string WaitCaption = "Please wait...";
		public static string WaitText = "Please wait until the process has finished.";

		public static string WantToCancel = "Are you sure you want to cancel operation?";
	}
}
