/*
 * Carries the resource and its project for removal events: the removing type is raised by
 * ProjectManager before removal, the removed type by Project.RemoveResource after it.
 */
using System;
using MailIndexer.Indexing.Resources;

namespace MailIndexer.ProjectManagement
{
    public class ResourceRemovedEventEventArgs : EventArgs
    {
        public Resource Resource { get; set; }
        public Project Project { get; set; }
    }

    public class ResourceRemovingEventEventArgs : ResourceRemovedEventEventArgs
    {
        public ResourceRemovingEventEventArgs()
            : base()
        {
        }
    }
}
