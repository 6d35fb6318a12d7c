/*
 * Adds a Flag to a progress report; MailSearcher sets it true only in the empty report it sends
 * first.
 */
using Zaltenor.Mail;
using Licensing;

namespace MailViewer
{
    class FlagReport : ProgressReport
    {
        #region Properties and Fields
        internal bool Flag { get; set; }
        #endregion
    }
}
