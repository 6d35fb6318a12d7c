/*
 * Same counters as ProjectStatus under a separate type for directories; it adds nothing.
 */
using Zaltenor.Toys;

namespace MailIndexer.ProjectManagement
{
    public class DirectoryStatus : ProjectStatus
    {
    }
}
