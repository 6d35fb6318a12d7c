/*
 * Carries data for Projects.ProjectChanged: the project, the resource involved if any, and the
 * kind of change as a ProjectChange. It does not derive from EventArgs, which the event's own
 * delegate type allows. All three properties are plain settable values that stay null or default
 * until set.
 */
namespace MailIndexer.ProjectManagement
{
    public class ProjectChangedEventArgs
    {
        public ProjectChangedEventArgs()
        {
        }

        private ProjectChange projectChange;

        public ProjectChange ProjectChange
        {
            get
            {
                return projectChange;
            }
            set
            {
                projectChange = value;
            }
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

        private Indexing.Resources.Resource resource;

        public Indexing.Resources.Resource Resource
        {
            get
            {
                return resource;
            }
            set
            {
                resource = value;
            }
        }
    }
}
