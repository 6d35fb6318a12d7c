/*
 * Edit, deploy, accept, reject and help operations for change-tracking controls.
 */
namespace Zaltenor.Forms
{
	public interface INotifiedControl
	{
		bool TrackChanges { get; set; }
		void Deploy();
		void AcceptChanges();
		void RejectChanges();
		void Help();
		void DEBUG();
	}
}
