/*
 * Runs one background thread that, until stopped, calls ResourceWatcher.Execute, lets the Indexer
 * work through its queue, saves the projects when they have changed, and then sleeps for one
 * second. Stop stops the watcher and the indexer, clears the loop flag and saves the projects on
 * the calling thread. A new loop starts only through Start.
 */
using System.Threading;
using log4net;
using MailIndexer.ProjectManagement;
using MailIndexer.Indexing.Resources;

namespace MailIndexer.Indexing
{
    public class IndexingManager
    {
        /// <summary>
        /// Indexing manager error messages logger
        /// </summary>
        private static readonly ILog _logger = LogManager.GetLogger(typeof(IndexingManager));

        /// <summary>
        /// Static sync object for singleton
        /// </summary>
        private static object _sync = new object();

        /// <summary>
        /// Singletone implementation
        /// </summary>
        private static volatile IndexingManager _indexingManager;

        /// <summary>
        /// Indexing thread loop flag
        /// </summary>
        private volatile bool _while;

        /// <summary>
        /// Thread that currently owns the indexing loop
        /// </summary>
        private volatile Thread _worker;

        /// <summary>
        /// Indexing manager instance getter
        /// </summary>
        public static IndexingManager Instance
        {
            get
            {
                if (_indexingManager == null)
                {
                    lock (_sync)
                    {
                        // The second check inside the lock stops two threads that both saw null
                        // from each creating an instance.
                        if (_indexingManager == null)
                        {
                            _indexingManager = new IndexingManager();
                        }
                    }
                }

                return _indexingManager;
            }
        }

        /// <summary>
        /// Start indexing background worker thread
        /// </summary>
        public void Start()
        {
            // The flag is set before the thread starts, so the loop runs at least once. Each call
            // to Start launches another thread.
            _while = true;
            var worker = new Thread(IndexingStart)
            {
                // The thread gets a fixed name and the highest priority.
                Name = "F2FE1B99-2479-44A2-8A65-7801C8F84626",
                Priority = ThreadPriority.Highest
            };
            _worker = worker;
            worker.Start();
        }

        /// <summary>
        /// Stop thread and save changes
        /// </summary>
        public void Stop()
        {
            // end infinite loop of indexing thread
            ResourceWatcher.Instance.Stop();
            // The Indexer stops after the current file. The loop ends only when it next checks
            // _while, which can be after the current iteration and its sleep have finished.
            Indexer.Instance.Stop();
            _while = false;
            
            // Saves the projects on the caller's thread right away, without waiting for the worker
            // thread to finish.
            ProjectManager.Instance.SaveProjects();
        }

        /// <summary>
        /// Thread start action. This thread is working all the time while its manager is running, in a loop.
        /// First it runs the ResourceWatcher. After the ResourceWatcher, Indexer executes the sequence of queued
        /// operations. When operations end, it goes back to the ResourceWatcher. If there are any changes in projects,
        /// manager saves the file. Every iteration ends with a one second pause.
        /// </summary>
        private void IndexingStart()
        {
            while (_while && _worker == Thread.CurrentThread)
            {
                // Runs before the Indexer in every pass, so any operations it queues are executed
                // in the same iteration.
                ResourceWatcher.Instance.Execute();

                // Indexer works in a queue of operations
                Indexer.Instance.Execute();
                
                // Saves only when the project list exists and reports changes.
                if (ProjectManager.Instance.Projects != null && ProjectManager.Instance.Projects.Changed)
                {
                    ProjectManager.Instance.SaveProjects();
                }

                // The one-second pause comes after every pass, even when there was nothing to
                // index.
                Thread.Sleep(1000);
            }
        }
    }
}
