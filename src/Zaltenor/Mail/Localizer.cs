/*
 * Zaltenor.Mail.Localizer: the texts of the mail library. Each field holds its own name until a
 * language file (see Zaltenor.Toys.LocalizerContext) replaces it.
 */
namespace Zaltenor.Mail
{
    /// <summary>
    /// The fields are static and not readonly, so a replacement affects every later read; a text
    /// already copied into a list row or HTML label stays until that control or document is
    /// rebuilt.
    /// </summary>
    public static class Localizer
    {
        public static string MailManager_WarningBusy = "MailManager_WarningBusy";
        /// <summary>
        /// Read as a row name by HeaderInfoControl, and HTML-encoded by MailHTMLHeader as
        /// subject_label.
        /// </summary>
        public static string MailHeader_Subject = "MailHeader_Subject";
        public static string MailHeader_From = "MailHeader_From";
        public static string MailHeader_To = "MailHeader_To";
        public static string MailHeader_Cc = "MailHeader_Cc";
        public static string MailHeader_Bcc = "MailHeader_Bcc";
        public static string MailHeader_SentTime = "MailHeader_SentTime";
        public static string MailHeader_ReceivedTime = "MailHeader_ReceivedTime";
        /// <summary>
        /// Used by the HTML header as att_label; the properties list has no attachments row.
        /// </summary>
        public static string MailHeader_Attachments = "MailHeader_Attachments";
        /// <summary>
        /// Names the properties list row that shows the size in KB.
        /// </summary>
        public static string MailHeader_Size = "MailHeader_Size";
        /// <summary>
        /// The MailLink_ texts name the LinkInfoControl rows; MailLink_Folder appears only for a
        /// link that is a MailHeader.
        /// </summary>
        public static string MailLink_File = "MailLink_File";
        public static string MailLink_Format = "MailLink_Format";
        public static string MailLink_Folder = "MailLink_Folder";
        public static string MailLink_EntryId = "MailLink_EntryId";
    }
}
