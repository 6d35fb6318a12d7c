/*
 * Handler signatures for the resource-removing and resource-removed project events.
 */
namespace MailIndexer.ProjectManagement
{
	public delegate void ResourceRemovedEventHandler(object sender, ResourceRemovedEventEventArgs e);

	public delegate void ResourceRemovingEventHandler(object sender, ResourceRemovingEventEventArgs e);
}
