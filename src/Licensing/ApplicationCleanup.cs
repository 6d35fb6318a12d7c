using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Zaltenor.Toys;

namespace Licensing
{
    /// <summary>
    /// The clean-up the main window starts on a thread of its own: it removes the temporary
    /// folders that earlier runs left behind (a run that ended without its own clean-up). Each run
    /// keeps its files in a folder named after its process id beside TempFolder.Root; the folders
    /// of processes still running, this one among them, are kept.
    /// </summary>
    internal class ApplicationCleanup
    {
        private static readonly ApplicationCleanup instance = new ApplicationCleanup();

        private readonly ManualResetEvent finished = new ManualResetEvent(true);
        private volatile bool stopRequested;

        public static ApplicationCleanup GetInstance()
        {
            return instance;
        }

        public void Run()
        {
            finished.Reset();
            stopRequested = false;
            try
            {
                string ownFolder = TempFolder.Root;
                string parent = Path.GetDirectoryName(ownFolder);
                if (!Directory.Exists(parent))
                    return;
                foreach (string folder in Directory.GetDirectories(parent))
                {
                    if (stopRequested)
                        break;
                    int processId;
                    if (!int.TryParse(Path.GetFileName(folder), out processId) || IsRunning(processId))
                        continue;
                    try
                    {
                        Directory.Delete(folder, true);
                    }
                    catch (IOException ex)
                    {
                        Tracer.TraceException(ex, false);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Tracer.TraceException(ex, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, false);
            }
            finally
            {
                finished.Set();
            }
        }

        private static bool IsRunning(int processId)
        {
            try
            {
                using (Process process = Process.GetProcessById(processId))
                    return !process.HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>Asks a running clean-up to stop after the folder it is at, and waits for it.</summary>
        internal void StopAndWait()
        {
            stopRequested = true;
            finished.WaitOne();
        }
    }

    /// <summary>
    /// The work done when the main window closes: the start-up clean-up must not go on while the
    /// program ends, so it is stopped and awaited.
    /// </summary>
    internal class ShutdownTasks
    {
        private static readonly ShutdownTasks instance = new ShutdownTasks();

        public static ShutdownTasks GetInstance()
        {
            return instance;
        }

        public void Run()
        {
            ApplicationCleanup.GetInstance().StopAndWait();
        }
    }
}
