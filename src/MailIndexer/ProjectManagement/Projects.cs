/*
 * Holds the list of projects and stores it as XML in projects.xml, inside a folder built from the
 * user's application data folder, COMPANY_PART and PRODUCT_PART. Every change runs under one
 * static lock and sets Changed, which only Save clears, so callers decide when to write. Load
 * deserializes the file with DataContractSerializer, which fills the collection through Add, so
 * each project's status events are wired there, and then sets a default for IndexAttachments
 * when the file predates that setting. Project status changes are passed on
 * through ProjectStatusChanged, and resource removals through ProjectResourceRemoved.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Zaltenor.Toys;
using System.Xml;
using MailIndexer.Indexing;
using MailIndexer.Indexing.Resources;
using log4net;
using System.Reflection;
using System.Xml.Schema;

namespace MailIndexer.ProjectManagement
{
    /// <summary>
    /// Projects manager
    /// </summary>
    /// <remarks></remarks>
    [System.Serializable]
    [CollectionDataContract]
    public class Projects : IEnumerable<Project>
    {
        public static string COMPANY_PART = "Zaltenor, LLC";
        public static string PRODUCT_PART = "MailIndexer";
        /// <summary>
        /// The folder, one path segment, under which the host keeps the projects' mail-flow
        /// reports.
        /// </summary>
        public static string ProjectID = PRODUCT_PART;

        private static object locker = new object();

        #region Events

        /// <summary>
        /// Occurs when project changed
        /// </summary>
        /// <remarks></remarks>
        public event ProjectChangedEventHandler ProjectChanged;

        /// <summary>
        /// Project changed event argument
        /// </summary>
        /// <remarks></remarks>
        public delegate void ProjectChangedEventHandler( object sender, ProjectChangedEventArgs projectChangedEventArgs );

        /// <summary>
        /// Fired when project status changed
        /// </summary>
        public event System.EventHandler ProjectStatusChanged;

        public event ProjectAddedEventHandler ProjectAdded;

        /// <summary>
        /// Project added event argument
        /// </summary>
        /// <remarks></remarks>
        public delegate void ProjectAddedEventHandler( ProjectAddedEventArgs projectAddedEventArgs, object sender );

        public event ProjectRemovingEventHandler ProjectRemoving;

        public delegate void ProjectRemovingEventHandler(object sender, ProjectRemovingEventArgs projectRemovingEventArgs);

        public event ResourceRemovedEventHandler ProjectResourceRemoved;

        public event System.EventHandler<System.EventArgs> ProjectRemoved;

        #endregion

        #region Properties

        public bool Changed { get; set; }

        /// <summary>
        /// Guards against a null list, so it returns 0 rather than throwing.
        /// </summary>
        public int Count
        {
            get
            {
                return (IndexingProjects == null ? 0 : IndexingProjects.Count);
            }
        }

        /// <summary>
        /// The only serialized data; the XML file is this list of projects.
        /// </summary>
        [DataMember]
        private List<Project> IndexingProjects { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Not run during deserialization; the list then comes from the file.
        /// </summary>
        public Projects()
        {
            IndexingProjects = new List<Project>();
        }

        #endregion

        #region IEnumerable implementation

        public Project this[ int index ]
        {
            get
            {
                return IndexingProjects[ index ];
            }
            // Inserts rather than replaces: with [A, B], setting this[0] = C gives [C, A, B]. Name
            // checks and event wiring from Add are skipped.
            set
            {
                IndexingProjects.Insert( index, value );
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<Project> GetEnumerator()
        {
            return IndexingProjects.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Single throws InvalidOperationException if no project has this uid. When
        /// FileResource.FromPath yields an empty resource, nothing is added and null is returned;
        /// if AddResource throws, Changed is left as it was.
        /// </summary>
        public FileResource AddFileToProject( string uid, string filePath )
        {
            lock (locker)
            {
                var selectedProject = IndexingProjects.Single( x => x.Uid == uid );
                FileResource fr = FileResource.FromPath( filePath, selectedProject );

                if( fr.IsEmpty )
                    return null;

                selectedProject.AddResource( fr );
                projectsChanged();
                return fr;
            }
        }

        /// <summary>
        /// Unlike files, a directory resource is added without an emptiness check.
        /// </summary>
        public DirectoryResource AddDirectoryToProject( string uid, string dirPath )
        {
            lock (locker)
            {
                Project prj = IndexingProjects.Single( x => x.Uid == uid );
                DirectoryResource dr = DirectoryResource.FromPath( dirPath, prj );
                prj.AddResource( dr );
                projectsChanged();
                return dr;
            }
        }

        public void RemoveResourceFromProject( string uid, Resource resource )
        {
            lock (locker)
            {
                Project selectedProject = IndexingProjects.Single(x => x.Uid == uid);
                selectedProject.RemoveResource(resource);
                projectsChanged();
            }
        }

        /// <summary>
        /// Only sets the flag; nothing here writes the file.
        /// </summary>
        private void projectsChanged()
        {
            Changed = true;
        }

        /// <summary>
        /// The lock is re-entrant, so calling Add while holding it does not deadlock.
        /// </summary>
        public void AddProject( Project prj )
        {
            lock (locker)
            {
                Add(prj);
                projectsChanged();
            }
        }

        /// <summary>
        /// Names are compared after trimming and lowercasing, so " Mail " and "mail" conflict. A
        /// newly added project is wired for events here because Load wires only the projects it
        /// read from the file.
        /// </summary>
        public void Add( Project indexingProject )
        {
            lock (locker)
            {
                if (IndexingProjects.Count(x => x.ProjectName.ToLower().Trim() == indexingProject.ProjectName.ToLower().Trim()) > 0)
                    throw new System.ArgumentException(Localizer.Project_with_the_same_name_already_exists_);

                IndexingProjects.Add(indexingProject);
                indexingProject.OnResourceRemoved += Prj_OnResourceRemoved;
                indexingProject.StatusChanged += IndexingProject_StatusChanged;
                indexingProject.BindChangedEventRecursievly();
            }
        }

        private void Prj_OnResourceRemoved( object sender, ResourceRemovedEventEventArgs e )
        {
            if( ProjectResourceRemoved != null )
                ProjectResourceRemoved( sender, e );
        }

        /// <summary>
        /// All steps run under the lock, including the handlers of both events. ProjectRemoving is
        /// raised while the project is still in the list; the indexer's work for it is cancelled
        /// only after removal, with reason Deleting.
        /// </summary>
        public void Remove( string uid )
        {
            lock (locker)
            {
                if (IndexingProjects.Count(x => x.Uid == uid) <= 0)
                    throw new System.ArgumentException(Localizer.Project_with_that_name_doesn_t_exist_);

                Project prj = IndexingProjects.Single(x => x.Uid == uid);

                // raise ProjectRemoving event 
                if (ProjectRemoving != null)
                    ProjectRemoving(this, new ProjectRemovingEventArgs() { Project = prj });

                IndexingProjects.Remove(prj);
                MailIndexer.Indexing.Indexer.Instance.CancelProjectOperations(prj, CancelOperationReason.Deleting);
                projectsChanged();

                if (ProjectRemoved != null)
                    ProjectRemoved(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Built once from ProjectsDirectoryPath and cached in a static field.
        /// </summary>
        public static string ProjectsFilePath
        {
            get
            {
                if( string.IsNullOrWhiteSpace( _path ) )
                    _path = Path.Combine( ProjectsDirectoryPath, "projects.xml" );

                return _path;
            }
        }

        /// <summary>
        /// Built once from the user's application data folder plus COMPANY_PART and PRODUCT_PART
        /// and cached; changing those fields later has no effect.
        /// </summary>
        public static string ProjectsDirectoryPath
        {
            get
            {
                if( string.IsNullOrWhiteSpace( _projectsDirPath ) )
                    _projectsDirPath = Path.Combine( System.Environment.GetFolderPath( System.Environment.SpecialFolder.ApplicationData ), COMPANY_PART, PRODUCT_PART );

                return _projectsDirPath;
            }
        }

        private static string _path;
        private static string _projectsDirPath;

        /// <summary>
        /// FileMode.Create empties the file on open, so an exception while writing leaves a partial
        /// file and Changed stays true. FileShare.None blocks other readers until the stream
        /// closes.
        /// </summary>
        public void Save()
        {
            lock (locker)
            {
                DirectoryInfo projectsDir = new DirectoryInfo(ProjectsDirectoryPath);
                if (!projectsDir.Exists)
                    projectsDir.Create();

                using (FileStream fs = new FileStream(ProjectsFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.CheckCharacters = true;

                    using (XmlWriter writer = XmlWriter.Create(fs, settings))
                    {
                        DataContractSerializer ser = new DataContractSerializer(this.GetType());
                        lock (this)
                        {
                            ser.WriteObject(writer, this);
                        }

                        writer.Flush();
                        writer.Close();
                    }
                }

                Changed = false;
            }
        }

        /// <summary>
        /// Binds the status events of every project again; Load no longer calls it, because the
        /// serializer's calls to Add have bound them.
        /// </summary>
        private void bindChangedEvent()
        {
            foreach( Project project in IndexingProjects )
            {
                project.StatusChanged += IndexingProject_StatusChanged;
                project.BindChangedEventRecursievly();
            }
        }

        /// <summary>
        /// Marks the list as changed and re-raises the event with the project as sender.
        /// </summary>
        private void IndexingProject_StatusChanged( object sender, System.EventArgs e )
        {
            Changed = true;

            if( ProjectStatusChanged != null )
                ProjectStatusChanged( sender, new System.EventArgs() );
        }

        /// <summary>
        /// A missing file is replaced by a newly saved empty list. CheckCharacters makes the reader
        /// reject characters XML does not allow. Deserialization errors propagate, and
        /// ProjectManager.LoadProjects wraps them.
        /// </summary>
        public static Projects Load()
        {
            Projects projectsHolder = null;

            DirectoryInfo projectsDir = null;
            projectsDir = new DirectoryInfo(ProjectsDirectoryPath);
            if (!projectsDir.Exists)
                projectsDir.Create();

            if (!new FileInfo(ProjectsFilePath).Exists)
            {
                Projects projects = new Projects();
                projects.Save();
                return projects;
            }

            using (FileStream fs = new FileStream(ProjectsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                StreamReader reader = new StreamReader(fs);
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.CheckCharacters = true;
                XmlReader x = XmlReader.Create(reader, settings);
                projectsHolder = (Projects)new DataContractSerializer(typeof(Projects)).ReadObject(x);
                fs.Flush();
                fs.Close();
            }

            // The serializer fills the collection through Add, which already wires each project's
            // events, so they are not bound a second time here.
            projectsHolder.applyVersionChanges();

            return projectsHolder;
        }

        private void applyVersionChanges()
        {
            System.Reflection.Assembly assm = this.GetType().Assembly;
            System.Version removeAttachVer = new System.Version(1, 5, 3, 0);
            var version = assm.GetName().Version;
            if (version <= removeAttachVer)
            {
                XmlDocument projectsDoc = new XmlDocument();
                projectsDoc.Load(ProjectsFilePath);

                XmlNodeList projs = projectsDoc.DocumentElement.GetElementsByTagName("Project");
                // check if remove attch setting exists in projects.xml
                bool settingExists = false;
                foreach (var p in projs)
                {
                    XmlNodeList pr = (p as XmlElement).GetElementsByTagName("IndexAttachments");
                    if (pr != null && pr.Count > 0)
                    {
                        settingExists = true;
                        break;
                    }
                }

                if (!settingExists)
                {
                    foreach (Project prj in this)
                    {
                        prj.IndexAttachments = true;
                    }

                    this.Save();
                }
            }
        }
    }
}
