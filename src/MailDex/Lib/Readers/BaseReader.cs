/*
 * Base for every reader: it checks the licence before anything else, holds the input stream and a
 * file path, and declares the reading and saving members each format supplies. Disposal closes the
 * input stream at most once, guarded by a flag. GetFolder resolves a slash-separated path from
 * RootFolder by case-insensitive name matching.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Resources;
using MailDex.Lib.License;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;

namespace MailDex.Lib.Readers
{
    public abstract class BaseReader : IReader, IDisposable
    {
        private bool disposed;

        private Stream inputStream;

        private string filePath;

        public abstract Folder RootFolder { get; }

        public abstract Message GetAttachmentMessage(Messaging.Attachment att);

        public abstract IEnumerable<Message> ReadMessages(Folder folder, bool includeSubfolders = false);

        public abstract void ReadMessage(Message msg);

        public abstract void WriteAttachment(Messaging.Attachment att, Stream outStream);

        public abstract IEnumerable<Message> ReadMessages(string folderEntryID);

        public abstract Message ReadMessage(string EntryID);

        public abstract void SaveMessage(Message msg, string path);

        public abstract void SaveMessage(Message msg, Stream stream);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing; the stream is touched only when
        /// disposing is true, because during finalisation it may already have been finalised.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing && InputStream != null)
            {
                InputStream.Close();
                InputStream.Dispose();
            }

            disposed = true;
        }

        /// <summary>
        /// Passes false so the managed stream is left alone; Dispose suppresses this finalizer once
        /// cleanup has run.
        /// </summary>
        ~BaseReader()
        {
            Dispose(false);
        }

        protected Stream InputStream
        {
            get => inputStream;
            set => inputStream = value;
        }

        public string FilePath
        {
            get => filePath;
            set => filePath = value;
        }

        protected bool IsDisposed
        {
            get => disposed;
            set => disposed = value;
        }

        /// <summary>
        /// The licence is validated before the stream is stored, so a failed check throws and no
        /// reader of any subclass can be constructed.
        /// </summary>
        protected BaseReader(Stream inputStream)
        {
            string errorMessage;
            if (!LicenseManager.TryValidate(out errorMessage))
            {
                throw new Exception(StringTable.CachedString463() + errorMessage);
            }

            InputStream = inputStream;
        }

        public void Close()
        {
            InputStream.Close();
            InputStream.Dispose();
        }

        /// <summary>
        /// An empty or whitespace path, or either of two string-table root names, returns
        /// RootFolder. Otherwise each segment between / or \ selects a subfolder in turn, with
        /// empty segments skipped. Inbox/Work finds Inbox under the root, then Work under Inbox.
        /// One missing segment makes every later lookup return null, so the call returns null.
        /// </summary>
        public virtual Folder GetFolder(string folderPath)
        {
            if (string.IsNullOrWhiteSpace(folderPath) || folderPath.Trim() == StringTable.CachedString464() ||
                folderPath.Trim() == StringTable.CachedString462())
            {
                return RootFolder;
            }

            var array = folderPath.Split(new[] {'/', '\\'}, StringSplitOptions.RemoveEmptyEntries);
            var folder = RootFolder;
            var array2 = array;
            for (var i = 0; i < array2.Length; i++)
            {
                var name = array2[i];
                folder = FindSubFolder(name, folder);
            }

            return folder;
        }

        private Folder FindSubFolder(string name, Folder parent)
        {
            if (parent == null || parent.SubFolders == null)
            {
                return null;
            }

            foreach (var folder in parent.SubFolders)
            {
                // Both names are lower-cased and trimmed, and the first match wins if two
                // subfolders share a name.
                if (folder.Name.ToLower().Trim() == name.ToLower().Trim())
                {
                    return folder;
                }
            }

            return null;
        }
    }
}
