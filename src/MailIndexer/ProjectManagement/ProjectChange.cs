/*
 * Kinds of project change: a resource was added or removed.
 */
namespace MailIndexer.ProjectManagement
{
	public enum ProjectChange
	{
		ResourceAdded,  ResourceRemoved
	}
}
