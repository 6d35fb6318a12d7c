/*
 * Scans mail on a thread-pool thread and streams the messages it reads as batches of MailHeader
 * objects through an IProgress<ErrorReport>. Search picks a path by the item's runtime type: a
 * single file, a mail folder inside its file, or every file of a directory or project. Each path
 * ends in ReadMessages, which pulls messages from MailReaderManager and reports them.
 * processedCount is shared by all files of one scan, so the limit counts messages across files
 * rather than per file. reportDelay and State are set at the start of each Search and read later
 * by ReadMessages and GetResource.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using App.Localization;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Util;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using log4net;
using MailIndexer.Indexing;
using MailIndexer.Indexing.Resources;
using MailIndexer.ProjectManagement;
using MailViewer;

namespace Licensing
{
    internal class SearchWorker
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SearchWorker));
        /// <summary>
        /// Messages wrapped so far in the current scan; reset by ScanFile, ScanDirectory and
        /// ScanProject but not between the files of one directory or project.
        /// </summary>
        private int processedCount;
        /// <summary>
        /// Milliseconds to pause after each full batch report, copied from the delay argument of
        /// Search.
        /// </summary>
        private int reportDelay;

        public object State { get; set; }

        /// <summary>
        /// The item (project, resource or mail folder) that the running search goes through.
        /// </summary>
        internal object GetResource()
        {
            return State;
        }

        internal async Task SearchAsync(object item, bool recursive, int limit, int batchSize, IProgress<ErrorReport> progress, int delay, CancellationToken cancellationToken)
        {
            // Runs the whole scan, sleeps included, off the calling thread; exceptions from the
            // single-file and mail-folder paths, which have no catch, surface when this task is
            // awaited.
            await Task.Run(() => Search(item, recursive, limit, batchSize, progress, delay, cancellationToken));
        }

        private void Search(object item, bool recursive, int limit, int batchSize, IProgress<ErrorReport> progress, int delay, CancellationToken cancellationToken)
        {
            reportDelay = delay;
            // Recorded before scanning so GetResource returns this item while the scan runs.
            State = item;

            // An item of any other type matches no branch, and the method returns without sending
            // any report.
            if (item is FileResource)
            {
                ScanFile(item as FileResource, null, true, limit, batchSize, progress, cancellationToken, null);
                return;
            }

            if (item is DirectoryResource)
            {
                ScanDirectory(item as DirectoryResource, limit, batchSize, progress, cancellationToken);
                return;
            }

            if (item is Project)
            {
                ScanProject(item as Project, limit, batchSize, progress, cancellationToken);
                return;
            }

            if (item is MailFolder)
            {
                MailFolder folder = item as MailFolder;
                // A mail folder is read from its owning file with recursive passed on to the
                // reader; owner stays null, so the total comes from the file's or folder's own
                // counts.
                ScanFile(folder.FileResource, folder, recursive, limit, batchSize, progress, cancellationToken, null);
            }
        }

        private void ScanFile(FileResource file, MailFolder folder, bool recursive, int limit, int batchSize, IProgress<ErrorReport> progress, CancellationToken cancellationToken, object owner = null)
        {
            processedCount = 0;
            ReadMessages(file, folder, limit, batchSize, progress, cancellationToken, recursive, owner);
        }

        private void ScanDirectory(DirectoryResource directory, int limit, int batchSize, IProgress<ErrorReport> progress, CancellationToken cancellationToken)
        {
            processedCount = 0;
            bool cancelled = false;

            directory.ForEachInAllFiles(file =>
            {
                // A negative limit means no limit; otherwise a file is only started while the
                // shared count has not passed the limit, and for a positive limit ReadMessages
                // also stops mid-file once it is reached.
                if (processedCount <= limit || limit < 0)
                {
                    try
                    {
                        // The flag is refreshed from the token before each file and shared with
                        // ForEachInAllFiles by reference.
                        cancelled = cancellationToken.IsCancellationRequested;
                        ReadMessages(file, null, limit, batchSize, progress, cancellationToken, true, directory);
                        // Pauses 100 ms between files.
                        Thread.Sleep(100);
                    }
                    catch (Exception ex)
                    {
                        // A failing file is logged and reported with its path in Note, and the
                        // loop moves on to the next file.
                        log.Error(StringTable.Oh(), ex);
                        progress.Report(new ErrorReport()
                        {
                            Error = ex,
                            Note = file.Path
                        });
                    }
                }
            }, ref cancelled);
        }

        private void ScanProject(Project project, int limit, int batchSize, IProgress<ErrorReport> progress, CancellationToken cancellationToken)
        {
            processedCount = 0;
            bool cancelled = false;

            project.ForEachInAllFiles(file =>
            {
                // Unlike the directory scan, the flag is refreshed for every file, including one
                // skipped by the limit.
                cancelled = cancellationToken.IsCancellationRequested;

                if (processedCount <= limit || limit < 0)
                {
                    try
                    {
                        ReadMessages(file, null, limit, batchSize, progress, cancellationToken, true, project);
                        Thread.Sleep(100);
                    }
                    catch (Exception ex)
                    {
                        // Same per-file handling as the directory scan: log, report the exception
                        // with the file path, continue.
                        log.Error(StringTable.Oh(), ex);
                        progress.Report(new ErrorReport()
                        {
                            Error = ex,
                            Note = file.Path
                        });
                    }
                }
            }, ref cancelled);
        }

        /// <summary>
        /// Picks the count sent with each report: for a lone file or folder it uses the indexed
        /// counts when the file is indexed and the reader's folder count otherwise; for a directory
        /// or project it uses the owner's indexed mail count; any other owner gives -1.
        /// </summary>
        private long GetTotalCount(FileResource file, MailFolder folder, Folder mailFolder, object owner)
        {
            if (owner == null)
            {
                if (file.Status == IndexingStatus.Indexed)
                {
                    if (folder == null)
                    {
                        return file.TotalItems;
                    }

                    return folder.ItemCount;
                }

                return mailFolder.ItemsCount;
            }

            if (owner is DirectoryResource)
            {
                return (owner as DirectoryResource).DirectoryStatus.IndexedMailCount;
            }

            if (owner is Project)
            {
                return (owner as Project).ProjectStatus.IndexedMailCount;
            }

            return -1L;
        }

        private void ReadMessages(FileResource file, MailFolder folder, int limit, int batchSize, IProgress<ErrorReport> progress, CancellationToken cancellationToken, bool recursive, object owner = null)
        {
            // folder?.Path keeps a null folder from throwing here.
            Folder mailFolder = MailReaderManager.Instance.GetFolder(file.Path, folder?.Path);
            IEnumerable<Message> messages = MailReaderManager.Instance.ReadMessages(file.Path, mailFolder, recursive);
            // Math.Max keeps a negative batchSize from throwing as a list capacity; with batchSize
            // 0 or less the count never equals it, so every header goes into the final report.
            List<MailHeader> headers = new List<MailHeader>(Math.Max(batchSize, 0));
            long total = GetTotalCount(file, folder, mailFolder, owner);

            foreach (Message message in messages)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    // Cancellation returns without the final report, so no IsFinal report is sent
                    // for this file.
                    return;
                }

                // Only a positive limit stops here; example: limit 50, batchSize 20 reports after
                // headers 20 and 40, breaks before the 51st message, and the final report carries
                // the last 10.
                if (limit > 0 && processedCount >= limit)
                {
                    break;
                }

                MailHeader header = MessageToMailHeader.Wrap(message, file.Path);
                headers.Add(header);

                if (headers.Count == batchSize)
                {
                    progress.Report(new ErrorReport()
                    {
                        Processed = total,
                        Total = processedCount,
                        Headers = headers
                    });

                    Thread.Sleep(reportDelay);
                    // A fresh list is started because the reported one now belongs to the
                    // receiver, which may read it on another thread.
                    headers = new List<MailHeader>();
                }

                processedCount++;
            }

            // Sent after the loop unless cancelled, even with no headers, and marked IsFinal.
            progress.Report(new ErrorReport()
            {
                Processed = total,
                Total = processedCount,
                Headers = headers,
                IsFinal = true
            });
        }
    }
}
