/*
 * Carries the added project for Projects.ProjectAdded, whose delegate takes these args first and
 * the sender second.
 */
using System;

namespace MailIndexer.ProjectManagement
{
    /// <summary>
    /// Published argument
    /// </summary>
    /// <remarks></remarks>
    public class ProjectAddedEventArgs : EventArgs
    {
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
