/*
 * Saves one exported item and its attachments as XML in three steps that share state through
 * fields. Commit only records its arguments. ProcessAtts then writes a marker file, saves the
 * item, stores the attachments and works out the base folder. ZipFiles finally makes the collected
 * paths relative to that folder, zips them and optionally cleans up. The calls must come in the
 * order Commit, ProcessAtts, ZipFiles, because each step reads fields set by the one before.
 */
using System;
using Zaltenor.Export.Exporters;
using Zaltenor.Mail;
using Zaltenor.Toys;
using Zaltenor.SmartFormats;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace Zaltenor.Export.Repositories
{
    public class XmlRepository : FolderRepository
    {
        private XMLExporter _xmlExporter;
        private ExportProfile _profile;

        private bool _processAttachment;
        private List<FileData> _attachmentFiles;
        private DateTime _maxExportTime;
        private int _exportTimeout;
        private bool _cleanUp;
        private string _basePath;
        private List<string> _filesToZip;

        public XmlRepository(ExportProfile profile, ExportManager exportManager) : base(profile, exportManager)
        {
            _profile = exportManager.profile;
            // The as cast leaves this field null when the manager's exporter is not a
            // SingleXMLExporter.
            _xmlExporter = exportManager.iexp as SingleXMLExporter;
        }


        /// <summary>
        /// Does no saving itself; it only captures the arguments for ProcessAtts and ZipFiles, so
        /// those must run afterwards. maxExportTime is copied into a field, so later updates to
        /// _maxExportTime are not passed back to the caller's variable.
        /// </summary>
        public override void Commit(bool processAttachment, List<FileData> attachmentFiles, ref DateTime maxExportTime, bool cleanUp, int exportTimeout = 0)
        {
            _processAttachment = processAttachment;
            _attachmentFiles = attachmentFiles;
            _maxExportTime = maxExportTime;
            _exportTimeout = exportTimeout;
            _cleanUp = cleanUp;
        }

        /// <summary>
        /// Static, so marker creation and deletion are serialized across every XmlRepository
        /// instance.
        /// </summary>
        private static readonly object fileMarkerLocker = new object();

        public void ProcessAtts()
        {
            string lastMessage = "Begin commit";
            // The marker is the item's file name with ".mrk" appended, shortened by
            // TruncateFileName so the longer name still fits.
            string ProcessAttsName = new Zaltenor.Toys.Folders().TruncateFileName(currentFileName + ".mrk", 0, 242);
            bool zipTarget;


            try
            {
                // Reset on every call so the zip list and base folder from a previous item never
                // carry over.
                _basePath = string.Empty;
                _filesToZip = null;

                zipTarget = _profile.ZipTarget;

                // The marker and the item file are handled only on the item pass; an
                // attachment-only pass skips straight to the attachments.
                if (!_processAttachment)
                {
                    
                    lock (fileMarkerLocker)
                    {
                        // No marker is written when the target directory does not exist yet.
                        if (Directory.Exists(Path.GetDirectoryName(ProcessAttsName)))
                        {
                            File.WriteAllText(ProcessAttsName, "");
                        }
                    }
                    
                    if (zipTarget)
                    {
                        // Left null when zipping is off, so Save and StoreAttachmentsImpl receive
                        // null and collect nothing.
                        _filesToZip = new List<string>();
                    }

                    // Items flagged SaveFileManually, or with no file name, are not saved here.
                    if (currentData != null && currentData.SaveFileManually == false &&
                        !string.IsNullOrEmpty(currentFileName))
                    {
                        lastMessage = "Begin saving item";

                        currentData.Save(currentFileName, _filesToZip);
                        _basePath = Path.GetDirectoryName(currentFileName);
                    }
                }

                if (CurrentItem != null && CurrentAttachmentPlace != null)
                {
                    lastMessage = "Begin saving attachments";

                    StoreAttachmentsImpl(CurrentAttachmentPlace, CurrentItem, _filesToZip, _processAttachment, _attachmentFiles, ref _maxExportTime, _exportTimeout);

                    // The attachment location becomes the base folder only when no item file set
                    // it in this call.
                    if (string.IsNullOrEmpty(_basePath))
                    {
                        // With InSubFolder the attachment place is a subfolder, so its parent is
                        // the base; for example, "C:\out\mail_files" gives "C:\out".
                        if (_profile.AttachmentPolicy == ExportAttachmentAction.InSubFolder)
                        {
                            _basePath = Path.GetDirectoryName(CurrentAttachmentPlace);
                        }
                        else
                        {
                            _basePath = CurrentAttachmentPlace;
                        }
                    }
                }
            }
            catch (ExportItemException ex)
            {
                // Already-wrapped export errors are passed on, so they are not nested a second
                // time.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped with the file name and the last stage reached, such
                // as "Begin saving attachments".
                StringBuilder sb = new StringBuilder(Localizer.Folder_ErrorCantCommitFile + currentFileName);
                sb.AppendLine();
                sb.AppendFormat("Last message: {0}", lastMessage);
                sb.AppendLine();
                throw new ExportItemException(sb.ToString(), ex);
            }
            finally
            {

                // Runs even after a failure, so the marker is never left behind on the item pass.
                if (File.Exists(ProcessAttsName) && !_processAttachment)
                {
                    lock (fileMarkerLocker)
                    {
                        File.Delete(ProcessAttsName);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the list in place, turning paths under basePath into relative ones; with
        /// basePath "C:\out", "C:\out\a\b.xml" becomes "a\b.xml". Entries outside basePath stay
        /// unchanged.
        /// </summary>
        protected override void PrepareZipFiles(List<string> filesToZip, string basePath)
        {
            if (filesToZip != null)
            {
                for (int i = 0; i < filesToZip.Count; i++)
                {
                    string path = string.Empty;

                    if (filesToZip[i].StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.InvariantCultureIgnoreCase))
                    {
                        path = filesToZip[i].Substring(basePath.Length + 1, filesToZip[i].Length - basePath.Length - 1);
                        if (!string.IsNullOrEmpty(path))
                        {
                            filesToZip[i] = path;
                        }
                        else
                        {
                            // Falls back to the bare file name when nothing remains after the
                            // prefix.
                            filesToZip[i] = Path.GetFileName(filesToZip[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Relies on the _filesToZip and _basePath values left by ProcessAtts.
        /// </summary>
        public void ZipFiles()
        {
            if (_profile.ZipTarget)
            {
                PrepareZipFiles(_filesToZip, _basePath);
                if (_filesToZip != null && _filesToZip.Count > 0)
                {
                    ZipFiles(_filesToZip, _basePath);
                }
            }

            // The cleanUp flag comes from Commit.
            if (_cleanUp)
            {
                CleanUp();
            }
        }
        
        

    }
}
