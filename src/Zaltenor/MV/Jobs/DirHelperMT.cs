/*
 * Finds mail files under a folder on a thread-pool thread and hands each one to a caller-supplied
 * handler on the calling thread. The pool thread walks directories through DirHelper.ScanDir,
 * filters files by type, and puts matches in a queue guarded by locker, pulsing the monitor for
 * each one. Meanwhile ScanDir blocks on that monitor, takes queued names and invokes the handler.
 * Clearing go from any thread stops both sides, and a handler that returns false clears go as
 * well.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using Zaltenor.Toys;
using Zaltenor.Mail;
using System.Threading;

namespace Zaltenor.MV.Jobs
{
    public class DirHelperMT
    {
        public readonly object locker = new object();
        private Queue<string> queue = new Queue<string>();
        /// <summary>
        /// Number of files queued so far; each handler call receives the value current at that
        /// moment in dwReserved0.
        /// </summary>
        private int iCount = 0;

        /// <summary>
        /// Shared run flag. OpenFolder.Stop clears it, and so does a handler returning false; both
        /// the producer callbacks and the consumer loop read it.
        /// </summary>
        public volatile bool go = true;

        private volatile bool recursively = false;
        private volatile bool withContainers = false;

        public void ScanDir(string path, DirHelper.FileHandler fhandler, bool recursively, bool withContainers)
        {
            bool done = false;

            go = true;
            queue.Clear();
            iCount = 0;

            this.recursively = recursively;
            this.withContainers = withContainers;

            ThreadPool.QueueUserWorkItem(delegate(object state)
            {
                DirHelper.ScanDir(path, new DirHelper.FileHandler(incomingFile), new DirHelper.DirHandler(incomingDir));
                done = true;
            });

            DirHelper.WIN32_FIND_DATAW wfd = new DirHelper.WIN32_FIND_DATAW();

            // Waits up to 100 ms at a time for a pulse. It stops waiting when a file was queued or
            // the scan thread has finished, and it returns at once when go is cleared.
            while (go && !done)
            {
                string fileName = null;

                lock (locker)
                {
                    do
                    {
                        if (queue.Count > 0)
                            break;
                        var signaled = Monitor.Wait(locker, 100);
                        if (go == false)
                            return;

                        if (done || signaled)
                            break;
                    }
                    while (true);

                    if (queue.Count > 0)
                    {
                        fileName = queue.Dequeue();
                    }
                }

                if (fileName != null)
                {
                    wfd.dwReserved0 = iCount;

                    if (!fhandler.Invoke(fileName, wfd))
                    {
                        go = false;
                        return;
                    }
                }
            }

            // Hands over any files still queued when the scan thread finished, each with the final
            // count.
            foreach (var x in queue)
            {
                wfd.dwReserved0 = iCount;

                if (!fhandler.Invoke(x, wfd))
                {
                    go = false;
                    return;
                }
            }
            queue.Clear();
        }

        bool incomingDir(string fileName, DirHelper.WIN32_FIND_DATAW fileInfo)
        {
            if (go && this.recursively)
            {
                DirHelper.ScanDir(fileName, new DirHelper.FileHandler(incomingFile), new DirHelper.DirHandler(incomingDir));
            }
            return go;
        }

        bool incomingFile(string fileName, DirHelper.WIN32_FIND_DATAW fileInfo)
        {
            MailFileFormat dof = Helper.GetFileTypeByExtension(!String.IsNullOrEmpty(fileInfo.cAlternateFileName) ? fileInfo.cAlternateFileName : Path.GetFileName(fileName));

            if (dof == MailFileFormat.MSG || dof == MailFileFormat.EML || dof == MailFileFormat.MHT ||
                (withContainers && (dof == MailFileFormat.PST || dof == MailFileFormat.NSF || dof == MailFileFormat.BINMBOX))
            )
            {
                if (go)
                {
                    lock (locker)
                    {
                        Interlocked.Increment(ref iCount);
                        queue.Enqueue(fileName);
                        Monitor.Pulse(locker);
                    }
                }
            }
            return go;
        }
    }
}
