/*
 * The mail item of an accumulated export entry (see AccumulatorFilesInfo.cs); kept apart because it
 * needs Zaltenor.Mail.
 */
using Zaltenor.Mail;

namespace Zaltenor.SmartFormats
{
    public partial class AccumulatorTempFileInfo
    {
        public IMailItem MailItem { get; set; }
    }
}
