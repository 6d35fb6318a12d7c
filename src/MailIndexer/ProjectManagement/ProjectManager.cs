/*
 * Process-wide single access point to the project list, created lazily with double-checked locking
 * on a volatile field. LoadProjects or NewProjects must run before the other members, which
 * forward to the Projects instance and throw NullReferenceException while it is unset. Changes
 * made through it stay in memory until SaveProjects writes the file.
 */
using System;
using System.IO;
using MailIndexer.Indexing;
using MailIndexer.Indexing.Resources;
using log4net;
using Zaltenor.Toys;

namespace MailIndexer.ProjectManagement
{
    public sealed class ProjectManager
    {
        #region Log

        private static readonly ILog Log = LogManager.GetLogger(typeof(ProjectManager));

        #endregion

        #region Fields

        private Projects _projects;
        private static volatile ProjectManager instance;
        private static object syncRoot = new object();

        #endregion

        #region Ctor

        private ProjectManager( )
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Any failure, such as an unreadable file or bad XML, is logged and rethrown as
        /// UnableToLoadProjectsFileException naming the file path, with the cause kept as the inner
        /// exception.
        /// </summary>
        public void LoadProjects()
        {
            try
            {
                _projects = Projects.Load();
            }
            catch( Exception x )
            {
                Log.Debug( x );
                throw new UnableToLoadProjectsFileException( String.Format( Localizer.Unable_to_load_projects_file__File_may_be_corrupted_, Projects.ProjectsFilePath ), x );
            }
        }

        /// <summary>
        /// Replaces the in-memory list with an empty one and overwrites the projects file right
        /// away.
        /// </summary>
        public void NewProjects()
        {
            _projects = new Projects();
            _projects.Save();
        }

        #endregion

        #region Props

        public static ProjectManager Instance
        {
            get
            {
                if( instance == null )
                {
                    lock( syncRoot )
                    {
                        if( instance == null )
                            instance = new ProjectManager();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Adds the indexed message counts of projects that contain files; returns 0 when no list
        /// is loaded or no project has files.
        /// </summary>
        public long TotalIndexed
        {
            get
            {
                long totalIndexed = 0L;

                if (Projects != null)
                {
                    foreach (Project indexingProject in Projects)
                    {
                        if (indexingProject.ContainsFiles)
                        {
                            totalIndexed += indexingProject.MailFilesContainerStatus.IndexedEmailMessagesCount;
                        }
                    }
                }

                return totalIndexed;
            }
        }

        #endregion

        #region Methods

        public Project CreateIndexingProject( string name )
        {
            Project prj = Project.CreateNew( name );
            _projects.AddProject( prj );
            return prj;
        }

        public void RemoveProject( string uid )
        {
            _projects.Remove( uid );
        }

        /// <summary>
        /// Deletes the project's index folder with all its contents; does nothing if the folder is
        /// missing and leaves the project in the list.
        /// </summary>
        public void DeleteProjectIndexFiles( Project prj )
        {
            DirectoryInfo inf = new DirectoryInfo( prj.DatabaseLocation );
            if( inf.Exists )
                inf.Delete( true );
        }

        /// <summary>
        /// Removes the whole projects directory, including projects.xml and every project's index
        /// folder.
        /// </summary>
        public void DeleteAllProjectFilesAndIndexDirectories()
        {
            DirectoryInfo inf = new DirectoryInfo( Projects.ProjectsDirectoryPath );
            if( inf.Exists )
                inf.Delete( true );
        }

        public FileResource AddFileToProject( string uid, string filePath )
        {
            return _projects.AddFileToProject( uid, filePath );
        }

        public DirectoryResource AddDirectoryToProject( string uid, string dirPath )
        {
            return _projects.AddDirectoryToProject( uid, dirPath );
        }

        /// <summary>
        /// ProjectResourceRemoving is raised before the removal, so handlers still see the resource
        /// attached; the project in the args comes from the resource itself, not from uid.
        /// </summary>
        public void RemoveResourceFromProject( string uid, Resource resource )
        {
            if( ProjectResourceRemoving != null )
                ProjectResourceRemoving( this, new ResourceRemovingEventEventArgs() { Resource = resource, Project = resource.Project } );

            _projects.RemoveResourceFromProject( uid, resource );
        }

        public Projects Projects
        {
            get
            {
                return _projects;
            }
        }

        public event ResourceRemovingEventHandler ProjectResourceRemoving;

        /// <summary>
        /// Logs an InvalidOperationException from Save and gives up this try; the list still
        /// reports changes, so the indexing loop saves again on its next pass. Exceptions of any
        /// other type propagate to the caller.
        /// </summary>
        public void SaveProjects()
        {
            bool saved = false;
            while( !saved )
            {
                try
                {
                    _projects.Save();
                    saved = true;
                }
                catch( InvalidOperationException ex )
                {
                    Log.Error( "Error saving projects file.", ex );
                    return;
                }
            }
        }

        #endregion
    }
}
