/*
 * Progress report that can also carry an exception raised while a file was scanned.
 */
using Licensing;
using System;

namespace MailViewer
{
    class ErrorReport : ProgressReport
    {
        public Exception Error { get; set; }
    }
}
