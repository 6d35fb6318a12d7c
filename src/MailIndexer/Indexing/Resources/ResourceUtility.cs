/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
using log4net;
using log4net.Repository.Hierarchy;
using MailIndexer.ProjectManagement;

namespace MailIndexer.Indexing.Resources
{
    public class ResourceUtility
    {
        public ResourceUtility()
        {
            
        }
    }
}
