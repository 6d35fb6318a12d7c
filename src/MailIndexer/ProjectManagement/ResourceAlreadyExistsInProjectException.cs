/*
 * Thrown by Project.AddResource when a file with the same path is already in a project; handlers
 * for ArgumentException catch it too.
 */
using System;

namespace MailIndexer.ProjectManagement
{
    /// <summary>
    /// Public exception
    /// </summary>
    /// <remarks></remarks>
    public class ResourceAlreadyExistsInProjectException : ArgumentException
    {
        public ResourceAlreadyExistsInProjectException( string msg )
            : base( msg )
        {
        }
    }
}
