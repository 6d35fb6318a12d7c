/*
 * Writes every exported message as one line of a single CSV file that stays open for the whole
 * export. Init gets the target path from the repository, reads the profile settings, opens the
 * file and writes the header line. Each message then goes through ProcessItem, SaveAttachmentsInfo
 * and Commit, and Commit appends that message's line. FinishDocument flushes and closes the file.
 * The attachment text is kept in a field between calls, so for one message SaveAttachmentsInfo
 * must come after ProcessItem and before Commit.
 */
using Zaltenor.Mail;
using Zaltenor.Toys;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Zaltenor.Export.Exporters
{
	/// <summary>
	/// Export to single CSV file.
	/// </summary>
	internal class SingleCSVExporter : CsvExporter, IFinishableDocumentExporter
	{
		/// <summary>
		/// The lock is static, so every instance and every clone shares it around writes to the
		/// file.
		/// </summary>
		private static object processItemLocker = new object();
		private FileStream fstream_to = null;
		private StreamWriter stream_writer = null;
		private CSVExportData _exportData;
		/// <summary>
		/// Keep full path to file being written
		/// </summary>
		private string file_name = string.Empty;

		/// <summary>
		/// Holds the attachment text for the current message. ProcessItem clears it, so a message
		/// for which SaveAttachmentsInfo is never called gets no text carried over from the
		/// previous message.
		/// </summary>
		private string storedFilesText = string.Empty;

		public SingleCSVExporter(ExportProfile profile, string dateFormat) : base(profile, dateFormat)
		{
		}

		public override object Clone()
		{
			return this.MemberwiseClone() as SingleCSVExporter;
		}
		public override bool Init(IRepository irep)
		{
			bool result = true;

			// Store is called with all-null arguments to get the path of the single output file. A
			// null path means there is no target, and Init returns false without opening anything.
			string targetPath = irep.Store(null, null, false, null);
			if (targetPath == null)
				result = false;
			else
			{
				//Create the directory if it does not exist
				result = BaseExportData.EnsureDestinationDirectory(targetPath);
				if(result)
				{
					//Must be done BEFORE CreateStream
					GetProfileSettings();

					_CreateWriter(targetPath);
					_CreateStream(encoding);

					//Keep track of file being written
					file_name  = targetPath;

					string headerText = CreateHeaderLine();
					// The header is written once, before any Commit line, so it is always the
					// first line of the file.
					stream_writer.Write(headerText);
				}
			}

			return result;
		}

		public override IExportData ProcessItem(IMailItem item, DateTime maxExportTime)
		{
			storedFilesText = string.Empty;
            this._exportData = new CSVExportData(".csv");
            return this._exportData;
		}

		public override void SaveAttachmentsInfo(List<FileData> storedFiles, IMailItem item)
		{
			storedFilesText = CreateStoredFilesInfo(item, encoding, storedFiles);
		}

		public override void Commit(string path, IMailItem item, List<FileData> storedFiles)
		{
			try
			{
				//We cannot just write the line!
				//lit triggers IMailItem.ToString() - and this might have been already disposed
				//due to lazy loading settings

				string line = CreateCsvLine(item) + this.storedFilesText + Environment.NewLine;

				// The whole line, including its newline, is written inside the lock, so lines from
				// writers sharing the lock cannot mix within a line.
				lock (processItemLocker)
				{
					stream_writer.Write(line);
				}
			}
			catch (Exception e)
			{
				// A failure is written to the console and passed on to the caller, since that
				// message's line is missing from the file.
				Console.WriteLine(e.Message);
				throw new ExportItemException(Localizer.Folder_ErrorCantCommitFile + file_name, e);
			}
		}

		#region IFinishableDocumentExporter implementation
		public void FinishDocument()
		{
			_DestroyOutput();
		}
		#endregion

		private void _CreateWriter(string path)
		{
			fstream_to = File.Create(path);
		}

		/// <summary>
		/// Create stream
		/// </summary>
		private void _CreateStream(Encoding encoding)
		{
			if (null != fstream_to)
				stream_writer = new StreamWriter(fstream_to, encoding);
		}

		/// <summary>
		/// Destroy output objects (flush and close the stream)
		/// </summary>
		private void _DestroyOutput()
		{
			// The writer is closed before the file stream so that buffered text reaches the file
			// first. Both fields are set to null, so a second call does nothing.
			if (null != stream_writer)
			{
				stream_writer.Flush();
				stream_writer.Close();
				stream_writer.Dispose();
				stream_writer = null;
			}

			if (null != fstream_to)
			{
				fstream_to.Dispose();
				fstream_to = null;
			}
		}
	}
}
