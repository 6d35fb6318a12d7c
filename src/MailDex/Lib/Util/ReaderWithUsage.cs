/*
 * Pairs one open reader with the usage marks that MailReaderManager sets around each call. The
 * pool's eviction loop reads these marks to decide which readers it may dispose.
 */
using System;
using System.IO;
using MailDex.Lib.Readers;

namespace MailDex.Lib.Util
{
    public class ReaderWithUsage : IDisposable
    {
        /// <summary>
        /// Volatile, so GetReader and FreeQueueSlot, which read it without locking the reader, see
        /// the latest value written by another thread.
        /// </summary>
        public volatile bool InUse;

        public bool IsInUse => InUse;

        /// <summary>
        /// ID of the thread that last marked the reader in use, or 0 after release; GetReader uses
        /// it to hand the same thread its reader again.
        /// </summary>
        public volatile int InUseByThreadWithAnId;

        public int InUseByThreadWithAnIdEx => InUseByThreadWithAnId;

        /// <summary>
        /// Null whenever Reader is null, as it is after Dispose.
        /// </summary>
        public string FileName
        {
            get
            {
                string fn = null;
                if (Reader != null)
                {
                    fn = Path.GetFileName(Reader.FilePath);
                }
                return fn;
            }
        }

        private bool Disposed = false;

        private IReader reader;
        public IReader Reader
        {
            get => reader;
            set => reader = value;
        }

        public ReaderWithUsage(IReader reader)
        {
            this.Reader = reader;
            InUse = false;
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.Disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    Reader.Dispose();
                    Reader = null;
                }
                // Set even when disposing is false, so a later Dispose(true) no longer releases
                // the reader.
                Disposed = true;
            }
        }

        /// <summary>
        /// Releases the reader once; later calls do nothing because Disposed is already set.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
