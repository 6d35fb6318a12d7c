/*
 * Holds the folder and file tree that the indexer works through and the totals shown for it.
 * DirectoryResource.FromPath walks a disk folder recursively into DirectoryResource and
 * FileResource nodes and wires each child's StatusChanged event to its parent, so a status change
 * anywhere bubbles up to the root. Each DirectoryResource guards its own child set with a lock
 * object, and InitLockObject and BindChangedEvent rebuild the lock and the event links that
 * serialization does not keep. MailFilesContainerHelper turns any container's file list into a
 * MailFilesContainerStatus of counts. MailFolder mirrors a mail file's folder tree with item
 * counts, and ResourceScanner reports project files that no longer exist on disk.
 */
using log4net;
using MailDex.Lib.PST;
using MailIndexer.ProjectManagement;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace MailIndexer.Indexing.Resources
{
    /// <summary>
    /// Derives every count from the container's full recursive file list, read once per call.
    /// </summary>
    public static class MailFilesContainerHelper
    {
        /// <summary>
        /// Example: three files, Indexed with 10 items, Queued with 5, IndexingError with 2, give
        /// FilesCount 3, EmailMessagesCount 17, IndexedFilesCount 1, QueuedFilesCount 1,
        /// InErrorFilesCount 1, IndexingInProgress false and IndexedEmailMessagesCount 10.
        /// </summary>
        public static MailFilesContainerStatus GetStatus(IMailFilesContainer container)
        {
            var files = container.AllFiles;

            if (container.AllFiles != null)
            {
                
                return new MailFilesContainerStatus
                    {
                        FilesCount = files.Count,
                        EmailMessagesCount = files.Sum(x => x.TotalItems),

                        IndexedFilesCount = files.Count(x => x.Status == IndexingStatus.Indexed),
                        QueuedFilesCount = files.Count(x => x.Status == IndexingStatus.Queued),
                        InErrorFilesCount = files.Count(x => x.Status == IndexingStatus.IndexingError),
                        IndexingInProgress = files.Any(x => x.Status == IndexingStatus.IndexingInProgress),
                        IndexedEmailMessagesCount = files.Where(x => x.Status == IndexingStatus.Indexed).Sum(x => x.TotalItems)
                    };

            }
            else
            {
                // A container with no files gets a status with all counts zero and
                // IndexingInProgress false.
                return new MailFilesContainerStatus();
            }
        }
    }
    /// <summary>
    /// A plain snapshot of counts; it does not update when file statuses change.
    /// </summary>
    public class MailFilesContainerStatus
    {
        public int FilesCount { get; set; }
        public long EmailMessagesCount { get; set; }
        public long IndexedEmailMessagesCount { get; set; }
        public int IndexedFilesCount { get; set; }
        public int QueuedFilesCount { get; set; }
        public int InErrorFilesCount { get; set; }
        public bool IndexingInProgress { get; set; }

        /// <summary>
        /// Copies the counts into the statistics object that the host reads and returns it.
        /// </summary>
        public T ToProjectStatus<T>(T status) where T : ProjectStatus
        {
            status.TotalCount = FilesCount;
            status.IndexedCount = IndexedFilesCount;
            status.InError = InErrorFilesCount;
            status.IndexingInProgress = IndexingInProgress;
            status.IndexedMailCount = IndexedEmailMessagesCount;
            return status;
        }

        /// <summary>
        /// Fills five placeholders in order: files count, indexed count, in-progress flag, queued
        /// count and error count; the message counts are not shown.
        /// </summary>
        public override string ToString()
        {
            return String.Format(Localizer.Total_files___0___Indexed___1___In_Progress___2___Not_Indexed___3___In_Error___4_, FilesCount, IndexedFilesCount, IndexingInProgress, QueuedFilesCount, InErrorFilesCount);
        }

    }

    /// <summary>
    /// Associates Email message with an folder from a PST/OST/EML file.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class MailFolder
    {
        /// <summary>
        /// Number of emails in folder
        /// </summary>
        [DataMember]
        public int ItemCount { get; set; }

        /// <summary>
        /// Folder name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Folder path
        /// </summary>
        [DataMember]
        public string Path { get; set; }
        /// <summary>
        /// Sub folders
        /// </summary>
        [DataMember]
        List<MailFolder> SubFolders { get; set; }

        /// <summary>
        /// Returns a new list sorted by Name with the default string comparer when
        /// SortAlphabeticaly is set, or null when there are no subfolders; otherwise it returns the
        /// stored list itself, so changes to it affect the tree.
        /// </summary>
        public List<MailFolder> SortedSubFolders
        {
            get
            {
                if (SortAlphabeticaly)
                {
                    if (SubFolders != null)
                        return SubFolders.OrderBy(x => x.Name).ToList();
                    else
                        return null;
                }
                else return SubFolders;
            }
        }
        /// <summary>
        /// When true sorting the folders alphabetically
        /// </summary>
        [DataMember]
        public bool SortAlphabeticaly { get; set; }

        /// <summary>
        /// Parent MailFolder of this one
        /// </summary>
        [DataMember]
        public MailFolder Parent { get; set; }

        /// <summary>
        /// File resource associtated with this mail folder
        /// </summary>
        [DataMember]
        public FileResource FileResource { get; set; }

        /// <summary>
        /// With IsReference set, DataContract serialization writes shared objects such as Parent
        /// and Project once and can rebuild the parent and child cycles.
        /// </summary>
        [DataMember]
        public ProjectManagement.Project Project { get; set; }

        /// <summary>
        /// Example: a folder with 4 items and two subfolders with 3 and 2 items gives 9.
        /// </summary>
        public long TotalEmailCount
        {
            get
            {
                return getTotalEmailCount(this);
            }
        }

        /// <summary>
        /// Recursive helper method that sums all item counts together (item count is email messages count in folder)
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        private long getTotalEmailCount(MailFolder folder)
        {
            // Needs SubFolders to be non-null on every node; FromMailLibraryRootFolder always
            // assigns a list, even an empty one.
            long totalCount = folder.ItemCount;
            foreach (var fld in folder.SubFolders)
            {
                totalCount += getTotalEmailCount(fld);
            }
            return totalCount;
        }


        /// <summary>
        /// Builds a mirror tree of folders as found in a PST, OST or EML file as MailFolder objects
        /// </summary>
        /// <param name="rootFolder"></param>
        /// <param name="mailFolders">list the created folder is added to</param>
        /// <param name="parent">for recursion only</param>
        public static void FromMailLibraryRootFolder(MailDex.Lib.PST.Messaging.Folder rootFolder, ref List<MailFolder> mailFolders, MailFolder parent, ProjectManagement.Project proj, FileResource fResource)
        {
            // Creates one node, adds it to the list the caller passes in, then recurses with the
            // node's own SubFolders list as the target, so each child ends up inside its parent.
            MailFolder rootMailFolder = new MailFolder();

            rootMailFolder.Name = rootFolder.Name;
            List<MailFolder> subFolders = new List<MailFolder>();
            rootMailFolder.SubFolders = subFolders;
            rootMailFolder.Parent = parent;
            rootMailFolder.Project = proj;
            rootMailFolder.FileResource = fResource;
            rootMailFolder.Path = rootFolder.Path;
            rootMailFolder.ItemCount = rootFolder.ItemsCount;

            // The node is added before its children are built, so the top-level call's list gets
            // only the root node.
            mailFolders.Add(rootMailFolder);

            if (rootFolder.SubFolders == null)
                return;

            foreach (MailDex.Lib.PST.Messaging.Folder fld in rootFolder.SubFolders)
            {
                FromMailLibraryRootFolder(fld, ref subFolders, rootMailFolder, proj, fResource);
            }

        }


    }


    /// <summary>
    /// Checks project resources against the disk and raises FileRemoved for each file path that no
    /// longer exists.
    /// </summary>
    class ResourceScanner
    {

        /// <summary>
        /// When a file is non existing 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="fileRemovedEventArgs"></param>
        public delegate void FileRemovedEventHandler(object sender, FileRemovedEventArgs fileRemovedEventArgs);
        public event FileRemovedEventHandler FileRemoved;

        internal void Scan(Projects projects)
        {
            foreach (var proj in projects)
            {
                ScanProject(proj);
            }
        }

        /// <summary>
        /// Resources are cast with "as" from IsDirectory, so the flag must agree with the real
        /// type.
        /// </summary>
        internal void ScanProject(ProjectManagement.Project project)
        {
            //raise an event for every file that has been removed
            foreach (var res in project.Resources)
            {
                if (res.IsDirectory)
                {
                    ScanDirectory(res as DirectoryResource);
                }
                else
                {
                    ScanFile(res as FileResource);
                }
            }
        }

        /// <summary>
        /// Directories are not checked, so only files listed directly in project.Resources are
        /// reported.
        /// </summary>
        internal void ScanDirectory(DirectoryResource res)
        {
            //do nothing for the moment
        }

        /// <summary>
        /// FileInfo.Exists also returns false when the path cannot be accessed, which is reported
        /// as a removal too.
        /// </summary>
        internal void ScanFile(FileResource fres)
        {
            if (!new System.IO.FileInfo(fres.Path).Exists)
            {
                OnFileResourceRemoved(fres);
            }
        }

        /// <summary>
        /// Raised only when there are subscribers.
        /// </summary>
        private void OnFileResourceRemoved(FileResource fres)
        {
            //raise event
            if (FileRemoved != null)
            {
                FileRemoved(this, new FileRemovedEventArgs() { FileResource = fres });
            }
        }
    }

    /// <summary>
    /// Container for folders or files
    /// </summary>
    [Serializable]
    [DataContract( IsReference = true )]
    public class DirectoryResource : Resource, IMailFilesContainer
    {

        /// <summary>
        /// Lock guarding this node's SubItems. It is not a data member, so it is null after
        /// deserialization, which does not run the constructor, and must be rebuilt by
        /// InitLockObject.
        /// </summary>
        object lobj;

        /// <summary>
        /// if we change the thread that deserializes the object, we need to intialize locks again.
        /// </summary>
        internal void InitLockObject()
        {
            // Creates locks for this node and, recursively, for every directory below it.
            if (lobj == null)
                lobj = new object();

            if (SubItems == null)
                return;

            foreach (Resource res in SubItems)
            {
                if (res.IsDirectory)
                {
                    (res as DirectoryResource).InitLockObject();
                }
            }
        }

        // CTOR
        public DirectoryResource()
        {
            InitLockObject();
        }


          /// <summary>
        /// Rises when any of files statuses changes
        /// </summary>
        public event EventHandler StatusChanged;

                /// <summary>
        /// Builds a tree of resources - files and folders
        /// </summary>
        /// <param name="path">Directory path</param>
        /// <returns></returns>
        public static DirectoryResource FromPath(string path, ProjectManagement.Project project)
        {

            //support longer path length than 260
            if (path.Length >= 260)
                path = @"\\?\" + path;

            // Builds the tree depth-first; zero-length files and files not in Project.AllowedExts
            // are left out.
            DirectoryResource dres = new DirectoryResource();
            dres.Path = path;
            dres.Project = project;
            // Takes the last path segment; for subdirectories the caller overwrites it at the Name
            // assignment below.
            dres.Name = System.IO.Path.GetFileName(path);

            dres.IsDirectory = true;

            DirectoryInfo dInfo = new System.IO.DirectoryInfo(dres.Path);
            System.IO.DirectoryInfo[] subDirs = dInfo.GetDirectories();
            FileInfo[] files = dInfo.GetFilesByExtensions(ProjectManagement.Project.AllowedExts.ToArray()).ToArray();
            // SubItems is created only when the folder has subfolders or matching files; for an
            // empty folder it stays null and HasSubItems is false.
            if ((subDirs != null && subDirs.Count() > 0) || (files != null && files.Count() > 0))
            {
                if (dres.SubItems == null)
                    dres.SubItems = new HashSet<Resource>();
            }

            foreach (System.IO.DirectoryInfo subDir in subDirs)
            {
                DirectoryResource subDirRes = DirectoryResource.FromPath(subDir.FullName, project);
                subDirRes.Parent = dres;
                // Example: path C:\Mail and subfolder C:\Mail\Archive give the name "Archive".
                subDirRes.Name = subDirRes.Path.Replace(path, string.Empty).Trim('\\', '/');
                // AddSubItem links the child's status changes to this node, so changes reach the
                // root of the tree.
                dres.AddSubItem(subDirRes);
            }

            foreach (System.IO.FileInfo file in files)
            {

                // Each non-empty file gets its parent and a name relative to this folder, and is
                // added to this node, which links its status to this node.
                if (file.Length > 0)
                {
                    FileResource fileRes = FileResource.FromPath(file.FullName, project);
                    fileRes.Parent = dres;
                    fileRes.Name = fileRes.Path.Replace(path, string.Empty).Trim('\\', '/');
                    dres.AddSubItem(fileRes);
                }
            }

            return dres;
        }

        /// <summary>
        /// Re-raises with this node as sender and the original event arguments, one level at a time
        /// up to the root.
        /// </summary>
        private void SubFileRes_StatusChanged(object sender, EventArgs e)
        {
            if (StatusChanged != null)
                StatusChanged(this, e);
        }

        private void SubDirRes_StatusChanged(object sender, EventArgs e)
        {
            if (StatusChanged != null)
                StatusChanged(this, e);
        }

        /// <summary>
        /// Set semantics use Resource's equality, so adding an equal item a second time does not
        /// change the set.
        /// </summary>
        [DataMember]
        HashSet<Resource> SubItems { get; set; }

        /// <summary>
        /// Safely returns true if a subitem in the container exists (thread safe)
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public bool SubitemExists(Resource res)
        {
            lock (lobj)
            {
                return (SubItems != null && SubItems.Contains(res));
            }
        }

        /// <summary>
        /// Creates the set on first use and subscribes to the child's status changes under the same
        /// lock.
        /// </summary>
        public void AddSubItem(Resource res)
        {
            lock (lobj)
            {
                if (SubItems == null)
                    SubItems = new HashSet<Resource>();
                SubItems.Add(res);

                if (res.IsDirectory)
                {
                    (res as DirectoryResource).StatusChanged += new EventHandler(SubDirRes_StatusChanged);
                }
                else
                {
                    (res as FileResource).StatusChanged += new EventHandler(SubFileRes_StatusChanged);
                }
            }
        }

        /// <summary>
        /// Removing a new delegate with the same target and method detaches one matching
        /// subscription, so the child stops bubbling status changes here.
        /// </summary>
        public void RemoveSubitem(Resource res)
        {
            lock (lobj)
            {
                if (this.HasSubItems)
                {
                    SubItems.Remove(res);

                    //remove handler to create correct status
                    if (res.IsDirectory)
                    {
                        (res as DirectoryResource).StatusChanged -= new EventHandler(SubDirRes_StatusChanged);
                    }
                    else
                    {
                        (res as FileResource).StatusChanged -= new EventHandler(SubFileRes_StatusChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Read without the lock.
        /// </summary>
        public bool HasSubItems
        {
            get
            {
                return (SubItems != null && SubItems.Count > 0);
            }
        }

        /// <summary>
        /// The callback runs while the lock is held; because the lock is re-entrant, a callback on
        /// the same thread that adds or removes subitems is not blocked but breaks the set
        /// enumeration with InvalidOperationException.
        /// </summary>
        public void ForEachInSubItems(Action<Resource> callAction)
        {
            lock (lobj)
            {
                if (SubItems == null)
                    return;
                foreach (Resource res in SubItems)
                {
                    callAction.Invoke(res);
                }
            }
        }

        /// <summary>
        /// Walks a list built once at the start; the cancel flag is read before each file, so
        /// setting it stops the loop before the next file. Only this node's lock is held while
        /// subfolders are read.
        /// </summary>
        public void ForEachInAllFiles(Action<FileResource> callAction, ref bool cancel)
        {
            lock (lobj)
            {
                if (AllFiles == null)
                    return;

                foreach (Resource res in AllFiles)
                {
                    if (cancel)
                        return;
                    callAction.Invoke(res as FileResource);
                }
            }
        }


        /// <summary>
        /// Returns all email messages count for files in folder and subfolders
        /// </summary>
        public long TotalEmailMessagesCount
        {
            get
            {
                // Sums TotalItems over the full recursive file list; 0 when there are no subitems.
                return AllFiles?.Sum(x => x.TotalItems) ?? 0;
            }
        }

        /// <summary>
        /// Rebinds status events for the children after deserialization, and recursively below
        /// them; each call adds another subscription, so calling it twice makes events fire twice.
        /// </summary>
        public void BindChangedEvent()
        {
            lock (lobj)
            {
                if (SubItems == null)
                    return;
                foreach (Resource res in SubItems)
                {
                    if (res.IsDirectory)
                    {
                        (res as DirectoryResource).StatusChanged += new EventHandler(SubDirRes_StatusChanged);
                        (res as DirectoryResource).BindChangedEvent();
                    }
                    else
                    {
                        (res as FileResource).StatusChanged += new EventHandler(SubFileRes_StatusChanged);
                    }
                }
            }
        }


        /// <summary>
        /// Checked are only the subitems of this instance
        /// </summary>
        public List<FileResource> AllFiles
        {
            // Builds a new list on every read: null when this node has no subitems, otherwise
            // every file below it.
            get
            {
                return GetFilesRecursively(SubItems);
            }
        }

        public MailFilesContainerStatus MailFilesContainerStatus
        {
            get
            {
                return MailFilesContainerHelper.GetStatus(this);
            }
        }

        /// <summary>
        /// The same counts as statistics of the directory, computed on every read.
        /// </summary>
        public DirectoryStatus DirectoryStatus => MailFilesContainerHelper.GetStatus(this).ToProjectStatus(new DirectoryStatus());

        /// <summary>
        /// Collects the files at this level first, then each subfolder's files depth-first; for
        /// example, a.pst with folder X holding b.pst gives [a.pst, b.pst].
        /// </summary>
        private List<FileResource> GetFilesRecursively(IEnumerable<Resource> resources)
        {
            List<FileResource> mailFiles = null;

            if (resources != null)
            {
                //get all files
                mailFiles = resources.Where(x => x.IsDirectory == false).Cast<FileResource>().ToList();

                //in case of a directory resources, get all files in directories
                foreach (DirectoryResource tmpContainer in resources.Where(x => x.IsDirectory == true).Cast<DirectoryResource>().ToList())
                {
                    if (tmpContainer.HasSubItems == true)
                        mailFiles.AddRange(GetFilesRecursively(tmpContainer.SubItems));
                }
            }

            return mailFiles;
        }

        /// <summary>
        /// The task finishes as soon as the iterator object is created; the tree is walked lazily
        /// while the caller enumerates the result.
        /// </summary>
        public Task<IEnumerable<FileResource>> EnumerateAllFilesAsync(IEnumerable<Resource> resources, CancellationToken token)
        {
            return Task.Run(() => { return EnumerateAllFiles(resources, token); }, token);
        }

        /// <summary>
        /// Files at this level come before subfolder files. The token is checked before each file
        /// at this level, and nested calls check it again.
        /// </summary>
        private IEnumerable<FileResource> EnumerateAllFiles(IEnumerable<Resource> resources, CancellationToken token)
        {
            IEnumerable<FileResource> filesInFolder = null;

            if (resources != null)
            {

                //get all files
                filesInFolder = resources.Where(x => x.IsDirectory == false).Cast<FileResource>();
                foreach (FileResource fileRes in filesInFolder)
                {
                    if (token.IsCancellationRequested)
                        yield break;
                    yield return fileRes;
                }


                //in case of a directory resources, get all files in directories
                List<DirectoryResource> subDirResources = resources.Where(x => x.IsDirectory == true).Cast<DirectoryResource>().ToList();
                foreach (DirectoryResource tmpContainer in subDirResources)
                {
                    if (tmpContainer.HasSubItems == true)
                        foreach (FileResource res in EnumerateAllFiles(tmpContainer.SubItems, token))
                        {
                             yield return res;
                        }   
                }
            }
        }
    }
}
