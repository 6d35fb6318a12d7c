/*
 * Runs one pass over all projects, comparing each resource tree with the file system. Each pass
 * adds newly found folders and files with allowed extensions, removes resources whose path is
 * gone, and moves files toward indexing according to their status. Execute is the entry point and
 * walks each project through ProcessResourcesRecur and ProcessResource, one directory level at a
 * time. Changes are reported through events raised synchronously on the calling thread, and
 * indexing work goes to the Indexer singleton. Removals inside a directory are collected while its
 * subitems are enumerated and applied afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using MailIndexer.ProjectManagement;
using Zaltenor.Toys;
using System.Linq;

namespace MailIndexer.Indexing.Resources
{
    public class ResourceWatcher
    {
        #region Singleton code

        /// <summary>
        /// Volatile so that the unlocked first check in Instance sees a fully constructed object.
        /// </summary>
        private static volatile ResourceWatcher instance;
        private static object syncRoot = new Object();
        private ResourceWatcher() { }
        private static readonly ILog Log = LogManager.GetLogger(typeof(ResourceWatcher));
                
        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test under syncRoot stops two threads from both constructing one.
        /// </summary>
        public static ResourceWatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new ResourceWatcher();
                    }
                }
                return instance;
            }
        }

        #endregion

        public delegate void FileChangedEventHandler(object sender, FileChangedEventArgs fileChangedEventArgs);
        public delegate void FileAddedEventHandler(object sender, FileAddedEventArgs fileAddedEventArgs);
        public delegate void FileRemovedEventHandler(object sender, FileRemovedEventArgs fileRemovedEventArgs);
        public delegate void DirectoryRemovedEventHandler(object sender, DirectoryRemovedEventArgs directoryRemovedEventArgs);
        public delegate void DirectoryAddedEventHandler(object sender, DirectoryAddedEventArgs directoryRemovedEventArgs);
        public delegate void UnindexedFileEncounteredEventHandler(object sender, FileEventArgs fileEventArgs);

        public event FileChangedEventHandler FileChanged;
        public event FileAddedEventHandler FileAdded;
        public event FileRemovedEventHandler FileRemoved;
        public event DirectoryRemovedEventHandler DirectoryRemoved;
        public event DirectoryAddedEventHandler DirectoryAdded;
        public event UnindexedFileEncounteredEventHandler UnindexedFileEncountered;
      
        /// <summary>
        /// Callers set this before Execute; when it is null or empty, Execute does no work.
        /// </summary>
        public Projects Projects { get; set; }

        private const int RES_CHECK_INTERVAL = 3000;

        /// <summary>
        /// Written by Stop and Execute, which may run on different threads, hence volatile.
        /// </summary>
        private volatile bool _running;

        public void Stop()
        {
            this._running = false;
        }
      
        /// <summary>
        /// Sets _running, then runs a single pass if Projects has entries. An
        /// InvalidOperationException escaping the pass, for example from a collection changed while
        /// it was being enumerated, is logged and ends that pass; other exceptions reach the
        /// caller.
        /// </summary>
        public void Execute()
        {           
            _running = true;

            if (_running == true && Projects != null && Projects.Count > 0)
            {
                try
                {
                    ProcessProjects();                    
                }
                catch (InvalidOperationException ex)
                {
                    Log.Error($"Log and skip. Resource is removed from project.", ex);                    
                }
            }            
        }
        
        /// <summary>
        /// Each project gets its own try block, so an InvalidOperationException aborts only the
        /// rest of that project; projects reporting IsEmpty are skipped.
        /// </summary>
        private void ProcessProjects()
        {
            foreach (var project in this.Projects)
            {
                if (!project.IsEmpty)
                {
                    try
                    {
                        ProcessResourcesRecur(project, null);
                    }
                    catch (InvalidOperationException ex)
                    {
                        Log.Error($"Log and skip. Resource is removed from project.", ex);                        
                    }
                }
            }
        }

        /// <summary>
        /// With parent null it walks the project's top-level resources; otherwise it walks the
        /// parent's subitems. Top-level removals happen at once inside ProcessResource, while
        /// removals under a directory are gathered in toRemoves and applied after ForEachInSubItems
        /// returns, so the subitem list is not changed while it is walked.
        /// </summary>
        private void ProcessResourcesRecur(Project project, DirectoryResource parent)
        {              
            List<Resource> toRemoves = new List<Resource>();

            if (parent == null)
            {
                project.ForEachInResources(resource =>
                {
                    ProcessResource(resource, project, parent, ref toRemoves);
                });
            } else
            {
                parent.ForEachInSubItems(resource =>
                {
                    ProcessResource(resource, project, parent, ref toRemoves);
                });
            }

            // toRemoves only receives entries when parent is not null, so parent is always set
            // when this loop runs.
            if (toRemoves != null && toRemoves.Count > 0)
            {
                foreach (Resource resource in toRemoves)                
                    parent.RemoveSubitem(resource);
            }
        }

        /// <summary>
        /// For a folder that exists, it adds new subfolders and new non-empty allowed files as
        /// subitems, raising DirectoryAdded and FileAdded, and then recurses into the folder. For a
        /// missing folder or file, it removes the resource and raises DirectoryRemoved or
        /// FileRemoved. For a file that exists, it acts according to Status.
        /// </summary>
        private void ProcessResource(Resource resource, Project project, DirectoryResource parent, ref List<Resource> toRemoves)
        {
            if (!_running)
                return;

            if (resource.IsDirectory)
            {
                DirectoryResource dr = resource as DirectoryResource;

                DirectoryInfo di = new DirectoryInfo(resource.Path);
                if (di.Exists)
                {
                    foreach (DirectoryInfo info in di.GetDirectories())
                    {
                        // A fresh DirectoryResource is built for every subfolder on each pass, and
                        // only those the directory does not already hold are attached.
                        DirectoryResource newDirRes = DirectoryResource.FromPath(info.FullName, project);
                        if (dr.SubitemExists(newDirRes) == false)
                        {
                            newDirRes.Parent = resource;
                            newDirRes.Project = project;
                            dr.AddSubItem(newDirRes);
                            if (DirectoryAdded != null)
                                DirectoryAdded(this, new DirectoryAddedEventArgs() { Project = project, Resource = newDirRes });
                        }
                    }

                    // Project.AllowedExts is read through the type, so the same extension list
                    // applies to every project.
                    string[] exts = Project.AllowedExts.ToArray();

                    IEnumerable<FileInfo> fileInfos = di.GetFilesByExtensions(exts);

                    foreach (FileInfo info in fileInfos)
                    {
                        // FromPath throws ArgumentException if the file disappears between
                        // enumeration and this call; Execute catches only
                        // InvalidOperationException, so that exception propagates to its caller.
                        FileResource fileResource = FileResource.FromPath(info.FullName, project);
                        // Empty files are not added; later passes see them again and add them once
                        // they have content.
                        if (fileResource.IsEmpty == false && dr.SubitemExists(fileResource) == false)
                        {
                            fileResource.Parent = resource;
                            fileResource.Project = project;
                            dr.AddSubItem(fileResource);
                            if (FileAdded != null)
                                FileAdded(this, new FileAddedEventArgs() { FileResource = fileResource });
                        }
                    }

                    // The recursion covers both the existing subitems and those just added.
                    if (dr.HasSubItems)
                        ProcessResourcesRecur(project, dr);
                }
                else
                {                    
                    // A top-level folder is removed from the project at once, while a nested one
                    // is handed back through toRemoves to the caller that is enumerating its
                    // siblings.
                    if (parent != null)
                    {
                        toRemoves.Add(dr);
                    }
                    else {
                        project.RemoveResource(dr);
                    }
                    if (this.DirectoryRemoved != null)
                        this.DirectoryRemoved(this, new DirectoryRemovedEventArgs() { Resource = dr, Project = project });
                }
            }
            else
            {                
                FileResource fr = resource as FileResource;
                FileInfo info = new FileInfo(fr.Path);
                if (info.Exists)
                {
                    // Indexed or failed files are reported as changed when their write time or
                    // size differs from the stored LMDate and LRSize. The watcher does not update
                    // those values, so unless a handler updates them or replaces the resource, the
                    // event fires again on the next pass.
                    if (fr.Status == IndexingStatus.Indexed || fr.Status == IndexingStatus.IndexingError)
                    {
                        if ((info.LastWriteTime != fr.LMDate || info.Length != fr.LRSize) && this.FileChanged != null)
                        {
                            this.FileChanged(this, new FileChangedEventArgs { FileResource = fr, LastWriteTime = info.LastWriteTime, Size = info.Length });
                        }
                    }
                    else if (fr.Status == IndexingStatus.NotIndexed || fr.Status == IndexingStatus.Queued)
                    {
                        // Files in these statuses are passed to AddToIndex on every pass until
                        // their status changes.
                        Indexer.Instance.AddToIndex(fr, fr.Project);
                    }
                    else if (fr.Status == IndexingStatus.IndexingInProgress)
                    {
                        // A file marked as in progress that the indexer neither runs nor has
                        // scheduled, for example one whose status was restored from saved data, is
                        // taken out of the index and reset to NotIndexed, so a later pass hands it
                        // to AddToIndex again.
                        if (Indexer.Instance.ScheduledOrCurrent(fr) == false)
                        {
                            Indexer.Instance.RemoveFromIndex(fr);
                            fr.Status = IndexingStatus.NotIndexed;
                        }
                    }
                        
                }
                else
                {                    
                    if (parent != null)
                    {
                        toRemoves.Add(resource);
                    }
                    else
                    {
                        project.RemoveResource(resource);
                    }
                    if (this.FileRemoved != null)
                        this.FileRemoved(this, new FileRemovedEventArgs() { FileResource = fr });

                }
            }
        }
    }

    /// <summary>
    /// Carries the file resource an event concerns; FileChangedEventArgs adds the write time and
    /// size just read from disk.
    /// </summary>
    public class FileEventArgs : EventArgs
    {
        public FileResource FileResource { get; set; }        
    }

    public class FileAddedEventArgs : FileEventArgs
    {
    }

    public class FileRemovedEventArgs : FileEventArgs
    {
    }

    public class FileChangedEventArgs : FileEventArgs
    {
        public DateTime LastWriteTime { get; set; }
        public long Size { get; set; }
    }

    /// <summary>
    /// Carries the project and folder resource for folder events; this class does not derive from
    /// EventArgs.
    /// </summary>
    public class DirectoryEventArgs {
        public Project Project { get; set; }

        public DirectoryResource Resource { get; set; }
    }

    public class DirectoryRemovedEventArgs : DirectoryEventArgs
    {
    }

    public class DirectoryAddedEventArgs : DirectoryEventArgs
    {
    }
}
