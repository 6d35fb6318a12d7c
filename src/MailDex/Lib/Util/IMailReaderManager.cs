/*
 * The pooled reader access that MailReaderManager offers to the viewer, the indexer and the exporter.
 */
using System.Collections.Generic;
using System.IO;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;

namespace MailDex.Lib.Util
{
    /// <summary>
    /// Each call names the source mail file by its path instead of taking an open reader.
    /// </summary>
    public interface IMailReaderManager
    {
        /// <summary>
        /// The indexer passes an empty MemoryStream here and then sets its Position to 0 before
        /// converting the content.
        /// </summary>
        void WriteAttachment(string sourceMailFilePath, Attachment att, Stream stream);

        void SaveMessage(string sourceMailFilePath, Message msg, string path);

        IEnumerable<Message> ReadMessages(string sourceMailFilePath, string folderEntryID);

        IEnumerable<Message> ReadMessages(string sourceMailFilePath, Folder mailFolder, bool includeSubfolders = false);

        Folder GetFolder(string sourceMailFilePath, string mailFolderPath);

        Message ReadMessage(string sourceMailFilePath, string entryID);
    }
}
