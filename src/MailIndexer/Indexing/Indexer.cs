/*
 * A single shared Indexer holds a queue of index, reindex and remove operations for mailbox files
 * and runs them one at a time when the worker loop calls Execute. Process points a Lucene
 * IndexWriter at the project's database location and first deletes the file's existing documents.
 * For index and reindex, IndexMail then reads every message and adds either one document or a
 * message-plus-attachments group per message. Other threads talk to the running operation only
 * through volatile flags: _stopCurrent is checked between messages and becomes _cancelCurrent,
 * which makes Execute roll back the writer instead of committing it. Per-message errors are stored
 * on the resource, and events report when a file starts, when it completes (with the next queued
 * operation) and when it is removed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using log4net;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Readers;
using MailDex.Lib.Util;
using MailIndexer.Indexing.Resources;
using MailIndexer.ProjectManagement;
using MailIndexer.Search;
using Lucene.Net.Index;
using Lucene.Net.Documents;
using Lucene.Net.Store;

namespace MailIndexer.Indexing
{
    public class Indexer
    {
        /// <summary>
        /// Indexing operation error messages logger
        /// </summary>
        private static readonly ILog _logger = LogManager.GetLogger(typeof(Indexer));

        /// <summary>
        /// Counts only Remove operations. Enumerating a ConcurrentQueue works on a snapshot, so the
        /// count can already be out of date when it is returned.
        /// </summary>
        public int RemoveOperationsCount => _queue.Where(op => op.Kind == OperationKind.Remove).Count();

        /// <summary>
        /// Singleton sync object
        /// </summary>
        private static object sync = new object();

        /// <summary>
        /// Singleton like Indexer static object wrapper
        /// </summary>
        private static volatile Indexer _indexer;

        /// <summary>
        /// Stop flag of the whole indexer
        /// </summary>
        private volatile bool _stop;

        /// <summary>
        /// Queue of pending operations
        /// </summary>
        private volatile ConcurrentQueue<Operation> _queue;

        /// <summary>
        /// Operation which is being executed now
        /// </summary>
        private Operation _currently_executing;

        /// <summary>
        /// Lucene index writer of the current database
        /// </summary>
        private IndexWriter _indexWriter;

        /// <summary>
        /// Current changes must be rolled back
        /// </summary>
        private volatile bool _cancelCurrent;

        /// <summary>
        /// Current resource indexing must be stopped
        /// </summary>
        private volatile bool _stopCurrent;

        /// <summary>
        /// Static object getter, which implement Singleton
        /// </summary>
        public static Indexer Instance
        {
            get
            {
                if (_indexer == null)
                {
                    lock (sync)
                    {
                        // The second check inside the lock stops two threads that both saw null
                        // from each creating an instance.
                        if (_indexer == null)
                        {
                            _indexer = new Indexer();
                        }
                    }
                }

                return _indexer;
            }
        }

        /// <summary>
        /// Immitate of singleton
        /// </summary>
        private Indexer()
        {
            // The queue starts empty. The private constructor means Instance is the only way to
            // obtain an Indexer.
            _queue = new ConcurrentQueue<Operation>();
        }
        
        /// <summary>
        /// Resourced removed from index operation handle
        /// </summary>
        public event ResourceRemovedEventHandler ResourceRemovedFromIndex;

        /// <summary>
        /// File processing complete event handler
        /// </summary>
        public event Action<object, Operation> IndexingComplete;

        /// <summary>
        /// Indexing operation started event handler
        /// </summary>
        public event Action<object, Operation> IndexingStarted;

        /// <summary>
        /// Stop Indexer execution. The current resource indexing is stopped and no further operations are executed.
        /// </summary>
        public void Stop()
        {
            // _stop ends the Execute loop before the next dequeue. _stopCurrent makes IndexMail
            // abandon the running file at the next message, which marks its writer changes for
            // rollback.
            this._stop = true;
            _stopCurrent = true;
        }

        /// <summary>
        /// Current operation getter
        /// </summary>
        public Operation CurrentOperation
        {
            get { return _currently_executing; }
        }

        /// <summary>
        /// Add "to index" operation for resource to operations queue
        /// </summary>
        /// <param name="resource">Mail file resource to add to index</param>
        public void AddToIndex(FileResource resource, Project proj)
        {
            // The resource is marked Queued before it is enqueued. The project argument is not
            // used here, because Process takes the project from the resource.
            resource.Status = IndexingStatus.Queued;
            _queue.Enqueue(new Operation(resource, OperationKind.Index));
        }

        /// <summary>
        /// If indexing is not complete, stop indexing this resource and after it remove it.
        /// Otherwise, add "to remove" operation for resource to operations queue
        /// </summary>
        /// <param name="resource">Mail file resource to remove from index</param>
        public void RemoveFromIndex(FileResource resource)
        {
            // When the resource is the one being processed, the stop flag is raised as well.
            // IndexMail stops between messages and sets _cancelCurrent, Execute rolls the file's
            // changes back, and the Remove operation queued below then deletes its documents.
            if (_currently_executing != null && resource == _currently_executing.Resource)
            {
                _stopCurrent = true;
            }

            // The Remove operation always goes to the end of the queue, behind any index or
            // reindex operations already waiting for the same resource.
            _queue.Enqueue(new Operation(resource, OperationKind.Remove));
        }

        /// <summary>
        /// Add "reindex" operation for resource to operations queue and remember file state.
        /// </summary>
        /// <param name="resource">Resource item to reindex</param>
        public void Reindex(FileResource resource, DateTime fileLastWriteTime, long fileSize)
        {
            resource.Status = IndexingStatus.Queued;
            _queue.Enqueue(new Operation(resource, OperationKind.Reindex));

            // The write time and size given by the caller are stored on the resource. After a
            // successful or failed run, IndexMail replaces LMDate with the file's actual last
            // write time.
            resource.LMDate = fileLastWriteTime;
            resource.LRSize = fileSize;
        }

        /// <summary>
        /// Check if item is scheduled for deleting or updating
        /// </summary>
        /// <param name="res">Resource item</param>
        /// <returns></returns>
        public bool ScheduledOrCurrent(FileResource res)
        {
            // Matches by exact Path string against both queued and running operations, whatever
            // their kind. The index itself is keyed by the lowercased path.
            return _queue.Where(op => op.Resource.Path == res.Path).Count() > 0 ||
                (_currently_executing != null && _currently_executing.Resource.Path == res.Path);
        }
        
        /// <summary>
        /// Executes queued operations in sequence until the queue is empty or the indexer is stopped.
        /// Afterwards the index writer is closed, or its changes are rolled back if the current operation was cancelled.
        /// </summary>
        public void Execute()
        {
            while (_queue != null && _queue.Count > 0)
            {
                // Re-checks _stop before every operation, so Stop lets the current operation
                // finish its return path but starts no new one.
                if (_stop || _queue.Count <= 0)
                    break;

                // Check queue for the new operation to execute
                var op = default(Operation);
                // The queue can be replaced by a filtered or empty one after the Count check; then
                // nothing is taken and the loop checks the queue again.
                if (!_queue.TryDequeue(out op))
                    continue;
                // _currently_executing is set before Process so that the cancel and remove
                // methods, which are called from other threads, can see which resource is running.
                _currently_executing = op;
                Process(_currently_executing);

                // A stopped or failed file leaves its changes for rollback. They are undone before
                // the next operation, so that it neither commits them nor inherits the flag.
                if (_indexWriter != null && _cancelCurrent)
                {
                    _indexWriter.Rollback();
                    _indexWriter = null;
                    _cancelCurrent = false;
                }
            }

            // IndexMail commits and closes the writer after every file that indexes successfully.
            // A writer is therefore still open here only after remove operations or an empty file,
            // since an aborted or failed file was rolled back in the loop. A clean run commits it now.
            if (_indexWriter != null && !_cancelCurrent)
            {
                CloseDatabaseIO();
                return;
            }

            if (_indexWriter != null && _cancelCurrent)
            {
                // Rollback discards every change since the last commit, including the path
                // deletion done before the aborted file, and closes the writer, so the field is
                // cleared and the flag reset for the next batch.
                _indexWriter.Rollback();
                _indexWriter = null;
                _cancelCurrent = false;
            }
        }

        /// <summary>
        /// Process a queued operation
        /// </summary>
        /// <param name="op"></param>
        private void Process(Operation op)
        {
            try
            {
                // if index writer is created for the other database create a new one for a new database and write operation
                if (_indexWriter != null && ((FSDirectory)_indexWriter.Directory).Directory.FullName.ToLower().Trim('\\') != op.Resource.Project.DatabaseLocation.ToLower().Trim('\\'))
                {
                    // if database is new or different write all data to disk and close database
                    if (_indexWriter != null)
                    {
                        // Locations are compared lowercased with leading and trailing backslashes
                        // trimmed, so "D:\Db\" and "d:\db" count as the same database. A different
                        // location commits and closes the old writer before a writer for the new
                        // project is created.
                        CloseDatabaseIO();
                    }
                    
                    _indexWriter = LuceneHelperEMailLibrary.CreateWriter(op.Resource.Project.DatabaseLocation);

                }
                else if (_indexWriter == null)
                {
                    // The writer is opened lazily on the first operation, and again after
                    // IndexMail has closed it at the end of a file.
                    _indexWriter = LuceneHelperEMailLibrary.CreateWriter(op.Resource.Project.DatabaseLocation);
                }

                if (op.Kind == OperationKind.Index || op.Kind == OperationKind.Reindex)
                {
                    // Existing documents for the lowercased path are removed first, so index and
                    // reindex both replace the file's messages instead of adding duplicates.
                    LuceneHelperEMailLibrary.DeleteMailFileFromIndex(_indexWriter, op.Resource.Path.ToLower());
                    IndexMail(op);
                }
                else if (op.Kind == OperationKind.Remove)
                {
                    // The deletion is committed at once, so that the rollback of a later file that
                    // fails or is stopped cannot undo it; the removal event is raised straight away.
                    LuceneHelperEMailLibrary.DeleteMailFileFromIndex(_indexWriter, op.Resource.Path.ToLower());
                    _indexWriter.Commit();
                    if (ResourceRemovedFromIndex != null)
                    {
                        ResourceRemovedFromIndex(this,
                            new ResourceRemovedEventEventArgs()
                            {
                                Project = op.Resource.Project,
                                Resource = op.Resource,
                            }
                        );
                    }
                }

            }
            finally
            {
                // Runs even when processing throws or aborts, so the current pointer is always
                // cleared. The completion event is skipped only for Remove operations.
                var completedOp = _currently_executing;
                if (op.Kind != OperationKind.Remove)
                {
                    OnOperationComplete(completedOp);
                }

                _currently_executing = null;
            }
        }

        /// <summary>
        /// Flushes, commits and disposes the writer. The field is cleared only if all three
        /// succeed. An exception is logged, and rethrown only when rethrow is set; otherwise
        /// _indexWriter keeps referring to the failed writer.
        /// </summary>
        private void CloseDatabaseIO(bool rethrow = false)
        {
            try
            {
                _indexWriter.Flush(true, true);
                _indexWriter.Commit();
                _indexWriter.Dispose();
                _indexWriter = null;
            }
            catch (Exception ex)
            {
                _logger.Error(Localizer.Mail_database_closing_error, ex);
                if (rethrow)
                    throw;
            }
        }

        /// <summary>
        /// Indexes mail item to Lucene.Net database
        /// </summary>
        /// <param name="op">operation which contains all required data</param>
        private void IndexMail(Operation op)
        {
            var res = op.Resource;
            // An empty resource returns without changing its status, raising IndexingStarted or
            // touching LMDate.
            if (res.IsEmpty)
            {
                return;
            }

            res.IndexingStartTime = DateTime.Now;
            res.Status = IndexingStatus.IndexingInProgress;
            // The errors of an earlier run go, as its documents do; this run records its own.
            res.Errors = null;

            if (IndexingStarted != null)
            {
                IndexingStarted(this, op);
            }

            string resultErrorMessage = null;

            bool indexingStatus = false;
            try
            {
                var mailFolders = new List<MailFolder>();

                var root = MailReaderManager.Instance.GetFolder(res.Path, null);
                IEnumerable<Message> mailItemsEnumerable = MailReaderManager.Instance.ReadMessages(res.Path, root, true);

                // A reader can report -1 when the total is not known. That case is replaced below
                // by the number of messages actually read.
                res.TotalItems = root.TotalItemsCount;

                int itemCounter = 0;

                foreach (Message mailMessage in mailItemsEnumerable)
                {
                    // Checked before each message. Clearing _stopCurrent keeps the next operation
                    // from being stopped. The early return skips the status update, the LMDate
                    // update and the commit, so the status stays IndexingInProgress and the open
                    // writer is left to be rolled back.
                    if (_stopCurrent)
                    {
                        _cancelCurrent = true;
                        _stopCurrent = false;
                        return;
                    }
                    // The counter is passed before it is incremented, so the first message gets 0.
                    // OnMessageReadCompleted turns that into IndexingItemNumber 1.
                    ParseMessage(op.Resource.Path, mailMessage, itemCounter++);
                }

                // in the case where the total item count is unknown
                if (root.TotalItemsCount == -1)
                {
                    // For example, a reader that reports -1 but yields 250 messages leaves
                    // TotalItems at 250.
                    res.TotalItems = itemCounter;
                }

                MailFolder.FromMailLibraryRootFolder(root, ref mailFolders, null, res.Project, res);

                indexingStatus = true;

                res.MailFolders = mailFolders;

                // Commits the whole file at once, so a file that completes is durable even if a
                // later operation in the same batch is rolled back. A failed commit is rethrown
                // into the catch below, which marks the file failed and the writer for rollback.
                CloseDatabaseIO(true);
            }
            catch (Exception ex)
            {
                _logger.Error(Localizer.Mail_file_processing_error, ex);
                indexingStatus = false;
                resultErrorMessage = ex.Message;
                // Marks the writer for rollback, which also undoes the deletion of the file's old
                // documents made at the start of the operation.
                _cancelCurrent = true;
            }

            if (indexingStatus)
            {
                // to fix the situation, where MAPI reader does not see indexing item count data
                if (res.TotalItems == 0 && res.IndexingItemNumber > 0)
                {
                    // For example, when TotalItems is 0 and 42 messages were processed, TotalItems
                    // becomes 42.
                    res.TotalItems = res.IndexingItemNumber;
                }

                res.IndexingEndTime = DateTime.Now;
                res.Status = IndexingStatus.Indexed;
            }
            else
            {
                res.Status = IndexingStatus.IndexingError;
                res.ErrorMessage = resultErrorMessage;
            }

            // Reached after success or error, but not after an abort, which returns earlier.
            res.LMDate = new System.IO.FileInfo(res.Path).LastWriteTime;
        }

        /// <summary>
        /// Index one mail item and attachments if it is enabled in project.
        /// </summary>
        /// <param name="filePath">Full file path</param>
        /// <param name="mailMessage">Mail item object</param>
        /// <param name="counter">Mail items counter</param>
        private void ParseMessage(string filePath, Message mailMessage, int counter)
        {
            // Each message is handled separately, so a failing message is logged and recorded on
            // the resource while the loop goes on to the next one.
            try
            {
                MailReadEventArgs e = new MailReadEventArgs(mailMessage, counter)
                {
                    MailFilePath = filePath
                };
                OnMessageReadCompleted(e);

                // These are errors the reader collected while reading the message. Each one is
                // logged and stored, and an AttachmentReadException also records the attachment's
                // file name.
                if (mailMessage.Errors != null)
                {
                    if (mailMessage.Errors.Count > 0)
                    {
                        foreach (var error in mailMessage.Errors)
                        {
                            _logger.Error(string.Format(Localizer.Mail_item_indexing_error, mailMessage?.EntryID, mailMessage?.Subject), error);

                            _currently_executing.Resource.AddError(new IndexingError()
                                                                   {
                                                                        ErrorMessage = Localizer.Mail_item_indexing_error_,
                                                                        MessageID = mailMessage?.EntryID,
                                                                        Subject = mailMessage?.Subject,
                                                                        OriginalExceptionMessage = error.Message,
                                                                        AttachmentName = error is AttachmentReadException ? ((AttachmentReadException)error).AttachmentFileName : null
                                                                   });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures while building or adding this message's documents. No attachment
                // name is recorded for these.
                _logger.Error(string.Format(Localizer.Mail_item_indexing_error, mailMessage?.EntryID, mailMessage?.Subject), ex);

                _currently_executing.Resource.AddError(new IndexingError()
                                                       {
                                                            ErrorMessage = Localizer.Mail_item_indexing_error_,
                                                            MessageID = mailMessage?.EntryID,
                                                            Subject = mailMessage?.Subject,
                                                            OriginalExceptionMessage = ex.Message,
                                                        });
            }
        }

        /// <summary>
        /// Removes all pending operations with specific resource 
        /// </summary>
        /// <param name="ress"></param>
        public void CancelResourceOperations(List<Resource> ress, CancelOperationReason reason)
        {
            // remove currently operating operation
            if (_currently_executing != null)
            {
                // Stops the running file when it appears in the list itself or lies under one of
                // the listed directories.
                if (ress.Exists(new Predicate<Resource>(CheckIfResourceIsFileAndEqualsFile)))
                {
                    _stopCurrent = true;
                }
            }

            // Only directory entries are acted on here. For each file in them, queued index and
            // reindex operations are dropped while queued removals are kept.
            ress.ForEach(new Action<Resource>(DeleteOperationStackByResourceRemoval));
        }

        /// <summary>
        /// Check, if project indexing is in progress and will remove all pending in queue operations
        /// </summary>
        /// <param name="proj"></param>
        public void CancelProjectOperations(Project proj, CancelOperationReason reason)
        {
            // if there is any executing operation for project that is being deleted
            if (_currently_executing != null)
            {
                // Compares project references here, while the queue filter and the check that
                // follow compare by Uid.
                if (_currently_executing.Resource.Project == proj)
                {
                    _stopCurrent = true;
                }
            }

            // remove all operations
            var cancelOperation = new CancelProjectOperation(proj, reason);
            // Builds a new queue without any of the project's operations and swaps it in by
            // replacing the field reference.
            _queue = new ConcurrentQueue<Operation>(_queue.Where(op => op.Resource.Project.Uid != cancelOperation.Project.Uid).ToList());

            bool currentOperationExistsForProject = _currently_executing != null && _currently_executing.Resource.Project.Uid == cancelOperation.Project.Uid;
            bool projectDeleting = cancelOperation.CancelOperationReason == CancelOperationReason.Deleting;

            if (currentOperationExistsForProject)
            {
                // When the project's file is still running, the operation is only flagged as
                // cancelled, and the index files are not deleted here.
                _currently_executing.Cancel = true;
                _currently_executing.DeletingProject = projectDeleting;
            }
            else
            {
                // if project is being deleted than delete all index files
                if (projectDeleting)
                {
                    // A cached reader for the database is disposed before the project's index
                    // files are deleted.
                    if (SearcherCache.Instance().Contains(cancelOperation.Project.DatabaseLocation))
                    {
                        SearcherCache.Instance().Get(cancelOperation.Project.DatabaseLocation).IndexReader.Dispose();
                    }

                    ProjectManager.Instance.DeleteProjectIndexFiles(cancelOperation.Project);
                }
            }
        }

        /// <summary>
        /// Message read event handle
        /// </summary>
        /// <param name="eventArgs">Mail item read event arguments</param>
        /// <returns></returns>
        private bool OnMessageReadCompleted(MailReadEventArgs eventArgs)
        {
            // The zero-based index from the read loop becomes a one-based progress number, so
            // index 0 gives 1.
            _currently_executing.Resource.IndexingItemNumber = (eventArgs.CurrentMailIndex + 1);

            List<IndexingError> errors = null;

            if (_currently_executing.IndexAttachments)
            {
                // With attachments enabled, the message and its attachments become several
                // documents that AddDocuments adds together as one block. Attachment read errors
                // are added to the resource.
                var defaultDocument = LuceneHelperEMailLibrary.CreateMessageAndAttsDocuments(eventArgs, _currently_executing.Resource.Path, out errors);

                _indexWriter.AddDocuments(defaultDocument);

                if (errors != null)
                {
                    _currently_executing.Resource.AddErrors(errors);
                }
            }
            else
            {
                // Without attachments, only the message document is added.
                Document defaultDocument = LuceneHelperEMailLibrary.CreateMessageDoc(eventArgs, _currently_executing.Resource.Path);
                _indexWriter.AddDocument(defaultDocument);
            }
            // Always returns true.
            return true;
        }

        /// <summary>
        /// Indexing progress event handle
        /// </summary>
        /// <param name="sender">Reader object</param>
        /// <param name="e">Indexing progress event arguments</param>
        private void OnIndexingProgressChanged(object sender, long e)
        {
            // Overwrites TotalItems with the value reported by the caller.
            _currently_executing.Resource.TotalItems = e;
        }

        /// <summary>
        /// After an operation is complete, fire IndexingComplete event
        /// </summary>
        /// <param name="op">Operation which informations is to be returned</param>
        private void OnOperationComplete(Operation op)
        {
            // The next operation is looked up only when someone has subscribed to the event.
            if (IndexingComplete != null)
            {
                Operation nextOp = null;

                // find out if there is another operation in the operation queue
                do
                {
                } while (_queue.Count > 0 && !_queue.TryPeek(out nextOp));

                // nextOp is the head of the queue, or null when the queue is empty; subscribers
                // are told only of the completed operation.
                IndexingComplete(this, op);
            }
        }

        /// <summary>
        /// Predicate for resource to be dir or file equal to file
        /// </summary>
        /// <param name="r">Resource to check</param>
        /// <returns></returns>
        private bool CheckIfResourceIsFileAndEqualsFile(Resource r)
        {
            // Requires _currently_executing to be non-null. The caller checks for this before
            // using the predicate.
            return (r == _currently_executing.Resource) || (r.IsDirectory && (r as DirectoryResource).SubitemExists(_currently_executing.Resource));
        }

        /// <summary>
        /// Remove all file operations of a directory from queue
        /// </summary>
        /// <param name="r">Resource to remove operations for</param>
        private void DeleteOperationStackByResourceRemoval(Resource r)
        {
            // Plain file resources are ignored here. Only files found under a directory have their
            // operations removed.
            if (r is DirectoryResource)
            {
                var b = false;
                (r as DirectoryResource).ForEachInAllFiles(new Action<FileResource>(DeleteOperationStackByFileResourceRemoval), ref b);
            }
        }

        /// <summary>
        /// Remove all file operations from queue
        /// </summary>
        /// <param name="f">Resource to remove operations for</param>
        private void DeleteOperationStackByFileResourceRemoval(FileResource f)
        {
            // Keeps operations for other resources and Remove operations for this file, so only
            // this file's pending index and reindex operations are dropped.
            _queue = new ConcurrentQueue<Operation>(_queue.Where(op => op.Resource != f || op.Kind == OperationKind.Remove).ToList());
        }
    }
}
