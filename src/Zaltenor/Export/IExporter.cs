/*
 * The three parts an export run is made of: the exporter renders one item, the grouping manager
 * names it and the repository writes it. ExportManager drives them in this order per item:
 * GetPlaceForItem, PreStore, ProcessItem, Store, GetPlaceForAttachments, StoreAttachments, Commit
 * (repository, then exporter).
 */
using System;
using System.Collections.Generic;
using Zaltenor.Mail;

namespace Zaltenor.Export
{
    public interface IExporter : ICloneable
    {
        IExportData ProcessItem(IMailItem item, DateTime maxExportTime, bool processAttachment, ref List<FileData> attachmentFiles);
        bool SaveAttachments { get; }
        void SaveAttachmentsInfo(List<FileData> storedFiles, IMailItem item);
        bool Init(IRepository irep);
        void Finish(IRepository irep);
        void Commit(string path, IMailItem item, List<FileData> storedFiles);
    }

    /// <summary>An exporter that writes one document for the whole run and closes it at the end.</summary>
    public interface IFinishableDocumentExporter
    {
        void FinishDocument();
    }

    public interface IRepository : ICloneable
    {
        string OutputDir { get; set; }
        string RootFolder { get; }
        bool ExportStopped { get; set; }
        bool Init();
        string PreStore(string place);
        string Store(string place, IExportData data, bool processAttachment = false, IExporter exporter = null);
        void StoreAttachments(string place, IExportData data, bool processAttachment, List<FileData> attachmentFiles, ref DateTime maxExportTime);
        void Commit(bool processAttachment, List<FileData> attachmentFiles, ref DateTime maxExportTime, bool allowZip, int zipTimeout = 0);
        List<FileData> GetStoredFilesList();
        void Revert();
        void Finish();
    }

    public interface IGroupingManager
    {
        /// <summary>The item's path relative to the root folder, without extension; ends with a separator when the name is empty.</summary>
        string GetPlaceForItem(IMailItem item);
        /// <summary>Advances the increment counter to the next item.</summary>
        void Next();
        /// <summary>The folder for the attachments of the item stored at targetPath.</summary>
        string GetPlaceForAttachments(string targetPath);
    }

    /// <summary>The rendered form of one item, written by the repository.</summary>
    public interface IExportData : IDisposable
    {
        IMailItem Item { get; set; }
        string FileExtension { get; }
        /// <summary>True when the exporter writes the file itself, so the repository must not.</summary>
        bool SaveFileManually { get; }
        void Save(string path);
        void Save(string path, List<string> outSavedFiles);
    }
}
