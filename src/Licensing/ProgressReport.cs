/*
 * Holds one progress update from a background mail scan: two counts, a batch of mail headers, a
 * final-batch flag and a note.
 */
using Zaltenor.Mail;
using System.Collections.Generic;

namespace Licensing
{
    class ProgressReport
    {
        internal long Processed { get; set; }
        internal long Total { get; set; }
        internal List<MailHeader> Headers { get; set; }
        internal bool IsFinal { get; set; }
        internal string Note { get; set; }
    }
}
