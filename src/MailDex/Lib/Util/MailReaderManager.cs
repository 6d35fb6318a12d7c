/*
 * Keeps a shared, size-limited pool of open mail-container readers so that repeated calls on the
 * same file reuse one reader. Each public operation gets a reader from GetReader, locks it and
 * marks it in use with the calling thread's ID. It then delegates to the reader and clears the
 * marks in a finally block. GetReader holds readerLock while it evicts idle readers to keep the pool
 * near MAX_CONCURRENT, then finds or opens a reader for the path and marks it in use. FreeQueueSlot disposes only readers
 * whose InUse flag is false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using App.Resources;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Readers;
using Message = MailDex.Lib.Messaging.Message;
namespace MailDex.Lib.Util
{
    public class MailReaderManager : IMailReaderManager
    {
        #region STATIC PROPERTIES

        /// <summary>
        /// A Lazy built from a factory initialises thread-safely by default, so all callers share
        /// one instance and one pool.
        /// </summary>
        private static readonly Lazy<MailReaderManager> INSTANCE = new Lazy<MailReaderManager>(() => new MailReaderManager());

        public static MailReaderManager Instance => INSTANCE.Value;

        #endregion STATIC PROPERTIES

        #region PRIVATE PROPERTIES


        private ConcurrentQueue<ReaderWithUsage> pooledReaders;

        private object readerLock = new object();

        /// <summary>
        /// Pool size at which GetReader starts evicting; when every pooled reader is busy, a new
        /// reader is opened anyway.
        /// </summary>
        private const int MAX_CONCURRENT = 8;

        #endregion PRIVATE PROPERTIES

        #region PROTECTED CONSTRUCTOR

        protected MailReaderManager()
        {
            PooledReaders = new ConcurrentQueue<ReaderWithUsage>();
        }

        #endregion PROTECTED CONSTRUCTOR

        #region PUBLIC PROPERTIES


        public ConcurrentQueue<ReaderWithUsage> PooledReaders
        {
            get => pooledReaders;
            set => pooledReaders = value;
        }

        #endregion PUBLIC PROPERTIES

        #region PROTECTED METHODS

        /// <summary>
        /// True when the lowercase path contains a table string and has no extension. Such files
        /// are opened with MailContainerType.MBOX instead of letting the factory choose the type.
        /// </summary>
        protected bool IsExtensionlessThunderbirdMBOXFile(string filePath)
        {
            return filePath.ToLower().Contains(StringTable.CachedString461()) && string.IsNullOrEmpty(Path.GetExtension(filePath));
        }

        #endregion PROTECTED METHODS

        #region PUBLIC METHODS

        public virtual void WriteAttachment(string sourceMailFilePath, Messaging.Attachment att, Stream stream)
        {
            ReaderWithUsage reader = null;
            try
            {
                reader = GetReader(sourceMailFilePath);
                // GetReader has already marked the reader in use for this thread; the lock also
                // guards it during the call.
                lock (reader)
                {
                    reader.InUse = true;
                    reader.InUseByThreadWithAnId = Thread.CurrentThread.ManagedThreadId;
                    reader.Reader.WriteAttachment(att, stream);
                }
            }
            finally
            {
                // The marks are cleared outside the lock, unless an outer call on this thread still
                // holds it, which lets a later GetReader call evict this reader.
                if (reader != null && !Monitor.IsEntered(reader))
                {
                    reader.InUse = false;
                    reader.InUseByThreadWithAnId = 0;
                }
            }
        }

        public virtual void SaveMessage(string sourceMailFilePath, Messaging.Message msg, string path)
        {
            ReaderWithUsage reader = null;
            try
            {
                reader = GetReader(sourceMailFilePath);
                lock (reader)
                {
                    reader.InUse = true;
                    reader.InUseByThreadWithAnId = Thread.CurrentThread.ManagedThreadId;
                    reader.Reader.SaveMessage(msg, path);
                }
            }
            finally
            {
                if (reader != null && !Monitor.IsEntered(reader))
                {
                    reader.InUse = false;
                    reader.InUseByThreadWithAnId = 0;
                }
            }
        }

        public virtual IEnumerable<Message> ReadMessages(string sourceMailFilePath, string folderEntryID)
        {
            ReaderWithUsage reader = null;
            try
            {
                reader = GetReader(sourceMailFilePath);
                lock (reader)
                {
                    reader.InUse = true;
                    reader.InUseByThreadWithAnId = Thread.CurrentThread.ManagedThreadId;
                    // The sequence is returned as it is, so the lock and the InUse mark cover only
                    // this call and not the caller's later enumeration.
                    return reader.Reader.ReadMessages(folderEntryID);
                }
            }
            finally
            {
                if (reader != null && !Monitor.IsEntered(reader))
                {
                    reader.InUse = false;
                    reader.InUseByThreadWithAnId = 0;
                }
            }
        }

        /// <summary>
        /// An iterator, so GetReader runs only at the first MoveNext. The reader then stays locked
        /// and marked in use until enumeration ends or the enumerator is disposed. Callers must
        /// finish or dispose the enumerator, or the reader stays counted as busy.
        /// </summary>
        public virtual IEnumerable<Message> ReadMessages(string sourceMailFilePath, Folder mailFolder, bool includeSubfolders = false)
        {
            ReaderWithUsage reader = null;
            try
            {
                reader = GetReader(sourceMailFilePath);
                lock (reader)
                {
                    reader.InUse = true;
                    reader.InUseByThreadWithAnId = Thread.CurrentThread.ManagedThreadId;
                    foreach (var message in reader.Reader.ReadMessages(mailFolder, includeSubfolders))
                        yield return message;
                }
            }
            finally
            {
                if (reader != null && !Monitor.IsEntered(reader))
                {
                    reader.InUse = false;
                    reader.InUseByThreadWithAnId = 0;
                }
            }
        }

        public virtual Folder GetFolder(string sourceMailFilePath, string mailFolderPath)
        {
            ReaderWithUsage reader = null;
            try
            {
                reader = GetReader(sourceMailFilePath);
                lock (reader)
                {
                    reader.InUse = true;
                    reader.InUseByThreadWithAnId = Thread.CurrentThread.ManagedThreadId;
                    // An empty path, or one equal to the table string, returns the root folder;
                    // any other path is looked up in the container.
                    return (string.IsNullOrEmpty(mailFolderPath) || mailFolderPath == StringTable.CachedString462()) ? reader.Reader.RootFolder : reader.Reader.GetFolder(mailFolderPath);
                }
            }
            finally
            {
                if (reader != null && !Monitor.IsEntered(reader))
                {
                    reader.InUse = false;
                    reader.InUseByThreadWithAnId = 0;
                }
            }
        }

        public virtual Message ReadMessage(string sourceMailFilePath, string entryID)
        {
            ReaderWithUsage reader = null;
            try
            {
                reader = GetReader(sourceMailFilePath);
                lock (reader)
                {
                    reader.InUse = true;
                    reader.InUseByThreadWithAnId = Thread.CurrentThread.ManagedThreadId;
                    return reader.Reader.ReadMessage(entryID);
                }
            }
            finally
            {
                if (reader != null && !Monitor.IsEntered(reader))
                {
                    reader.InUse = false;
                    reader.InUseByThreadWithAnId = 0;
                }
            }
        }

        /// <summary>
        /// Returns a pooled reader for the path that is idle or already used by this thread,
        /// opening and enqueuing a new one when none matches. Matching lowercases both paths, so a
        /// pooled C:\Mail\A.PST matches c:\mail\a.pst.
        /// </summary>
        protected virtual ReaderWithUsage GetReader(string path)
        {
            lock (readerLock)
            {
                FreeQueueSlot();

                ReaderWithUsage reader = null;
                // Matching on the thread ID lets nested calls on one thread share a reader.
                // Monitor locks are re-entrant, so that thread's lock(reader) does not block
                // itself.
                var searchResults = PooledReaders.Where(c => (c.InUseByThreadWithAnId == Thread.CurrentThread.ManagedThreadId || !c.InUse) && c.Reader.FilePath.ToLower().Trim() == path.ToLower()).ToList();
                if (searchResults == null || searchResults.Count() <= 0)
                {
                    var dummy = IsExtensionlessThunderbirdMBOXFile(path) ? ReaderFactory.GetReader(path, MailContainerType.MBOX) : ReaderFactory.GetReader(path);
                    // Reading RootFolder opens the container here, so if that throws, the reader
                    // is never added to the pool.
                    try
                    {
                        var dummyRTNMessageStoreNC = dummy.RootFolder;
                    }
                    catch
                    {
                        dummy.Dispose();
                        throw;
                    }
                    reader = new ReaderWithUsage(dummy);
                    PooledReaders.Enqueue(reader);
                }
                else
                {
                    reader = searchResults.First<ReaderWithUsage>();
                }

                reader.InUse = true;
                reader.InUseByThreadWithAnId = Thread.CurrentThread.ManagedThreadId;
                return reader;
            }
        }

        /// <summary>
        /// While the pool is at or over MAX_CONCURRENT, an idle reader at the head is disposed and
        /// a busy one is moved to the tail. If every reader is busy, the loop stops after one pass
        /// and the pool may grow past MAX_CONCURRENT. Example: with 8 readers and
        /// an idle head, one reader is disposed, the count drops to 7 and the loop ends.
        /// </summary>
        protected void FreeQueueSlot()
        {
            int busyCount = 0;
            while (PooledReaders.Count >= MAX_CONCURRENT && busyCount < PooledReaders.Count)
            {
                if (PooledReaders.TryPeek(out var reader))
                {
                    if (!reader.InUse)
                    {
                        if (PooledReaders.TryDequeue(out reader))
                        {
                            reader.Dispose();
                            reader = null;
                        }
                    }
                    else
                    {
                        busyCount++;
                        if (PooledReaders.TryDequeue(out reader))
                        {
                            PooledReaders.Enqueue(reader);
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Disposes whatever readers are still pooled when the manager is finalized.
        /// </summary>
        ~MailReaderManager()
        {

            if (PooledReaders != null && PooledReaders.Count > 0)
            {
                while (PooledReaders.TryDequeue(out var tmp))
                {
                    tmp.Dispose();
                }
            }
        }

        #endregion PUBLIC METHODS
    }
}
