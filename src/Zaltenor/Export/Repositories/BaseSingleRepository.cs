/*
 * Gathers all exported items into a temporary root folder and produces a single combined output.
 * Init swaps rootFolder for a temporary folder, makes sure the destination directory exists and
 * creates the accumulator. Each Store records the item's file path in the shared accumulator file
 * list. Commit runs the base commit without its own cleanup. Finish deletes those per-item files,
 * zips the root folder into singleFile plus ".zip" or copies it to the destination directory, then
 * removes the temporary folders and the accumulator.
 */
using System;
using Zaltenor.Export.Exporters;
using Zaltenor.Toys;
using Zaltenor.SmartFormats;
using System.IO;
using Zaltenor.Mail;
using Zaltenor.Export.Extensions;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;

namespace Zaltenor.Export.Repositories
{
    internal class BaseSingleRepository : FolderRepository
    {
        /// <summary>
        /// Created once in Init and disposed in Finish.
        /// </summary>
        private IAccumulator _accumulator;
        protected string _accumulatorTmpDir;
        protected List<string> _accumulatorAttList;
        protected AccumulatorFilesInfo _accumFilesInfo;

        internal IAccumulator accumulator => _accumulator;

        /// <summary>
        /// Stays empty unless a subclass sets it in SetExtension; it selects the accumulator that
        /// Factory.GetAccumulator creates.
        /// </summary>
        protected string extension = "";

        /// <summary>
        /// This path is spared when DeleteTempFiles removes the per-item files.
        /// </summary>
        protected string tmpName = "";

        /// <summary>
        /// When true, Commit calls CleanUp after the base commit, even if that commit throws.
        /// </summary>
        protected bool shouldCleanup = true;

        private static readonly object storeLocker = new object();

        public BaseSingleRepository(ExportProfile profile, ExportManager exportManager, AccumulatorFilesInfo accumFilesInfo)
            : base(profile, exportManager)
        {
            _accumFilesInfo   = accumFilesInfo;
            // This virtual call runs from the constructor, so an override executes before the
            // derived constructor body and cannot rely on fields that body sets.
            SetExtension();
        }

        #region Overrides

        /// <summary>
        /// Embedded files are not merged into the current file; they are only added to the
        /// accumulator's attachment list.
        /// </summary>
        protected override void EmbedFiles(ref IConvData currentFileName_data, List<string> fileListEmbed, string currentFileName)
        {
            _accumulatorAttList.AddRange(fileListEmbed);
        }

        protected virtual void SetExtension()
        { }

        /// <summary>
        /// Returns false without creating any temporary folder when the base initialization fails.
        /// </summary>
        public override bool Init()
        {
            if (!base.Init())
            {
                return false;
            }

            // Until Finish, everything is written to this temporary folder instead of the real
            // destination.
            rootFolder = TempFolder.CreateFolder();
            BaseExportData.EnsureDestinationDirectory(Path.GetDirectoryName(singleFile));

            _InitAccumulator(_accumFilesInfo);

            return true;
        }

        public override string Store(string place, IExportData data, bool processAttachment = false, IExporter exporter = null)
        {
            var name = base.Store(place, data, processAttachment, exporter);
            currentFileName = name;
            currentData = data;

            // SingleDocRepository instances skip the file-node lookup entirely.
            if (this as SingleDocRepository == null)
                try
                {
                    // The discarded read forces the MailLink cast, so a header of another type
                    // fails here and is reported as ErrorException.
                    var _                           = ((MailLink)data.Item.Header).EntryId;
                    // A node matches only when both Filename and EntryId equal those of the stored
                    // item.
                    var nodeValue                   = _accumFilesInfo.filesList
                        .EnumerateNodes()
                        .Where((x) => ((MailLink)x.Value.MailItem.Header).Filename == ((MailLink)data.Item.Header).Filename && ((MailLink)x.Value.MailItem.Header).EntryId == ((MailLink)data.Item.Header).EntryId)
                        .FirstOrDefault();
                    // Recording the path lets DeleteTempFiles find and remove this file in Finish.
                    nodeValue.Value.FilePath        = name;
                }
                catch ( Exception e )
                {
                    throw new ErrorException("Cannot find file node", e);
                }

            return name;
        }

