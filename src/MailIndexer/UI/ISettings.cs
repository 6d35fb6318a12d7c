/*
 * Settings contract with a single read-write folder path value.
 */
namespace MailIndexer.UI
{
	public interface ISettings
	{
		string Folder_Path { get; set; }
	}
}
