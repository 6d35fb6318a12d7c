/*
 * Provides test fixtures for mail files. Each instance gets its own temporary folder, writes files
 * into it with CRLF line endings and UTF-8 without a byte order mark, and opens readers through
 * ReaderSetup. Those readers are added to the reader manager's shared pool. Dispose takes back
 * only the readers this instance pooled, puts all other queued readers back in their former order,
 * disposes its own readers and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MailDex.Lib.Readers;
using MailDex.Lib.Util;
using MailViewer.Tests.Reading;

namespace MailViewer.Tests.Core
{
    /// <summary>
    /// A folder of mail files written by the test, and readers built behind the licence check
    /// (ReaderSetup) that are put into the reader manager's pool, as its GetReader does after opening one.
    /// </summary>
    internal sealed class MailFiles : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives every fixture its own folder, so tests that run side by
        /// side never share or delete each other's files.
        /// </summary>
        internal readonly string Dir = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Records which entries of the shared pool belong to this instance, so Dispose can tell
        /// them apart from readers pooled by anyone else.
        /// </summary>
        private readonly List<ReaderWithUsage> pooled = new List<ReaderWithUsage>();

        internal MailFiles()
        {
            Directory.CreateDirectory(Dir);
        }

        internal string Write(string name, string text)
        {
            var path = Path.Combine(Dir, name);
            // Line endings become CRLF in two steps: first every CRLF collapses to LF, then every
            // LF expands to CRLF. For example, "a\r\nb\n" becomes "a\nb\n" and then "a\r\nb\r\n".
            // In the other order an existing CRLF would end up with two carriage returns.
            File.WriteAllText(path, text.Replace("\r\n", "\n").Replace("\n", "\r\n"), new UTF8Encoding(false));
            return path;
        }

        internal IReader Pooled(string readerType, string path)
        {
            // The reader is recorded locally before it is enqueued, so Dispose can always find it
            // in the shared queue.
            var usage = new ReaderWithUsage(ReaderSetup.Open(readerType, path));
            pooled.Add(usage);
            MailReaderManager.Instance.PooledReaders.Enqueue(usage);
            return usage.Reader;
        }

        public void Dispose()
        {
            var queue = MailReaderManager.Instance.PooledReaders;
            var others = new List<ReaderWithUsage>();
            // The queue is drained completely, and only readers that this instance did not pool
            // are kept aside.
            while (queue.TryDequeue(out var r))
                if (!pooled.Contains(r)) others.Add(r);
            // Re-enqueues the other readers in the order they were dequeued, which keeps their
            // original order in the pool.
            others.ForEach(queue.Enqueue);
            // Own readers are disposed only after they are out of the queue, so the pool is never
            // left holding a disposed reader.
            pooled.ForEach(r => r.Dispose());
            // A failed delete only leaves the temporary folder behind; it never fails the test.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        internal static readonly byte[] AttachmentBytes = { 0, 1, 2, 3, 4, 250 };

        /// <summary>An mbox of one text mail to Bob, copied to Carol, with the attachment data.bin.</summary>
        internal string WriteMbox(string name)
        {
            // The attachment body is the base64 of AttachmentBytes, so a test can compare decoded
            // attachment data with that array byte for byte.
            return Write(name, "From alice@example.com Mon Jan  1 10:00:00 2024\n" +
                "From: Alice Sender <alice@example.com>\nTo: Bob <bob@example.com>\nCc: Carol <carol@example.com>\n" +
                "Subject: Quarterly report\nDate: Mon, 01 Jan 2024 10:00:00 +0000\n" +
                "Received: from relay by mx; Tue, 02 Jan 2024 08:30:00 +0000\nMessage-ID: <q1@example.com>\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/mixed; boundary=\"b1\"\n\n--b1\nContent-Type: text/plain; charset=utf-8\n\nNumbers a < b\n" +
                "--b1\nContent-Type: application/octet-stream; name=\"data.bin\"\nContent-Disposition: attachment; filename=\"data.bin\"\n" +
                "Content-Transfer-Encoding: base64\n\n" + Convert.ToBase64String(AttachmentBytes) + "\n--b1--\n");
        }
    }
}
