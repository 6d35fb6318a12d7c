/*
 * Reasons a running operation can be cancelled: resource deletion or host application shutdown.
 */
namespace MailIndexer
{
	public enum CancelOperationReason
	{
		Deleting, 
		HostApplicationClosing
	}
}
