/*
 * Raised by ProjectManager.LoadProjects when the projects file can't be read or deserialized; the
 * message names the path and the inner exception holds the cause.
 */
using System;

namespace MailIndexer.ProjectManagement
{
    /// <summary>
    /// Exception
    /// </summary>
    /// <remarks></remarks>
    public class UnableToLoadProjectsFileException : Exception
    {
        public UnableToLoadProjectsFileException( string message, Exception inner )
            : base( message, inner )
        {
        }
    }
}
