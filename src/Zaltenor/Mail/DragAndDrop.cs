/*
 * Zaltenor.Mail.DragAndDrop: mail headers, mail links and mail files carried by a drag-and-drop
 * data object. Headers and links travel as arrays under their own data formats (a drag inside the
 * program); files as the usual file drop list.
 */
using System.Windows.Forms;

namespace Zaltenor.Mail
{
    public static class DragAndDrop
    {
        public static readonly string HeaderDropFormat = typeof(MailHeader).FullName + "[]";
        public static readonly string LinkDropFormat = typeof(MailLink).FullName + "[]";

        /// <summary>The dragged headers (shown with dateFormat); an empty array when there are none.</summary>
        public static MailHeader[] ParseHeaders(IDataObject data, string dateFormat)
        {
            var headers = data.GetData(HeaderDropFormat) as MailHeader[] ?? new MailHeader[0];
            foreach (MailHeader header in headers)
                if (header != null && dateFormat != null)
                    header.DateFormat = dateFormat;
            return headers;
        }

        /// <summary>The dragged links; an empty array when there are none.</summary>
        public static MailLink[] ParseLinks(IDataObject data, string dateFormat)
        {
            var links = data.GetData(LinkDropFormat) as MailLink[] ?? new MailLink[0];
            foreach (MailLink link in links)
            {
                var header = link as MailHeader;
                if (header != null && dateFormat != null)
                    header.DateFormat = dateFormat;
            }
            return links;
        }

        /// <summary>The dropped file paths; an empty array when there are none.</summary>
        public static string[] ParseFiles(IDataObject data)
        {
            return data.GetData(DataFormats.FileDrop) as string[] ?? new string[0];
        }
    }
}
