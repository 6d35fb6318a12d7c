/*
 * Bundles the project, resource, mail folder, group and scan-all choice that MailSearcher passes
 * to its query; a null Project makes that search cover every non-empty project.
 */
using MailIndexer.Indexing.Resources;
using MailIndexer.ProjectManagement;
using MailIndexer.UI;

namespace Licensing
{
    class SearchRequest
    {
        #region Properties
        public Project Project { get; set; }
        public Resource Resource { get; set; }
        public MailFolder MailFolder { get; set; }
        public bool ScanAll { get; set; }
        public Group Group { get; set; }
        #endregion

        /// <summary>
        /// allInclusive is stored in ScanAll and checkedGroup in Group; all values are kept as
        /// given, with no null checks.
        /// </summary>
        public SearchRequest(Project proj, Resource res, MailFolder folder, bool allInclusive, Group checkedGroup)
        {
            this.Project = proj;
            this.Resource = res;
            this.MailFolder = folder;
            this.Group = checkedGroup;
            this.ScanAll = allInclusive;
        }
    }
}
