/*
 * Keeps a named project's resources (files and directories, which may nest) and exposes them as
 * one flat file list through AllFiles. AddResource checks that no top-level resource of this
 * project and no file in any project held by ProjectManager has the same path and that a file's
 * extension is supported, then stamps the resource with this project and subscribes to its
 * StatusChanged, which the project re-raises as its own StatusChanged. The private lock object
 * guards the Resources list.
 * After DataContractSerializer deserialization, which runs no constructors or field initializers,
 * BindChangedEventRecursievly must be called to recreate that lock and rewire directory events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using MailDex.Lib.SendersEmails;
using MailIndexer;
using MailIndexer.Indexing;
using MailIndexer.Indexing.Resources;
using Zaltenor.Toys;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.IO.Compression;
using MailDex.Lib;
using log4net;

namespace MailIndexer.ProjectManagement
{
    [Serializable]
    [DataContract( IsReference = true )]
    public class Project : IMailFilesContainer
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Project));

        /// <summary>
        /// wether index attachments bound to email or not
        /// </summary>
        [DataMember]
        public bool IndexAttachments { get; set; }

        private string _uid;
        /// <summary>
        /// Project UID
        /// </summary>
        /// <remarks></remarks>
        [DataMember]
        public string Uid
        {
            get
            {
                return _uid;
            }
            set
            {
                _uid = value;
            }
        }

        /// <summary>
        /// Serialized with the project; null for a project made by CreateNew until the first
        /// AddResource creates the list.
        /// </summary>
        [DataMember]
        internal List<Resource> Resources { get; set; }

        public bool IsEmpty
        {
            get { return Resources == null || !(Resources.Count > 0); }
        }

        /// <summary>
        /// Differs from IsEmpty: a project that holds only directories with no files inside is not
        /// empty, yet ContainsFiles is false.
        /// </summary>
        public bool ContainsFiles
        {
            get
            {
                List<FileResource> files = AllFiles;
                return files != null && files.Any();
            }
        }

        /// <summary>
        /// Recomputed by the helper on every read, so repeated reads in a loop repeat the work.
        /// </summary>
        public MailFilesContainerStatus MailFilesContainerStatus => MailFilesContainerHelper.GetStatus(this);

        /// <summary>
        /// The same counts as statistics of the project, computed on every read.
        /// </summary>
        public ProjectStatus ProjectStatus => MailFilesContainerHelper.GetStatus(this).ToProjectStatus(new ProjectStatus());

        private string _projectName;
        /// <summary>
        /// Project name
        /// </summary>
        /// <remarks></remarks>
        [DataMember]
        public string ProjectName
        {
            get
            {
                return _projectName;
            }
            set
            {
                _projectName = value;
            }
        }

        private string _databaseLocation;
        /// <summary>
        /// Project files location
        /// </summary>
        /// <remarks></remarks>
        [DataMember]
        public string DatabaseLocation
        {
            get
            {
                return _databaseLocation;
            }
            set
            {
                _databaseLocation = value;
            }
        }

        /// <summary>
        /// Returns null when Resources is null, otherwise a new list on every call, built by
        /// GetFilesRecursively.
        /// </summary>
        public List<FileResource> AllFiles
        {
            get
            {
                if( Resources != null )
                    return GetFilesRecursively( Resources );
                else
                    return null;
            }
        }

        /// <summary>
        /// Sums TotalItems over every file, including files inside directories; files with 10, 0
        /// and 25 items give 35. The local cancel flag is never set, so all files are visited.
        /// </summary>
        public long TotalEmailMessagesCount
        {
            get
            {
                long messagesCount = 0L;
                bool b = false;
                ForEachInAllFiles(delegate (FileResource fr) { messagesCount += fr.TotalItems; }, ref b);
                return messagesCount;
            }
        }

        /// <summary>
        /// The file list is copied under the lock and the callbacks run outside it, so a callback
        /// may add or remove resources without deadlocking. The cancel flag is checked before each
        /// file; if the callback sets the same variable the caller passed by ref, the loop stops
        /// before the next file. Does nothing when Resources is null.
        /// </summary>
        public void ForEachInAllFiles( Action<FileResource> callAction, ref bool cancel )
        {
            List<FileResource> all;
            lock( lobj )
                all = AllFiles;

            if( all == null )
                return;

            foreach( FileResource fr in all )
            {
                if( cancel )
                    return;

                callAction( fr );
            }
        }

        /// <summary>
        /// Unlike ForEachInAllFiles, this holds the lock while every callback runs and visits only
        /// top-level resources; Resources must not be null.
        /// </summary>
        public void ForEachInResources(Action<Resource> callAction)
        {
            lock (lobj)
                foreach (Resource res in Resources)
                    callAction(res);
        }

        public void AddResource( Resource resource )
        {
            lock( lobj )
            {
                if( Resources == null )
                    Resources = new List<Resource>();

                // This check uses the top-level resources and AllFiles, so a folder added before and
                // files inside directories count too, and compares paths exactly, case included.
                if (Resources != null && (Resources.Any(x => x.Path == resource.Path) || AllFiles.Count(x => x.Path == resource.Path) > 0))
                {
                    throw new ResourceAlreadyExistsInProjectException( Localizer.Resource_with_the_same_path_already_exists_within_this_project_ );
                }

                // Checks every project in the manager, comparing paths without regard to case; the
                // message names the project that already holds the file.
                foreach( Project prj in ProjectManager.Instance.Projects )
                {
                    if( prj.Resources != null )
                    {
                        if( prj.AllFiles.Count(x => x.Path.ToLower() == resource.Path.ToLower()) > 0 )
                        {
                            throw new ResourceAlreadyExistsInProjectException( String.Format( Localizer.Resource_with_the_same_path_already_exists_within_a_project_, prj.ProjectName ) );
                        }
                    }
                }

                // Only files are checked against AllowedExts; the extension is lowercased first,
                // so "Mail.PST" passes, and Thunderbird MBOX files without an extension are also
                // let through.
                if( !resource.IsDirectory )
                {
                    FileResource fileres = resource as FileResource;
                    string ext = Path.GetExtension( fileres.Path ).ToLower();

                    if( !AllowedExts.Contains( ext ) && !fileres.IsExtensionlessThunderbirdMBOXFile)
                    {
                        throw new ArgumentException(Localizer.File_extension_is_not_supported_);
                    }
                }

                // Nothing below runs unless every check passed, so a rejected resource leaves the
                // project unchanged apart from a newly created empty list.
                resource.ProjectUID = _uid;
                resource.Name = Path.GetFileName( resource.Path );
                resource.Project = this;
                Resources.Add( resource );

                // Directory and file resources expose StatusChanged on separate types, so each is
                // cast before subscribing.
                if (resource.IsDirectory)
                {
                    ( resource as DirectoryResource ).StatusChanged += Project_StatusChanged;
                    return;
                }

                ( resource as FileResource ).StatusChanged += Project_StatusChanged;
            }
        }

        /// <summary>
        /// Restores the lock object and, for each top-level directory, its lock object and event
        /// wiring, and links each top-level resource's status to the project; Projects calls this
        /// after loading and after adding a project.
        /// </summary>
        public void BindChangedEventRecursievly()
        {
            // A deserialized project has a null lock object because field initializers are
            // skipped, so it is created here before it is used.
            if (lobj == null) lobj = new object();

            lock (lobj)
            {
                if( !IsEmpty )
                {
                    foreach( Resource res in Resources )
                    {
                        if( res.IsDirectory )
                        {
                            DirectoryResource dir = res as DirectoryResource;
                            dir.InitLockObject();
                            dir.BindChangedEvent();
                            dir.StatusChanged += Project_StatusChanged;
                        }
                        else
                        {
                            ( res as FileResource ).StatusChanged += Project_StatusChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Guards Resources in every method that reads or changes the list.
        /// </summary>
        private object lobj = new object();

        /// <summary>
        /// Re-raises a resource's status change with this project as sender and the original event
        /// args.
        /// </summary>
        private void Project_StatusChanged( object sender, EventArgs e )
        {
            if( StatusChanged != null )
                StatusChanged( this, e );
        }

        /// <summary>
        /// Finds the stored resource by exact path, so a different instance with the same path can
        /// be passed; Single throws InvalidOperationException if none or more than one matches.
        /// OnResourceRemoved is raised while the lock is still held.
        /// </summary>
        public void RemoveResource( Resource resource )
        {
            lock( lobj )
            {
                var resourceResult = Resources.Single(x => x.Path == resource.Path);

                Resources.Remove( resourceResult  );

                if( resource.IsDirectory )
                    ( resource as DirectoryResource ).StatusChanged -= Project_StatusChanged;
                else
                    ( resource as FileResource ).StatusChanged -= Project_StatusChanged;

                if (OnResourceRemoved != null)
                    OnResourceRemoved(this, new ResourceRemovedEventEventArgs { Resource = resource, Project = this } );
            }
        }

        /// <summary>
        /// The uid is a Guid in "N" format (32 hex digits, no hyphens), and the index folder is
        /// named after it inside the projects directory, so projects with the same name never share
        /// a folder.
        /// </summary>
        public static Project CreateNew( string projectName )
        {
            if( !ValidateProjectName( projectName ) )
            {
                throw new ArgumentException(Localizer.Project_name_should_not_be_empty_ + " " + Localizer.Project_name_can_contain_letters__digit + " " + Localizer.Project_name_length_is_limitted_to_256_chars);
            }

            Project prj = new Project();
            prj._projectName = projectName;
            prj._uid = Guid.NewGuid().ToString("N");
            prj._databaseLocation = Path.Combine( Projects.ProjectsDirectoryPath, prj._uid );
            return prj;
        }

        /// <summary>
        /// Top-level files come first, then the files of each directory that reports sub-items, in
        /// list order.
        /// </summary>
        private List<FileResource> GetFilesRecursively( IEnumerable<Resource> resources )
        {
            List<FileResource> files = resources.Where( x => !x.IsDirectory ).Cast<FileResource>().ToList();

            foreach( DirectoryResource dir in resources.Where( x => x.IsDirectory ).Cast<DirectoryResource>().ToList() )
            {
                if( dir.HasSubItems )
                    files.AddRange( dir.AllFiles );
            }

            return files;
        }

        /// <summary>
        /// Values are lowercase with a leading dot, to match Path.GetExtension after ToLower.
        /// </summary>
        public static readonly List<string> AllowedExts = new List<string> { ".pst", ".ost", ".mbox", ".eml", ".msg", ".mht", ".emlx", ".olm" };
        public static readonly List<string> ContainerExts = new List<string> { ".pst", ".ost", ".mbox", ".mht", ".olm" };


        /// <summary>
        /// Requires 1 to 256 characters from the allowed class, which includes letters of any
        /// script, digits, underscores, whitespace and dots; "My Archive 2" passes, while "a/b" and
        /// the empty string fail. A null name throws ArgumentNullException.
        /// </summary>
        public static bool ValidateProjectName( string name )
        {
            Regex rx = new Regex( @"^[\p{L}0-9-_\s\.]{1,256}$" );
            return rx.IsMatch( name );
        }

        /// <summary>
        /// Raised whenever a resource passed to AddResource, or a directory rewired after loading,
        /// reports a status change.
        /// </summary>
        public event EventHandler StatusChanged;
        /// <summary>
        /// Event arises when all child resource instances remove all resources 
        /// </summary>
        public event ResourceRemovedEventHandler OnResourceRemoved;
    }
}
