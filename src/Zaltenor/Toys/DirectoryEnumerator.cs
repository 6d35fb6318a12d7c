/*
 * Zaltenor.Toys file walking: DirectoryEnumerator lists the files under a folder, and DirHelper
 * walks one folder level with callbacks (a managed walk; the find-data record keeps the fields
 * its callers read).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace Zaltenor.Toys
{
    /// <summary>
    /// Carries the folder about to be read and how many files were found before it; Cancel comes
    /// from CancelEventArgs.
    /// </summary>
    public class DirectoryEnumerateEventArgs : CancelEventArgs
    {
        public DirectoryEnumerateEventArgs(string path, int count)
        {
            Path = path;
            Count = count;
        }

        public string Path { get; private set; }
        public int Count { get; private set; }
    }

    public class DirectoryEnumerator
    {
        private readonly List<string> _files = new List<string>();

        public string RootFolder { get; set; }

        /// <summary>Walk the subfolders as well.</summary>
        public bool FoldersWithSubfolders { get; set; }

        /// <summary>
        /// The live list, cleared at the start of each Enumerate and filled during it.
        /// </summary>
        public List<string> Files { get { return _files; } }

        /// <summary>Raised for every folder entered; setting Cancel stops the walk.</summary>
        public event EventHandler<DirectoryEnumerateEventArgs> EnumetareStep;

        /// <summary>Raised for a folder that can't be read; the walk goes on.</summary>
        public event EventHandler<ExceptionEventArgs> ExceptionHappened;

        /// <summary>
        /// Walks the folders depth first with an explicit stack instead of recursion. Only IO and
        /// access errors are caught, so any other exception, such as one for a null RootFolder,
        /// leaves the method.
        /// </summary>
        public void Enumerate()
        {
            _files.Clear();
            var pending = new Stack<string>();
            pending.Push(RootFolder);
            while (pending.Count > 0)
            {
                string dir = pending.Pop();
                var step = new DirectoryEnumerateEventArgs(dir, _files.Count);
                EnumetareStep?.Invoke(this, step);
                // A canceled walk returns at once; Files keeps what was found up to the previous
                // folder.
                if (step.Cancel)
                    return;
                try
                {
                    // A folder's files are added before any of its subfolders is visited.
                    _files.AddRange(Directory.GetFiles(dir));
                    if (FoldersWithSubfolders)
                    {
                        string[] subs = Directory.GetDirectories(dir);
                        // Pushed in reverse so they pop in the listed order: subfolders a, b, c
                        // are pushed as c, b, a, and a with all its subfolders is walked before b.
                        for (int i = subs.Length - 1; i >= 0; i--)
                            pending.Push(subs[i]);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // A folder whose files were listed but whose subfolders couldn't be read keeps
                    // its files; its subfolders are not walked.
                    ExceptionHappened?.Invoke(this, new ExceptionEventArgs(ex));
                }
            }
        }
    }

    public static class DirHelper
    {
        /// <summary>
        /// Filled by ToFindData from managed file information; the reserved fields and the
        /// alternate name stay at their defaults.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WIN32_FIND_DATAW
        {
            public FileAttributes dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public int dwReserved0;
            public int dwReserved1;
            public string cFileName;
            public string cAlternateFileName;
        }

        /// <summary>Called for each file or folder found; returning false stops the walk.</summary>
        public delegate bool FileHandler(string fileName, WIN32_FIND_DATAW fileInfo);
        /// <summary>
        /// Same shape as FileHandler, kept as its own type for folders.
        /// </summary>
        public delegate bool DirHandler(string fileName, WIN32_FIND_DATAW fileInfo);

        /// <summary>
        /// Reports the files of path to fileHandler and its subfolders to dirHandler (which walks
        /// on itself if it wants to). Returns false when a handler stopped the walk.
        /// </summary>
        public static bool ScanDir(string path, FileHandler fileHandler, DirHandler dirHandler)
        {
            IEnumerable<FileSystemInfo> entries;
            try
            {
                entries = new DirectoryInfo(path).EnumerateFileSystemInfos();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Security.SecurityException)
            {
                Tracer.TraceException(ex, path);
                // A folder that can't be opened is traced and counts as not stopped, so the
                // caller's walk goes on.
                return true;
            }
            foreach (FileSystemInfo info in entries)
            {
                var data = ToFindData(info);
                bool go;
                // A null handler skips that kind of entry and keeps going.
                if ((info.Attributes & FileAttributes.Directory) != 0)
                    go = dirHandler == null || dirHandler(info.FullName, data);
                else
                    go = fileHandler == null || fileHandler(info.FullName, data);
                // The first false ends the scan; the remaining entries aren't reported.
                if (!go)
                    return false;
            }
            return true;
        }

        private static WIN32_FIND_DATAW ToFindData(FileSystemInfo info)
        {
            var data = new WIN32_FIND_DATAW { dwFileAttributes = info.Attributes, cFileName = info.Name };
            data.ftCreationTime = ToFileTime(info.CreationTimeUtc);
            data.ftLastAccessTime = ToFileTime(info.LastAccessTimeUtc);
            data.ftLastWriteTime = ToFileTime(info.LastWriteTimeUtc);
            // Only files get a size; folders keep zero in both halves.
            if (info is FileInfo file)
            {
                // The 64-bit length is split into two 32-bit halves: 5 GiB, which is 5,368,709,120
                // bytes, gives high 1 and low 1,073,741,824.
                data.nFileSizeHigh = (uint)(file.Length >> 32);
                data.nFileSizeLow = (uint)(file.Length & 0xFFFFFFFF);
            }
            return data;
        }

        private static System.Runtime.InteropServices.ComTypes.FILETIME ToFileTime(DateTime utc)
        {
            // ToFileTimeUtc counts 100-nanosecond intervals since 1601 UTC; in the default
            // unchecked context the low half's int cast keeps its bits, so it can read as
            // negative.
            long ft = utc.ToFileTimeUtc();
            return new System.Runtime.InteropServices.ComTypes.FILETIME { dwHighDateTime = (int)(ft >> 32), dwLowDateTime = (int)(ft & 0xFFFFFFFF) };
        }
    }
}
