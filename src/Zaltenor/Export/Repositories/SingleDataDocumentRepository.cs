/*
 * Stores every exported message into one document instead of one file per message. Store and
 * PreStore always point callers at the single file and only remember the current data. Commit
 * stores the current item's attachments, collects their paths for zipping and fixes a base path
 * once. Finish runs after all items: it closes the document through the exporter and saves it when
 * attachments were not processed. If the profile asks for zipping, it then turns the zip list into
 * paths relative to the file's folder (or to Commit's base path) and zips them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaltenor.Export.Exporters;
using Zaltenor.Toys;

namespace Zaltenor.Export.Repositories
{
    public class SingleDataDocumentRepository : FolderRepository
    {
        /// <summary>
        /// Obtained from the export manager's exporter by an as-cast; Finish calls it
        /// unconditionally, so that exporter is expected to implement IFinishableDocumentExporter.
        /// </summary>
        private IFinishableDocumentExporter _finishableDocumentExporter;
        private ExportProfile _profile;
        private bool _processAttachment;
        private List<FileData> _attachmentFiles;
        private DateTime _maxExportTime;
        private int _exportTimeout;

        /// <summary>
        /// Paths gathered across all items for the final zip; PrepareZipFiles rewrites its entries
        /// in place.
        /// </summary>
        private List<string> _filesToZip;

        /// <summary>
        /// Set by the first Commit that has an attachment place and kept for the rest of the
        /// export.
        /// </summary>
        private string _basePath; 

        protected bool ProcessAttachment { get { return _processAttachment; } }
        protected List<string> FilesToZip { get { return _filesToZip; }}

        public SingleDataDocumentRepository(ExportProfile profile, ExportManager exportManager)
            : base(profile, exportManager)
        {
            _profile = exportManager.profile;
            _finishableDocumentExporter = exportManager.iexp as IFinishableDocumentExporter;

            _filesToZip = new List<string>();
        }

        #region BaseRepository Members
        //Get whole path: directory\singleFile
        public override string PreStore(string place)
        {
            // The place is ignored, so every item resolves to the same file.
            return singleFile;
        }

        public override void Commit(bool processAttachment, List<FileData> attachmentFiles, ref DateTime maxExportTime, bool cleanUp, int exportTimeout = 0)
        {
            // The arguments are kept in fields because Finish takes no parameters but needs the
            // attachment flag.
            _processAttachment = processAttachment;
            _attachmentFiles = attachmentFiles;
            _maxExportTime = maxExportTime;
            _exportTimeout = exportTimeout;

            if ((CurrentItem != null) && (CurrentAttachmentPlace != null))
            {
                // store attachments and get main place to store something in
                StoreAttachmentsImpl(CurrentAttachmentPlace, 
                                     CurrentItem, 
                                     _filesToZip,
                                     _processAttachment,
                                     _attachmentFiles,
                                    ref _maxExportTime,
                                     _exportTimeout);

                if (string.IsNullOrEmpty(_basePath))
                {
                    // When attachments go into a subfolder, the base is the folder above it, so
                    // "C:\out\msg1" gives "C:\out"; otherwise the base is the attachment place
                    // itself.
                    if(_profile. AttachmentPolicy == ExportAttachmentAction.InSubFolder)
                        _basePath = Path.GetDirectoryName(CurrentAttachmentPlace);
                    else _basePath = CurrentAttachmentPlace;
                }
            }
        }

        public override void Finish()
        {
            string baseDirectory = _basePath;
            _finishableDocumentExporter.FinishDocument();
            if (!_processAttachment && currentData != null //<---- In case there isn't attachments
                && !currentData.SaveFileManually && !string.IsNullOrEmpty(currentFileName))
            {
                // The document is written only here. Saving needs three things: no attachment
                // processing took place, the data does not save itself, and Store recorded a file
                // name.
                currentData.Save(currentFileName, _filesToZip);
                baseDirectory = Path.GetDirectoryName(currentFileName);
            }
            
            // zip target if needed
            if (_profile.ZipTarget && _filesToZip != null)
            {
                // The base is the saved file's folder, or else the base path that Commit fixed
                // from the attachment place. Every item's Commit adds its attachment folder, which
                // the items share, so each entry is zipped once.
                _filesToZip = _filesToZip.Distinct().ToList();
                PrepareZipFiles(_filesToZip, baseDirectory); 
                ZipFiles(_filesToZip, baseDirectory);                   
            }
        }

        protected override void PrepareZipFiles(List<string> filesToZip, string basePath)
        {
            if (filesToZip != null)
            {
                for (int i = 0; i < filesToZip.Count; i++)
                {
                    string attFileName = string.Empty;

                    // Entries under basePath become relative, so with basePath "C:\out" the path
                    // "C:\out\att\a.txt" becomes "att\a.txt". The added separator keeps
                    // "C:\output\x" from matching, and entries elsewhere keep their full paths;
                    // the comparison ignores case.
                    if (filesToZip[i].StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.InvariantCultureIgnoreCase))
                    {
                        attFileName = filesToZip[i].Substring(basePath.Length + 1,
                                                              filesToZip[i].Length - basePath.Length - 1);

                        if (!string.IsNullOrEmpty(attFileName))
                            filesToZip[i] = attFileName;
                        else
                            filesToZip[i] = Path.GetFileName(filesToZip[i]);
                    }
                }
            }
        }

        //Store item...
        //Here we set current item, 
        //and current storage type.
        //We don't actually store anything here.
        public override string Store(string place, IExportData data, 
                                     bool processAttachment = false,
                                     IExporter exporter = null)
        {
            // Each call overwrites the previous data, so Finish saves only the data from the last
            // stored item.
            currentData = data;
            currentFileName = singleFile;

            // Callers that pass neither place nor data get the single file's path back; otherwise
            // the place is returned unchanged.
            if (place == null && data == null)
                return singleFile;

            return place;
        }
        #endregion
    }
    
}