        public override void Commit(bool processAttachment, List<FileData> attachmentFiles, ref DateTime maxExportTime, bool cleanUp, int exportTimeout = 0)
        {
            try
            {
                // Passes false for cleanUp so the base does not clean up; this class decides that
                // through shouldCleanup instead.
                base.Commit(processAttachment, attachmentFiles, ref maxExportTime, false, exportTimeout);
            }
            finally
            {
                if ( shouldCleanup )
                    CleanUp();
            }
        }

        private void DeleteTempFiles()
        {
            foreach ( var file in _accumFilesInfo.filesList )
            {
                // Skips tmpName, blank paths and files that no longer exist.
                if ( tmpName != file.FilePath && !string.IsNullOrWhiteSpace(file.FilePath) && new FileInfo(file.FilePath).Exists )
                {
                    File.Delete(file.FilePath);
                }
            }
        }

        public override void Finish()
        {
            // Per-item files are removed before packaging, so only the remaining output is zipped
            // or copied.
            DeleteTempFiles();

            // Compress all files in directory  
            try
            {
            if (!string.IsNullOrEmpty(singleFile) && !ExportStopped &&
                ((Profile.ZipTarget) || (Profile.Store == ExportProfile.epStore.Zip)))
            {
                // Asks the factory for a converter from any input ("*") to zip.
                using (IConverter store = new Factory().GetConverter("*", "zip"))
                {
                    if (store == null)
                        throw new ExportItemException(Localizer.Zip_ErrorInitZipComponent);

                    // Zips everything under rootFolder, subfolders included.
                    store.Properties.SetPropertyValue("BasePath", rootFolder);
                    store.Properties.SetPropertyValue("FileList", Property.ArrayToValueString(new string[] { "*" }));
                    store.Properties.SetPropertyValue("ProcessSubfolders", true.ToString());
                    store.Properties.Add(Profile.StoreProperties);
                    store.Properties.Add(Profile.ZipProperties);

                    using (IConvData convData = store.Convert(null, DateTime.MaxValue))
                    {
                        if (convData != null)
                            convData.Save(singleFile + ".zip");
                        else
                            throw new ExportException("Error during saving to ZIP Store: conv data is null");
                    }
                }
            }
            else
            {
                string dir  = Path.GetDirectoryName(singleFile);

                // Without zipping, the contents of rootFolder are copied into the directory of
                // singleFile.
                Folders.DirectoryCopy(rootFolder, dir, true, true);
            }
            }
            finally
            {
                // The temporary root folder is removed on both paths, whether or not packaging succeeded.
                if (Directory.Exists(rootFolder))
                    Directory.Delete(rootFolder, true);

                _DestroyAccumulator();
            }
        }

        #endregion

        #region Accumulator

        private void _InitAccumulator(AccumulatorFilesInfo accumFilesInfo)
        {
            // The guard keeps a repeated Init from creating a second accumulator.
            if ( _accumulator == null )
            {
                _accumulator = Factory.GetAccumulator(extension, accumFilesInfo);

                _accumulatorAttList = new List<string>();

                try
                {
                    _accumulatorTmpDir          = TempFolder.CreateFolder();
                }
                catch
                {
                    // A failure to create the directory is tolerated; a null value just means
                    // there is nothing to delete later.
                    _accumulatorTmpDir          = null;
                }
            }
        }

        private void _DestroyAccumulator()
        {
            if ( _accumulator != null )
            {
                _accumulator.Dispose();

                // Clearing the field makes a second call do nothing.
                _accumulator                = null;
                _accumulatorAttList         = null;

                if ( !string.IsNullOrEmpty(_accumulatorTmpDir) && Directory.Exists(_accumulatorTmpDir) )
                {
                    try
                    {
                        // Errors while deleting are ignored, so teardown never throws from here.
                        Directory.Delete(_accumulatorTmpDir, true);
                    }
                    catch { }
                }
            }
        }

        #endregion
        
    }
}
