/*
 * Collects message headers from mailbox files for listing. Each public entry point copies its
 * inputs into a CollectList and passes it to _CollectHeaders. That method splits every path into a
 * file path and an in-file folder path, then reads either the listed entries or the whole folder
 * through MailReaderManager.Instance. One wrapped MailHeader per message is added to the caller's
 * collection, and the number added is returned. A static busy flag makes a second collection throw
 * while one is running.
 */
using Zaltenor.MV.Mail;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaltenor.Mail;
using Zaltenor.Toys;
using MailDex.Lib.Util;
using MailDex.Lib.PST.Messaging;
using Zaltenor.Mail.Classes;
using MailDex.Lib.Messaging;

namespace Zaltenor.MV.Mail
{
    /// <summary>
    /// Functionality replacement for MailManager.Net.
    /// </summary>
    public static class MailManagerReplacementHelper
    {
        /// <summary>
        /// Set for the duration of a collection and cleared in finally, so a failing read still
        /// releases it. Being static, it is shared by every caller of this class.
        /// </summary>
        static bool _busy = false;

        /// <summary>
        /// Function collects all mails represented by links to MailHeaders 
        /// in the passed IEnumerable<MailLink>.
        /// </summary>
        /// <param name="links">Represents a collection of mail links, where mail resources reside.</param>
        /// <param name="to">Destination container of MailHeader instances.</param>
        public static long CollectHeaders(IEnumerable<MailLink> links, ICollection<MailHeader> to)
        {
            long messagesExtracted = 0;

            // A call made while another collection is running throws WarningException before any
            // input is read.
            if (_busy)
            {
                throw new WarningException(Zaltenor.Mail.Localizer.MailManager_WarningBusy);
            }

            _busy = true;
            try
            {
                CollectList clist = new CollectList();

                foreach (var link in links) //IEnumerable or IQueryable
                {
                    clist.Add(link);
                }

                messagesExtracted = _CollectHeaders(clist, to);
            }
            finally
            {
                _busy = false;
            }

            return messagesExtracted;
        }

        /// <summary>
        /// Function collects all mails represented by their paths (paths to *.msg or
        /// pst::folderpath?msgid) and converted into MailHeaders (adds to the collection).
        /// </summary>
        /// <param name="paths">paths (paths to *.msg or pst::folderpath?msgid)</param>
        /// <param name="to">Destination ICollection</param>
        public static long CollectHeaders(IEnumerable<string> paths, ICollection<MailHeader> to)
        {
            long messagesExtracted = 0;

            // Same guard and reset as the MailLink overload.
            if (_busy)
            {
                throw new WarningException(Zaltenor.Mail.Localizer.MailManager_WarningBusy);
            }

            _busy = true;
            try
            {
                CollectList clist = new CollectList();

                foreach (var path in paths)
                {
                    clist.Add(path);
                }

                messagesExtracted = _CollectHeaders(clist, to);
            }
            finally
            {
                _busy = false;
            }

            return messagesExtracted;
        }

        /// <summary>
        /// Splits a path of the form file::folder|rest, where startIndex is the folder's length
        /// rather than a position. For example, "C:\a.pst::/Inbox|x" has hhIndex 8 and pipeIndex
        /// 16, so the length is 16 - 10 = 6, giving ("C:\a.pst", "/Inbox"). Without "::" (or with
        /// it at index 0), the whole string is the file path and the folder is "/". Without "|",
        /// the folder runs to the end of the string.
        /// </summary>
        private static Tuple<string, string> MVCOMPathToFilePathAndMailFolderPath(string mvCOMPath)
        {
            int hhIndex = mvCOMPath.IndexOf("::");
            int pipeIndex = mvCOMPath.IndexOf("|");
            int startIndex = (pipeIndex > 0 ? pipeIndex : mvCOMPath.Length) - (hhIndex + 2);

            string filePath = mvCOMPath.Substring(0, hhIndex > 0 ? hhIndex : mvCOMPath.Length);
            string folderPath = hhIndex > 0 ? mvCOMPath.Substring(hhIndex + 2, startIndex) : "/";

            return new Tuple<string, string>(filePath, folderPath);
        }

        private static long _CollectHeaders(CollectList clist, ICollection<MailHeader> to)
        {
            long messagesExtracted = 0;

            foreach (var path in clist)
            {
                var filePathAndFolderPath = MVCOMPathToFilePathAndMailFolderPath(path.Path);

                // Paths that carry entry identifiers read just those messages; otherwise every
                // message in the resolved folder is read. Each header carries the file path.
                if (path.Entries != null && path.Entries.GetLength(0) > 0)
                {
                    foreach (var entry in path.Entries)
                    {
                        var msg = MailReaderManager.Instance.ReadMessage(filePathAndFolderPath.Item1, entry);
                        to.Add(MessageToMailHeader.Wrap(msg, filePathAndFolderPath.Item1));
                        messagesExtracted++;
                    }
                }
                else
                {
                    var folder = MailReaderManager.Instance.GetFolder(filePathAndFolderPath.Item1, filePathAndFolderPath.Item2);
                    var messages = MailReaderManager.Instance.ReadMessages(filePathAndFolderPath.Item1, folder, true);

                    foreach (var msg in messages)
                    {
                        to.Add(MessageToMailHeader.Wrap(msg, filePathAndFolderPath.Item1));
                        messagesExtracted++;
                    }
                }
            }

            return messagesExtracted;
        }
    }
}
