/*
 * Holds file counts for a project and derives the files not yet handled; ToString formats all
 * counts into one localized line.
 */
using Zaltenor.Toys;

namespace MailIndexer.ProjectManagement
{
    /// <summary>
    /// Holds statistics for a project
    /// </summary>
    /// <remarks></remarks>
    public class ProjectStatus
    {
        public long IndexedMailCount { get; set; }
         
        public int TotalCount { get; set; }
        public int IndexedCount { get; set; }
        public bool IndexingInProgress { get; set; }
        /// <summary>
        /// Files that are neither indexed nor in error: Total 10, Indexed 6, InError 1 gives 3. The
        /// value is not stored and can go below zero if the counts disagree.
        /// </summary>
        public int NotIndexedCount
        {
            get
            {
                return TotalCount - IndexedCount - InError;
            }
        }
        public int InError { get; set; }

        public override string ToString()
        {
            return string.Format(Localizer.Total_files___0___Indexed___1___In_Progress___2___Not_Indexed___3___In_Error___4_, TotalCount, IndexedCount, IndexingInProgress, NotIndexedCount, InError);
        }
    }
}
