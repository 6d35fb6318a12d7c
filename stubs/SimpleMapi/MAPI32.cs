/*
 * Stands in for Simple MAPI (MAPISendMail of mapi32.dll, a host program's interface: the default mail client
 * behind it composes and sends). Nothing is sent: the call writes the message it was given (subject,
 * recipients, attached files, text) to the outbox folder named by the MAILVIEWER_OUTBOX environment variable,
 * else MailViewer.Outbox in the temp folder, and returns SUCCESS_SUCCESS. The message types carry the fields of
 * the Simple MAPI structures as managed arrays instead of pointers.
 */
using System;
using System.IO;
using System.Text;

namespace SimpleMapi
{
    public class MapiRecipDesc
    {
        public int RecipClass;
        public string Name;
        public string Address;
    }

    public class MapiFileDesc
    {
        public int Position;
        public string PathName;
        public string FileName;
    }

    public class MapiMessage
    {
        public string Subject;
        public string NoteText;
        public MapiRecipDesc[] Recips;
        public MapiFileDesc[] Files;
    }

    public static class MAPI32
    {
        public const int SUCCESS_SUCCESS = 0;
        public const int MAPI_USER_ABORT = 1;
        public const int MAPI_E_ATTACHMENT_NOT_FOUND = 11;
        public const int MAPI_TO = 1;
        public const int MAPI_CC = 2;
        public const int MAPI_LOGON_UI = 0x1;
        public const int MAPI_DIALOG = 0x8;

        public static int MAPISendMail(IntPtr session, IntPtr uiParam, MapiMessage message, int flags, int reserved)
        {
            var text = new StringBuilder();
            text.Append("Subject: " + message.Subject).Append("\r\n");
            text.Append("Flags: " + flags).Append("\r\n");
            foreach (var recipient in message.Recips ?? new MapiRecipDesc[0])
            {
                text.Append((recipient.RecipClass == MAPI_CC ? "Cc: " : "To: ") + recipient.Name + " <" + recipient.Address + ">").Append("\r\n");
            }
            foreach (var file in message.Files ?? new MapiFileDesc[0])
            {
                if (!File.Exists(file.PathName))
                {
                    return MAPI_E_ATTACHMENT_NOT_FOUND;
                }
                text.Append("Attachment: " + file.FileName).Append("\r\n");
            }
            text.Append("\r\n");
            text.Append(message.NoteText);

            string folder = Environment.GetEnvironmentVariable("MAILVIEWER_OUTBOX");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Path.GetTempPath(), "MailViewer.Outbox");
            }
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "simplemapi-" + Guid.NewGuid().ToString("N") + ".txt"), text.ToString(), Encoding.UTF8);
            return SUCCESS_SUCCESS;
        }
    }
}
