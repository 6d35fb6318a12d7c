/*
 * The surface every mail-container reader offers (BaseReader implements it), and the container
 * types that ReaderFactory maps to a reader; the names are the upper-cased file extensions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;

namespace MailDex.Lib.Readers
{
    public interface IReader : IDisposable
    {
        Folder RootFolder { get; }

        string FilePath { get; set; }

        Folder GetFolder(string folderPath);

        IEnumerable<Message> ReadMessages(Folder folder, bool includeSubfolders = false);

        IEnumerable<Message> ReadMessages(string folderEntryID);

        Message ReadMessage(string EntryID);

        void ReadMessage(Message msg);

        Message GetAttachmentMessage(Messaging.Attachment att);

        void WriteAttachment(Messaging.Attachment att, Stream outStream);

        void SaveMessage(Message msg, string path);

        void SaveMessage(Message msg, Stream stream);

        void Close();
    }

    public enum MailContainerType
    {
        PST,
        OST,
        OLM,
        MBOX,
        EML,
        EMLX,
        MSG,
        MHT,
        /// <summary>Other extensions the program opens as these types.</summary>
        MHTML = MHT,
        MBX = MBOX,
        /// <summary>The older name one caller uses for a single Outlook item file (.msg).</summary>
        PstFile = MSG
    }
}
