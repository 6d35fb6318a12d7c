/*
 * Carries the project for Projects.ProjectRemoving, raised while the project is still in the list
 * and before its indexing work is cancelled.
 */
namespace MailIndexer.ProjectManagement
{
    public class ProjectRemovingEventArgs
    {
        public ProjectRemovingEventArgs()
        {
        }

        private Project project;

        public Project Project
        {
            get
            {
                return project;
            }
            set
            {
                project = value;
            }
        }
    }
}
