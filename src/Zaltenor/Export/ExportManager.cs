/*
 * Exports a collection of mail items using a named export profile, which selects an exporter (how
 * one item is rendered), a grouping manager (where each item goes and what it is called) and a
 * repository (how results are written to a folder, zip or combined file). DoExport builds these
 * three objects, queues every item, and runs ExportParallel per item, either on the calling thread
 * for XML and CSV or on STA tasks that each get cloned exporter and repository objects.
 * ExportRecursive takes one item through naming, pre-store, processing, store, attachment storage
 * and commit, checking a per-item deadline and the stop flag after each stage. On an item error it
 * copies the failed message aside, appends a log line, records the error in ExportReport and may
 * ask the user to abort, retry or ignore. Static members cache the profiles and attachment file
 * types loaded from XML files or embedded resources and write changes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaltenor.Export.Exporters;
using Zaltenor.Export.Repositories;
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Mergers;
using Zaltenor.Toys;
using Log = Zaltenor.Toys.Log;
using System.Drawing.Imaging;
using System.Threading;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;
using System.Threading.Tasks;
using Zaltenor.Export.Properties;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

namespace Zaltenor.Export
{

	/// <summary>
	/// Holds one export run. The grouping manager, progress counter, stop flag and report are
	/// shared by all tasks of that run, while each parallel task works on its own clones of the
	/// exporter, repository and mail item.
	/// </summary>
	public class ExportManager
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(ExportManager));

		/// <summary>
		/// Guards ExportReport, which AddError updates from several worker threads.
		/// </summary>
		private object exportReportLock = new object();

		/// <summary>
		/// Set by StopExport, by the user choosing Abort, or when a progress handler cancels. Every
		/// stage of ExportRecursive and every scheduling pass checks it, so work stops at the next
		/// check instead of immediately.
		/// </summary>
		private bool _stopped = false;
		/// <summary>
		/// The first error other than the user's abort that got past ExportRecursive. It ends the
		/// scheduling like a stop, and DoExport shows it once the output is finished.
		/// </summary>
		private Exception exportError;
		/// <summary>
		/// These three locks are static, so they serialize error handling, progress reporting and
		/// naming across all ExportManager instances, not only within one run.
		/// </summary>
		private static object lockerCatch = new object();
		private static object lockerProgress = new object();
		private static object lockerNaming = new object();

		/// <summary>
		/// Collects totals, failed items, the output folder, the failed-items log location and the
		/// elapsed time. It is created once in the constructor and filled during DoExport.
		/// </summary>
		public ExportReport ExportReport { get; private set; }

		// Transaction Frame methods
		public bool ExportRecursive(IRepository irep, IExporter iexp, Mail.IMailItem item, DateTime startTime, bool processAttachment, ref List<FileData> attachmentFiles, ref DateTime maxExportTime, Action<ItemExportError, string> addErrorAction)
		{
			// Returns false as soon as the stop flag is seen after any stage. Otherwise it returns
			// true, and it repeats the whole item only when the user chooses Retry in the error
			// dialog. Only ExportItemException is handled here; any other exception passes to the
			// caller.
			using (Log log = new Log("ExportRecursive"))
			{
				bool skipItem = false;
				bool tryagain = true;
				do
				{
					log.Info("Exporting item: " + item.Header.Subject);
					// Cleared on each pass so that only a new Retry choice repeats the item again.
					skipItem = false;
					// The deadline is reset on each pass, a Retry included, and overwrites the value
					// the caller passed in. Every timeout check below compares the current time
					// against this value.
					maxExportTime = DateTime.Now + new TimeSpan(0, 0, exportTimeout);
					string targetPath = string.Empty;
					IExportData idata = null;
                    try
                    {
                        // Attachments are processed with processAttachment true and get no name
                        // from the grouping manager of their own. In that case targetPath stays
                        // empty, and Store and the exporter commit are skipped as well.
                        if (!processAttachment)
                        {
                            // igrp is one object shared by every task, not a clone. Getting the
                            // place and advancing with Next under one lock stops two threads from
                            // taking the same name or number in the sequence.
                            lock (lockerNaming)
                            {
                                targetPath = igrp.GetPlaceForItem(item);

                                igrp.Next();
                            }
                        }
                        // Find out export timeout, fix FB1136
                        if (DateTime.Now > maxExportTime)
                            throw new ExportItemException("Export message timout");

                        if (_stopped) return false;

                        // Lets the repository adjust the grouping manager's path before anything
                        // is written. The adjusted value is what Store and the error handler later
                        // see.
                        targetPath = irep.PreStore(targetPath);

                        // Find out export timeout, fix FB1136
                        if (DateTime.Now > maxExportTime)
                            throw new ExportItemException("Export message timout");

                        if (_stopped) return false;

                        log.Info("Before iexp.ProcessItem");
                        // attachmentFiles is passed by ref so that the exporter can fill the list
                        // of attachment files that StoreAttachments and Commit use later.
                        idata = iexp.ProcessItem(item, maxExportTime, processAttachment, ref attachmentFiles);
                        log.Info("After iexp.ProcessItem");

                        // Find out export timeout, fix FB1136
                        if (DateTime.Now > maxExportTime)
                            throw new ExportItemException("Export message timout");

                        if (_stopped) return false;

                        // Some exporters return data without an item reference; the repository's
                        // Store and commit steps then get it filled in from the current item.
                        if (idata != null && idata.Item == null)
                            idata.Item = item;

                        // Store returns the final path. That path feeds GetPlaceForAttachments,
                        // the exporter's Commit and, on failure, the choice of folder for the
                        // failed copy.
                        if (!processAttachment)
                        {
                            log.Info("Before irep.Store");
                            targetPath = irep.Store(targetPath, idata, processAttachment, iexp);
                            log.Info("After irep.Store");
                        }

                        // Find out export timeout, fix FB1136
                        if (DateTime.Now > maxExportTime)
                            throw new ExportItemException("Export message timout");

                        if (_stopped) return false;

                        // Attachment storage depends on the exporter's setting, not on the profile
                        // directly.
                        if (iexp.SaveAttachments)
                        {
                            log.Info("Before igrp.GetPlaceForAttachments");
                            // Derives the attachments folder from the path Store returned, so
                            // attachments land next to the stored item.
                            string targetPathForAttachments = igrp.GetPlaceForAttachments(targetPath);
                            log.Info("After igrp.GetPlaceForAttachments");

                            // Find out export timeout, fix FB1136
                            if (DateTime.Now > maxExportTime)
                                throw new ExportItemException("Export message timout");

                            if (_stopped) return false;

                            log.Info("Before irep.StoreAttachments");
                            // maxExportTime is passed by ref, so the repository can move the
                            // deadline. The checks that follow then use the updated value.
                            irep.StoreAttachments(targetPathForAttachments, idata, processAttachment, attachmentFiles, ref maxExportTime);
                            log.Info("After irep.StoreAttachments");

                            // Find out export timeout, fix FB1136
                            if (DateTime.Now > maxExportTime)
                                throw new ExportItemException("Export message timout");

                            if (_stopped) return false;
                        }

                        log.Info("Before irep.Commit");
                        // The timeout for the repository's zip step is the same number of seconds
                        // as the whole per-item timeout.
                        irep.Commit(processAttachment, attachmentFiles, ref maxExportTime, allowZip: true, zipTimeout: exportTimeout);
                        log.Info("After irep.Commit");

                        // Find out export timeout, fix FB1136
                        if (DateTime.Now > maxExportTime)
                            throw new ExportItemException("Export message timout");

                        if (_stopped) return false;

                        // Only the top-level item records its attachment list and commits through
                        // the exporter; attachment passes stop after the repository commit.
                        if (!processAttachment)
                        {
                            List<FileData> attachments = null;

                            if (iexp.SaveAttachments)
                            {
                                // Reads back the files the repository actually stored, so the
                                // exporter records their real names. A null list skips
                                // SaveAttachmentsInfo, and null is then passed to Commit.
                                attachments = irep.GetStoredFilesList();

                                if (attachments != null)
                                    iexp.SaveAttachmentsInfo(attachments, item);
                            }

                            // Find out export timeout, fix FB1136
                            if (DateTime.Now > maxExportTime)
                                throw new ExportItemException("Export message timout");

                            if (_stopped) return false;

                            log.Info("Before iexp.Commit");
                            // Runs after the repository commit so that the exporter sees the final
                            // target path and the stored attachment list.
                            iexp.Commit(targetPath, item, attachments);
                            log.Info("After iexp.Commit");

                            // Find out export timeout, fix FB1136
                            if (DateTime.Now > maxExportTime)
                                throw new ExportItemException("Export message timout");

                            if (_stopped) return false;

                        }
                    }
                    catch (ExportItemException exc)
                    {
                        // The whole handler runs under one static lock, including the file copy,
                        // the log append and the modal dialog. Failing items from parallel tasks
                        // therefore queue up here, and only one error prompt is shown at a time.
                        lock (lockerCatch)
                        {
                            // The inner exception text is appended with a null-conditional, so an
                            // exception without an inner one gives a message ending in an empty
                            // "Inner exception: " part.
                            ItemExportError iee = new ItemExportError
                            {
                                ErrorMessage = exc.Message + ", Inner exception: " + exc.InnerException?.Message,
                                SourceFile = item.Header.SourcePath,
                                InternalPath = item.Header.InternalPath,
                                From = item.Header.From?.ToString(),
                                To = item.Header.To?.ToString(),
                                Subject = item.Header.Subject,
                                SubmitTime = item.Header.SubmitTime,
                                ReceivedTime = item.Header.DeliveryTime,
                                Size = item.Header.Size
                            };

                            // copy failed email if copy failed path set
                            string sCopyFailedPath = string.Empty;
                            // targetPath is empty when the failure came before naming, or during
                            // an attachment pass. Then no export folder is available as a
                            // fallback.
                            string exportPath = string.Empty;
                            if (!string.IsNullOrEmpty(targetPath))
                                exportPath = Path.GetDirectoryName(targetPath);

                            // The folder for failed copies is chosen in this order: the profile's
                            // CopyFailedTo, then the application's last used folder, then the
                            // folder of the item's target path. If all three are empty, nothing is
                            // copied or logged.
                            if (!string.IsNullOrEmpty(profile.MiscProperties["CopyFailedTo"].Value))
                                sCopyFailedPath = profile.MiscProperties["CopyFailedTo"].Value;
                            else if (!string.IsNullOrEmpty(Settings.Default.LastUsedFolder))
                                sCopyFailedPath = Settings.Default.LastUsedFolder;
                            else if (!string.IsNullOrEmpty(exportPath))
                                sCopyFailedPath = exportPath;

                            string path = sCopyFailedPath;
                            string copiedPath = "";

                            // Any exception while copying is rethrown as ExportException. That
                            // leaves this handler and ExportRecursive, and ExportParallel catches
                            // it and cancels the whole run.
                            if (!string.IsNullOrEmpty(path))
                            {
                                try
                                {
                                    // The copy keeps the source file name, but MSG and EML items
                                    // get the extension of the format they are re-saved in. For
                                    // example, a source of "a.pst" with an MSG item gives "a.msg".
                                    copiedPath = Path.GetFileName(item.Header.SourcePath);
                                    if (item.Header.SourceFormat == MailFileFormat.MSG_1995
                                        || item.Header.SourceFormat == MailFileFormat.MSG_2005
                                        || item.Header.SourceFormat == MailFileFormat.MSG_2010)
                                        copiedPath = Path.ChangeExtension(copiedPath, "msg");
                                    else if (item.Header.SourceFormat == MailFileFormat.EML)
                                        copiedPath = Path.ChangeExtension(copiedPath, "eml");
                                    // 10.3.2017, FB1103
                                    var ext1 = Path.GetExtension(targetPath).ToLower().Trim();
                                    var ext2 = Path.GetExtension(copiedPath).ToLower().Trim();

                                    // The copy is made only when the export target's extension
                                    // differs from the copy's extension. For example, exporting an
                                    // EML item to ".pdf" copies it, while exporting it to ".eml"
                                    // does not.
                                    if (ext1 != ext2)
                                    {
                                        // 16.2.2017, FB1072
                                        bool doCopy = true;

                                        // 6.12.2017: FB1228: Start
                                        // Check if directory exists, if not then create it, if it can't created or copied file was an alias then add suffix
                                        if (File.Exists(Path.Combine(path, copiedPath)) && !string.Equals(Path.GetFullPath(Path.Combine(path, copiedPath)), Path.GetFullPath(item.Header.SourcePath), StringComparison.OrdinalIgnoreCase))
                                        {
                                            try
                                            {
                                                // The existence check looks in the failed-items
                                                // folder; the item's own source there is never
                                                // deleted, the copy then gets a suffix. If deleting
                                                // fails, the copy is skipped, but the log entry is
                                                // still written.
                                                File.Delete(Path.Combine(path, copiedPath));
                                            }
                                            catch
                                            {
                                                doCopy = false;
                                            }
                                        }
                                        // 6.12.2017: FB1228: End

                                        // 16.2.2017, FB1072: add suffix as file exists
                                        if (!Directory.Exists(path))
                                        {
                                            // Creates the failed-items folder on first use, so a
                                            // configured but missing folder does not stop the
                                            // copy.
                                            Directory.CreateDirectory(path);
                                        }

                                        ExportHelper helper = new ExportHelper();
                                        // Gets a file name inside the target folder from
                                        // ExportHelper, passing "_0000" as the suffix pattern. The
                                        // result is then joined with the folder to form the full
                                        // path.
                                        copiedPath = helper.AddSuffixToFilename(path, copiedPath, "_0000", null, false, ExportHelper.TargetType.File);

                                        copiedPath = Path.Combine(path, copiedPath);
                                        // 9.3.2017, FB1104
                                        // 16.2.2017, FB1072 else part for other items than msg and eml
                                        if (doCopy)
                                        {
                                            // Items that are not MSG or EML are copied byte for
                                            // byte from their source file. MSG and EML items are
                                            // written through the item's own Save, so items taken
                                            // from inside a container can still be saved.
                                            if (item.Header.SourceFormat != MailFileFormat.MSG_1995
                                                && item.Header.SourceFormat != MailFileFormat.MSG_2005
                                                && item.Header.SourceFormat != MailFileFormat.EML
                                                && item.Header.SourceFormat != MailFileFormat.MSG_2010)
                                            {
                                                File.Copy(item.Header.SourcePath, copiedPath);
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // A failing Save is ignored, so the log line below
                                                    // may name a file that was never written.
                                                    item.Save(copiedPath);
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                                catch (Exception cError)
                                {
                                    // Wraps the failure so DoExport can show the localized
                                    // copy-failed message with the underlying reason.
                                    throw new ExportException(Localizer.Exception_CopyFailedTo, cError);
                                }
                            }

                            string sLogFileName = null;

                            if (!string.IsNullOrEmpty(sCopyFailedPath))
                            {
                                // 8.3.2017: FB1100 store error message
                                string sLog = string.Empty;

                                // Nested messages are written innermost first, up to three levels.
                                // For example, an IOException inside an ExportItemException logs
                                // as "Error message: \"disk full: Export failed\", ".
                                if (exc.InnerException == null)
                                    sLog += string.Format("Error message: \"{0}\", ", exc.Message);
                                else if (exc.InnerException.InnerException == null)
                                    sLog += string.Format("Error message: \"{0}: {1}\", ", exc.InnerException.Message, exc.Message);
                                else
                                    sLog += string.Format("Error message: \"{0}: {1}: {2}\", ", exc.InnerException.InnerException.Message, exc.InnerException.Message, exc.Message);


                                sLog += string.Format("Source file: \"{0}\", ", item.Header.SourcePath);

                                // The failed file is recorded only when the copy has a different
                                // file name from the source. So a copy under the same name, or no
                                // copy at all when copiedPath is empty, leaves FailedMailItemFile
                                // unset.
                                if (Path.GetFileName(copiedPath) != Path.GetFileName(item.Header.SourcePath))
                                {
                                    sLog += string.Format("Failed mail item file: \"{0}\", ", copiedPath);
                                    iee.FailedMailItemFile = copiedPath;
                                }

                                // The internal path is logged only for the MSG format values,
                                // even though the error record above always stores it.
                                if (item.Header.SourceFormat == MailFileFormat.MSG_1995
                                    || item.Header.SourceFormat == MailFileFormat.MSG_2005
                                    || item.Header.SourceFormat == MailFileFormat.MSG_2010
                                    ) sLog += string.Format("Internal path: \"{0}\", ", item.Header.InternalPath);
                                sLog += string.Format("From: \"{0}\", ", item.Header.From);
                                sLog += string.Format("To: \"{0}\", ", item.Header.To);
                                sLog += string.Format("Subject: \"{0}\", ", item.Header.Subject);
                                if (item.Header.HasSubmitTime)
                                    sLog += string.Format("Submit time: \"{0}\", ", item.Header.SubmitTime.ToString(dateFormat));
                                if (item.Header.HasDeliveryTime)
                                    sLog += string.Format("Received time: \"{0}\", ", item.Header.DeliveryTime.ToString(dateFormat));
                                sLog += string.Format("Size: \"{0}\"" + Environment.NewLine, item.Header.Size);

                                // Every failure in one run appends to the same log file, because
                                // the name comes from the time DoExport started. For example, a
                                // run started at 14:05:09 on a given day writes
                                // failed_Items_yyyyMMdd_140509.log, with that day's date.
                                sLogFileName = Path.Combine(sCopyFailedPath, $"failed_Items_{exportStartTime:yyyyMMdd_HHmmss}.log");

                                // Written as UTF-16, with one line per failed item.
                                File.AppendAllText(sLogFileName, sLog, Encoding.Unicode);

                            }

                            // Adds the error to the report and points the report at this run's log
                            // file. The log location is null when no failed-items folder was
                            // found.
                            addErrorAction.Invoke(iee, sLogFileName);

                            bool stop;
                            try
                            {
                                // A missing or unparsable StopOnError value counts as true, so the
                                // user is asked.
                                stop = bool.Parse(profile.MiscProperties["StopOnError"].Value);
                            }
                            catch
                            {
                                stop = true;
                            }

                            // 12.6.2017: FB1231
                            if (_stopped) return false;

                            // The dialog appears only when both the profile asks to stop on errors
                            // and the exception allows a prompt; otherwise the item is silently
                            // counted as failed.
                            if (stop && exc.Prompt)
                            {
                                string mes = $"{Localizer.EM_ErrorDuringExport}: {item.Header.Subject}\n{exc.Message}";
                                if (exc.InnerException != null)
                                    mes += Environment.NewLine + exc.InnerException.Message;

                                // This is a modal dialog shown from whichever thread hit the
                                // error, while the static lock is held.
                                DialogResult dr = NotifyBox.ShowQuestion(mes, MessageBoxButtons.AbortRetryIgnore);

                                // Abort sets the shared stop flag, so other tasks return at their
                                // next check. The CancelException passes up to ExportParallel,
                                // which cancels the token source.
                                if (dr == DialogResult.Abort)
                                {
                                    _stopped = true;
                                    throw new CancelException(Localizer.EM_AbortedByUser);
                                }

                                // Retry undoes the repository's partial work for this item and
                                // loops to export it again, with a fresh deadline. Ignore falls
                                // through and leaves the item failed.
                                if (dr == DialogResult.Retry)
                                {
                                    // 28.4.2017: FB1136
                                    irep.Revert();
                                    skipItem = true;
                                }
                            }
                        }
                    }
                    finally
					{
						// The export data is released on every path, including the early returns
						// and the Retry loop, before the next attempt creates new data.
						if (idata != null)
						{
							idata.Dispose();
							idata = null;
						}
					}

					Zaltenor.Toys.Context.Yield();
				} while (skipItem);

				return tryagain;
			}
		}

		// 14.5.2017: FB1158
		private void SaveFailedItem()
		{
		}

		/// <summary>
		/// Wraps ExportRecursive for one item, then updates the shared progress counter and reports
		/// progress. It always disposes the item it was given, which in parallel mode is the task's
		/// own clone.
		/// </summary>
		public bool ExportParallel(int index, CancellationToken ct, IRepository irep, IExporter iexp, IMailItem item, int totalEmailsCount, DateTime startTime)
		{
			try
			{
				using (new Log("ExportParallel"))
				{
					// Items queued before a stop return without touching the counter or progress.
					if (_stopped)
						return false;

					// This deadline only seeds the ref argument; ExportRecursive recomputes it
					// straight away.
					DateTime maxExportTime = DateTime.Now + new TimeSpan(0, 0, exportTimeout);
					List<FileData> attachmentFiles = new List<FileData>();
					bool result = false;
					try
					{
						// Always a top-level pass, with an empty attachment list. Errors go
						// through AddError into the shared report.
						result = ExportRecursive(irep, iexp, item, startTime, false, ref attachmentFiles, ref maxExportTime, AddError);
					}
					catch (Exception ex)
					{
						// Any exception that gets past ExportRecursive cancels the shared token.
						// That ends DoExport's WaitAny and stops tasks that have not started yet
						// from running. An error other than the user's abort is kept for DoExport.
						if (!(ex is CancelException) && exportError == null)
							exportError = ex;
						cts.Cancel();
					}

					// The counter and progress event are serialized, so each finished item gets a
					// unique step number, whether it succeeded or not.
					lock (lockerProgress)
					{
						currentItemCnt++;
						if (ExportProgress != null)
						{
							ProgressStatusEventArgs psea = new ProgressStatusEventArgs();
							psea.Status.Total = totalEmailsCount;
							psea.Status.Step = currentItemCnt;
							psea.Status.FailedItemCount = ExportReport.FailedCount;
							TimeSpan remains = DateTime.Now - startTime;
							// Estimates remaining time as average time per finished item times
							// items left. For example, 20 s elapsed for 10 of 100 items gives 2 s
							// × 90 = 180 s, shown as 00:03:00. The text uses the Hours component,
							// so whole days are not shown.
							remains = TimeSpan.FromMilliseconds((float)remains.TotalMilliseconds / currentItemCnt * (totalEmailsCount - currentItemCnt));
							psea.Status.Text = $"[ {currentItemCnt} / {totalEmailsCount} ] {Localizer.EM_ProgressDoneRemains} {remains.Hours:D2}:{remains.Minutes:D2}:{remains.Seconds:D2}";
							ExportProgress(this, psea);
							// A handler can cancel by setting Canceled. That stops further work,
							// and the cancellation exception thrown here passes to the task.
							if (psea.Canceled)
							{
								_stopped = true;
								cts.Cancel();
								ct.ThrowIfCancellationRequested();
							}
						}
					}

					Log.Debug(string.Format("Exported mail item: {0} / {1} / {2}", index, item.Header.EntryId, item.Header.Subject));
					return result;
				}
			}
			finally
			{
				// The item is disposed here, so callers must not use it after this method returns.
				if (item != null)
				{
					((IDisposable)item).Dispose();
					item = null;
				}
			}
		}

		/// <summary>
		/// Passed to ExportRecursive as the error callback, so it runs on worker threads. The
		/// report's log location ends up as whatever the last failure supplied, which may be null.
		/// </summary>
		private void AddError(ItemExportError iee, string logFileLocation)
		{
			lock (exportReportLock)
			{
				ExportReport.AddError(iee);
				ExportReport.LogFileLocation = logFileLocation;
			}
		}

		/// <summary>
		/// Raised once before items start, at step 0, and then once per finished item from worker
		/// threads under the progress lock; handlers that touch UI controls run off the UI thread.
		/// </summary>
		public event EventHandler<ProgressStatusEventArgs> ExportProgress;

		private string _outputDir = string.Empty;

		// Export params
		private const string dateFormatDefault = "MM/dd/yyyy hh:mm:ss";
		private const int exportTimeoutDefault = 1200;
		private const int exportThreadsCountDefault = 15;
		private readonly string dateFormat = "MM/dd/yyyy hh:mm:ss";
		/// <summary>
		/// The per-item deadline and the zip timeout in Commit, in seconds.
		/// </summary>
		private int exportTimeout = 1200; // seconds
		DateTime exportStartTime;
		private int exportThreadsCount = 15;
		/// <summary>
		/// Shared with the single-file PDF and DOCX repositories, which receive it in
		/// CreateRepository. DoExport fills its file list with every item before export starts.
		/// </summary>
		private AccumulatorFilesInfo accumFilesInfo = new AccumulatorFilesInfo();
		private int currentItemCnt = 0;
		private int errorCount = 0;

		// One domain based export params
		public IExporter iexp;
		/// <summary>
		/// Each parallel task uses its own clones of irep and iexp, but this single igrp is shared
		/// and protected by the naming lock.
		/// </summary>
		public IGroupingManager igrp;
		public IRepository irep;
		public ExportProfile profile;

		/// <summary>
		/// One token source per manager. Once canceled, it stays canceled for any later DoExport on
		/// the same instance.
		/// </summary>
		private CancellationTokenSource cts = new CancellationTokenSource();

		/// <summary>
		/// A 32-bit process uses far fewer threads. For example, a request for 15 threads becomes
		/// 2, 40 becomes 4, and any other number becomes 1.
		/// </summary>
		public ExportManager(string dateFormat = @"MM/dd/yyyy hh:mm:ss", int exportTimeout = 1200, int exportThreadsCount = 15)
		{
            // Report
            ExportReport = new ExportReport();

            this.dateFormat = dateFormat;
			this.exportTimeout = exportTimeout;
			this.exportThreadsCount = exportThreadsCount;
			if (IntPtr.Size == 4)
			{
				this.exportThreadsCount = 1; // will be 1 because of FB828
				switch (exportThreadsCount)
				{
					case 15:
						this.exportThreadsCount = 2;
						break;
					case 40:
						this.exportThreadsCount = 4;
						break;
				}
			}
		}

		public string OutputDir
		{
			get { return _outputDir; }
			set { _outputDir = value; }
		}

		/// <summary>
		/// The descriptions of the ExportFormat values; profiles store their format as one of these
		/// strings.
		/// </summary>
		public static string[] SupportedFormats => EnumHelper.ToDescriptionList(typeof (ExportFormat)).ToArray();

		/// <summary>
		/// Drops the cached profiles and reads them again, including the merge with the reference
		/// profiles.
		/// </summary>
		public static void ReloadProfiles()
		{
			_profiles = null;
			LoadProfiles();
		}

		/// <summary>
		/// Returns a copy of the profile names, loading the profiles first if they are not cached
		/// yet.
		/// </summary>
		public static string[] Profiles
		{
			get
			{
				LoadProfiles();
				string[] sa = new string[_profiles.Count];
				_profiles.Keys.CopyTo(sa, 0);
				return sa;
			}
		}

		/// <summary>
		/// Loads the attachment file types lazily and returns the shared cached instance, not a
		/// copy.
		/// </summary>
		public static AttachmentFileTypes GetAttachmentFileTypes
		{
			get
			{
				LoadAttachmentFileTypes();
				return _attachmentFileTypes;
			}
		}

		// exclude CUI items
		public bool ExcludeCUI { get; set; } = false;

		/// <summary>
		/// Process-wide caches. They are filled on first access and replaced only through
		/// ReloadProfiles or the save and delete methods.
		/// </summary>
		private static Dictionary<string, ExportProfile> _profiles = null;
		private static AttachmentFileTypes _attachmentFileTypes = null;

		/// <summary>
		/// A relative path, resolved against the current directory when the profiles are loaded or
		/// saved.
		/// </summary>
		private static string _configPath = "Profiles.xml";

		public static string ConfigPath
		{
			get { return _configPath; }
			set { _configPath = value; }
		}

		private static string _attachmentFileTypesPath = "AttachmentFileTypes.xml";

		public static string AttachmentFileTypesPath
		{
			get { return _attachmentFileTypesPath; }
			set { _attachmentFileTypesPath = value; }
		}


		/// <summary>
		/// Runs on the calling thread and blocks until every item is processed, pumping window
		/// messages while it waits. Progress and errors are reported through ExportProgress,
		/// ExportReport and message boxes rather than by throwing.
		/// </summary>
		public void DoExport(ICollection<IMailItem> mailItems, ExportProfile profile)
		{
            int mailItemsCount;
            DateTime startTime;
            exportStartTime = DateTime.Now;

            using (Log log = new Log("DoExport"))
			{
				// Clears the static stop flags left by an earlier StopExport, so a new run is not
				// stopped at once.
				ExportStatus.stopped = false;
				MergeStatus.stopped = false; // DB params
				exportError = null;

				// A null or empty collection returns before the report, profile or output objects
				// are touched.
				if (mailItems == null || mailItems.Count <= 0)
					return;

				try
				{
                    // Report
                    mailItemsCount = mailItems.Count;


                    this.profile = profile;

					// The repository is created last, because it gets this manager and the
					// accumulator; irep.OutputDir must be set before Init.
					iexp = CreateExporter(profile, dateFormat);
					// A date format without "tt" (no AM/PM designator) is treated as 24-hour time
					// when naming.
					bool militaryTime = !dateFormat.Contains("tt");
					igrp = CreateGroupingManager(profile, militaryTime);
					irep = CreateRepository(profile, this, accumFilesInfo, dateFormat);
					irep.OutputDir = OutputDir;

					// First we do the INIT: repository
					if (!irep.Init()) return;

					// First we do the INIT: exporter
					if (!iexp.Init(irep)) return;

					// now is time for the "0"%
					ProgressStatusEventArgs psea = new ProgressStatusEventArgs();
					psea.Status.Total = mailItems.Count;
					psea.Status.Step = 0;
					psea.Status.Text = "";

					// The step-0 event lets a handler cancel before any item is queued.
					ExportProgress?.Invoke(this, psea);
					if (psea.Canceled)
						return;

					IEnumerator<IMailItem> miEnum = mailItems.GetEnumerator();
					miEnum.Reset();

					log.Info("Enum input emails");
					// The item cap applies only to single-file exports. DOCX takes 500 items, and
					// PDF takes 1000 when attachments are converted or embedded and 2000
					// otherwise.
					int maxItems = int.MaxValue;

					// get max items number
					if (this.profile.Method == ExportProfile.epMethod.SingleFile)
					{
						if (this.profile.Format.ToLower() == "docx") maxItems = 500; else
						if (this.profile.Format.ToLower() == "pdf")
						{
							if (this.profile.AttachmentPolicy == ExportAttachmentAction.ConvertInclude ||
								this.profile.AttachmentPolicy == ExportAttachmentAction.Embed) maxItems = 1000; else maxItems = 2000;
						}
					}

					int iItemsAdded = 0;

					// Filling filesList with pre-processed items 
					while (miEnum.MoveNext())
					{
						// Null entries are skipped and not counted against the cap.
						if (miEnum.Current == null)
							continue;

						// User notification if the selected profile can't take more items
						if ((iItemsAdded >= maxItems))
						{
							// Extra items are dropped after the warning, and the total used for
							// progress and the report becomes the number actually queued.
							NotifyBox.ShowWarning(string.Format(Localizer.EM_SelectedProfileLimitation, maxItems));
							mailItemsCount = iItemsAdded;
							break;
						}
						// Every queued item is placed in the shared accumulator, which the
						// single-file repositories read in addition to the per-item export calls.
						var emItem = new AccumulatorTempFileInfo();
						emItem.MailItem = miEnum.Current;
						accumFilesInfo.filesList.AddLast(emItem);
						iItemsAdded++;
					}

					// Resets the progress counter for this run.
					currentItemCnt = 0;

                    miEnum.Reset();

                    // Report
                    startTime = DateTime.Now;
                  

					// PARALLEL: Start
					var tasks = new List<Task>();
					// The scheduler runs tasks on at most exportThreadsCount STA threads.
					var staScheduler = new StaTaskScheduler(exportThreadsCount);
					int fileIndex = 0;

					bool stop = false;

					// XML and CSV items run one after another on the calling thread, with the
					// original irep and iexp objects and no clones.
					bool singleThreaded = this.profile.Format == EnumHelper.GetDescription(ExportFormat.XML) ||
						this.profile.Format == EnumHelper.GetDescription(ExportFormat.CSV) ;

					do
					{
						fileIndex = 0;

						// A snapshot of the list, used to give each item its position for logging.
						var tempLstDel = accumFilesInfo.filesList.ToList();

						foreach (var fileInfo in accumFilesInfo.filesList.ToList())
						{
							var item = fileInfo.MailItem;

							// Once stopped, no further items are queued; items already queued
							// still return early at their own stop check.
							if (_stopped || exportError != null)
							{
								stop = true;
								break;
							}

							fileIndex++;

							// Exclude CUI items
							if (ExcludeCUI && CUIFilter.ContainsCUI(item))
							{
								continue;
							}

							// The report total is the number of queued items, including items
							// later skipped by the CUI filter.
							ExportReport.TotalCount = mailItemsCount;

							// In this mode the item is exported and disposed right here before the
							// loop moves on.
							if (singleThreaded)
							{
								// 26.4.2018: FB1303
								ExportParallel(tempLstDel.IndexOf(fileInfo), cts.Token, irep, iexp, item, mailItemsCount, startTime);
							}
							else
							{
								try
								{
									// The item is cloned on this thread before the task starts.
									// The task gets fresh repository and exporter clones, so tasks
									// do not share per-item state in those objects.
									var clone = (IMailItem) item.Clone();
									Task<bool> T = Task.Factory.StartNew(
										// 26.4.2018: FB1303
										() => ExportParallel(tempLstDel.IndexOf(fileInfo), cts.Token, (IRepository) irep.Clone(), (IExporter) iexp.Clone(), clone, mailItemsCount, startTime),
										cts.Token,
										TaskCreationOptions.None,
										staScheduler);
									tasks.Add(T);
								}
								catch (AggregateException e)
								{
									foreach (var ex in e.InnerExceptions)
									{
										throw e.InnerException;
									}
								}
							}
						}

						// Report loop params
						stop = true;
						// Records the repository's root folder as the output location in the
						// report.
						ExportReport.OutputDir = irep.RootFolder;

						try
						{
							// Waits until any one task finishes or the shared token is canceled.
							// Cancellation is caught and simply ends the scheduling pass.
							Task.WaitAny(tasks.ToArray(), cts.Token);
						}
						catch (OperationCanceledException)
						{
							stop = true; // Stop adding any more items to the list of tasks
						}

						do
						{
							// Polls every 10 ms and pumps messages so the UI thread stays
							// responsive. It leaves once fewer tasks than the thread count remain.
							tasks.RemoveAll(x => x.IsCompleted || x.IsFaulted || x.IsCanceled);
							Thread.Sleep(10);
							System.Windows.Forms.Application.DoEvents();
						} while (tasks.Count >= exportThreadsCount);
					} while (!stop);
					// PARALLEL: End

					// MONITOR PARALLEL TASKS: We still need to monitor remaining tasks; otherwise it might happen that main thread finishes while we still have tasks running
					do
					{
						// Waits until every task has finished, so Finish below never runs while an
						// item is still being written.
						tasks.RemoveAll(x => x.IsCompleted || x.IsFaulted || x.IsCanceled);
						Thread.Sleep(10);
						System.Windows.Forms.Application.DoEvents();
					} while (tasks.Count > 0);

					// Start: Single thread -> REPO.FINISH, EXPORT.FINISH

					// CLOSE Repository
					log.Info("Before irep.Finish");
					// Tells the repository whether the run was interrupted before it finalizes its
					// output.
					irep.ExportStopped = _stopped;
					irep.Finish();

					// CLOSE exporter
					log.Info("Before iexp.Finish");
					// The exporter finishes after the repository, on the calling thread, with no
					// worker tasks still running.
					iexp.Finish(irep);

					// An error that ended the run is shown now that the output is finished.
					if (exportError != null)
						throw exportError;
				}
				catch (OperationCanceledException exc) // task.Cancel
				{
					// Cancellation from the token or from the user's Abort ends the run without a
					// message box; Finish is not called in that case.
					Log.Debug(exc);
				}
				catch (CancelException exc) // user cancellation
				{
					Log.Debug(exc);
				}
				catch (ExportException exc)
				{
					// ExportException (for example a failed copy of a failed item) is shown with
					// its own message and reason, not the generic text.
					string mes = $"{Localizer.EM_ErrorDuringExport}: {Environment.NewLine}{exc.Message}";
					if (exc.InnerException != null)
						mes += Environment.NewLine + exc.InnerException.Message;
					NotifyBox.ShowError(mes);
				}
				catch (Exception exc)
				{
					string mes = Localizer.EM_ErrorDuringExport2 + Environment.NewLine + exc.Message;
					if (exc.InnerException != null)
						mes += Environment.NewLine + exc.InnerException.Message;
					NotifyBox.ShowError(mes);
				}
				finally
				{
                    // Report
                    ExportReport.ConversionTime = DateTime.Now - exportStartTime;

					// Uses the same folder order as the failed-item copy, but without the
					// export-folder fallback. It then deletes this run's failed-items log there when
					// the run was stopped.
					string logPath = "";
					if (!string.IsNullOrEmpty(profile.MiscProperties["CopyFailedTo"].Value))
						logPath = profile.MiscProperties["CopyFailedTo"].Value;
					else if (!string.IsNullOrEmpty(Settings.Default.LastUsedFolder))
						logPath = Settings.Default.LastUsedFolder;
					logPath = Path.Combine(logPath, $"failed_Items_{exportStartTime:yyyyMMdd_HHmmss}.log");

					if (File.Exists(logPath) && _stopped)
						new FileInfo(logPath).Delete();
				}
			}
		}

		/// <summary>
		/// Has an event-handler signature so it can be wired straight to a Cancel button. It only
		/// sets flags, and running work stops at the next stage or scheduling check.
		/// </summary>
		public void StopExport(object sender, EventArgs e)
		{
			_stopped = true;
			ExportStatus.stopped = true; // Transaction Synchronization
			MergeStatus.stopped = true; // Transaction Synchronization Frame
		}

		/// <summary>
		/// Picks the exporter class from the profile's format description. CSV and XML have
		/// separate single-file exporters, and the five image formats share one class with a
		/// different image format.
		/// </summary>
		private static IExporter CreateExporter(ExportProfile profile, string dateFormat)
		{
			IExporter exporter = null;
			switch ((ExportFormat) EnumHelper.ParseDescription(typeof (ExportFormat), profile.Format))
			{
				case ExportFormat.SourceFormat:
				case ExportFormat.WithoutBody:
					exporter = new SimpleExporter(profile, dateFormat);
					break;
				case ExportFormat.HTML:
					exporter = new HtmlExporter(profile, dateFormat);
					break;
				case ExportFormat.PDF:
					exporter = new PdfExporter(profile, dateFormat);
					break;
				case ExportFormat.TXT:
					exporter = new TextExporter(profile, dateFormat);
					break;
				case ExportFormat.CSV:
					if (profile.Method == ExportProfile.epMethod.SingleFile)
						exporter = new SingleCSVExporter(profile, dateFormat);
					else
						exporter = new CsvExporter(profile, dateFormat);
					break;
				case ExportFormat.MHT:
					exporter = new MhtExporter(profile, dateFormat);
					break;
				case ExportFormat.JPG:
					exporter = new BitmapExporter(profile, ImageFormat.Jpeg, dateFormat);
					break;
				case ExportFormat.PNG:
					exporter = new BitmapExporter(profile, ImageFormat.Png, dateFormat);
					break;
				case ExportFormat.BMP:
					exporter = new BitmapExporter(profile, ImageFormat.Bmp, dateFormat);
					break;
				case ExportFormat.GIF:
					exporter = new BitmapExporter(profile, ImageFormat.Gif, dateFormat);
					break;
				case ExportFormat.TIFF:
					exporter = new BitmapExporter(profile, ImageFormat.Tiff, dateFormat);
					break;
				case ExportFormat.EML:
					exporter = new EmlExporter(profile, dateFormat);
					break;
				case ExportFormat.MBOX:
					exporter = new MboxExporter(profile, dateFormat);
					break;
				case ExportFormat.DOCX:
					exporter = new DocxExporter(profile, DocxExporter.Format.Docx, dateFormat);
					break;
				case ExportFormat.ODT:
					exporter = new DocxExporter(profile, DocxExporter.Format.Odt, dateFormat);
					break;
				case ExportFormat.XML:
					if (profile.Method == ExportProfile.epMethod.SingleFile)
						exporter = new SingleXMLExporter(profile, dateFormat);
					else
						exporter = new XMLExporter(profile, dateFormat);
					break;
				default:
					// A format description that matches no case ends the export with an error
					// message from DoExport's general handler.
					throw new NotImplementedException(profile.Format + " exporter not implemented yet");
			}
			return exporter;
		}

		/// <summary>
		/// Item naming and foldering come from the profile; militaryTime controls how times are
		/// written into names.
		/// </summary>
		private static IGroupingManager CreateGroupingManager(ExportProfile profile, bool militaryTime)
		{
			return new GroupingManager(profile, militaryTime);
		}

		/// <summary>
		/// Gives the path the next item would get, normalized by the repository. It does not call
		/// Next, so the naming sequence is not advanced.
		/// </summary>
		public string GetPlaceForItem(IMailItem item)
		{
			string placeForItem = igrp.GetPlaceForItem(item);

			// Normalize
			placeForItem = irep.PreStore(placeForItem);

			return placeForItem;
		}
		
		/// <summary>
		/// Single-file exports get a repository per format, with PDF and DOCX also getting the
		/// shared accumulator. Otherwise XML always uses its own repository whatever the store
		/// setting, and all other formats use a folder or zip store.
		/// </summary>
		private static IRepository CreateRepository(ExportProfile profile, ExportManager exportManager, AccumulatorFilesInfo accumFilesInfo, string dateFormat)
		{
			IRepository repository = null;
			Enum ExportType = EnumHelper.ParseDescription(typeof (ExportFormat), profile.Format);
			// A single-file export of a format that has no single-file repository gets the folder
			// or zip store below, as the other methods do.
			if (profile.Method == ExportProfile.epMethod.SingleFile && ExportType != null)
			{
				// PDF
				if ((ExportFormat) ExportType == ExportFormat.PDF)
					repository = new PdfRepository(profile, exportManager, accumFilesInfo);
				// CSV
				else if ((ExportFormat) ExportType == ExportFormat.CSV)
					repository = new SingleCSVRepository(profile, exportManager);
				// DOCX
				else if ((ExportFormat)ExportType == ExportFormat.DOCX)
					repository = new SingleDocRepository(profile, exportManager, accumFilesInfo);
				// MBOX
				else if ((ExportFormat) ExportType == ExportFormat.MBOX)
					repository = new FolderRepository(profile);
				// XML
				else if ((ExportFormat)ExportType == ExportFormat.XML)
					repository = new SingleXmlRepository(profile, exportManager);
			}
			if (repository == null)
			{
				// Save into XML should not change the repository
				if ((ExportFormat)ExportType == ExportFormat.XML)
					repository = new XmlRepository(profile, exportManager);
				else
				{
					// Only Folder and Zip are supported; any other store value throws.
					switch (profile.Store)
					{
						case ExportProfile.epStore.Folder:
							repository = new FolderRepository(profile, exportManager);
							break;
						case ExportProfile.epStore.Zip:
							repository = new ZipRepository(profile, exportManager);
							break;
						default:
							throw new NotImplementedException(profile.Store + " repository not implemented yet");
					}
				}
			}
			return repository;
		}


		/// <summary>
		/// A null or empty name returns a new default profile that is not added to the cache. An
		/// unknown name returns null.
		/// </summary>
		public static ExportProfile GetProfile(string name)
		{
			LoadProfiles();
			ExportProfile ep = null;
			if (string.IsNullOrEmpty(name))
				ep = CreateDefaultProfile();
			else
				try
				{
					ep = _profiles[name];
				}
				catch (KeyNotFoundException) { }
			return ep;
		}

		/// <summary>
		/// Builds the fallback profile: source format, one file per item, no attachments, stored in
		/// a folder. Every property key that DoExport and ExportRecursive look up, such as
		/// StopOnError and CopyFailedTo, is defined here.
		/// </summary>
		public static ExportProfile CreateDefaultProfile()
		{
			ExportProfile ep = new ExportProfile();

			ep.Format = "Source Format";

			ep.Method = ExportProfile.epMethod.Individual;
			ep.MethodProperties.Add("FileNaming", new Property(0, new[] { "Source", "Subject", "Custom" }, Zaltenor.SmartFormats.Localizer.Desc_FileNaming));
			ep.MethodProperties.Add("PickString", new Property("<From:Email>_<Subject>_<Sent:Date>"));
			ep.MethodProperties.Add("InvalidNameHandler", new Property(0, new[] { "Ask", "Fill" }, Zaltenor.SmartFormats.Localizer.Desc_InvalidNameHandler));
			ep.MethodProperties.Add("FillString", new Property("", Zaltenor.SmartFormats.Localizer.Desc_FillString));
			ep.MethodProperties.Add("SingleFileMethod", new Property(0, new[] { "Ask", "Predefined" }, string.Empty));
			ep.MethodProperties.Add("SingleFileName", new Property("", Property.ValueType.FILE, string.Empty));

			ep.AttachmentPolicy = ExportAttachmentAction.DoNotExport;

			ep.Store = ExportProfile.epStore.Folder;
			ep.StoreProperties.Add("RootFolder", new Property("", Property.ValueType.DIRECTORY, Zaltenor.SmartFormats.Localizer.Desc_RootFolder));
			ep.StoreProperties.Add("ZipFile", new Property("", Property.ValueType.FILE, Zaltenor.SmartFormats.Localizer.Desc_ZipFile));
			ep.StoreProperties.Add("ZipLevel", new Property(2, new[] { "None", "Low", "Medium", "High" }, Zaltenor.SmartFormats.Localizer.Desc_ZipLevel));
			ep.StoreProperties.Add("ZipPasswd", new Property("", (Zaltenor.SmartFormats.Localizer.Desc_ZipPasswd)));


			ep.AttachmentLabel = true;
			ep.ZipTarget = false;


			ep.ZipProperties.Add("ZipLevel", new Property(2, new[] { "None", "Low", "Medium", "High" }, Zaltenor.SmartFormats.Localizer.Desc_ZipLevel));
			ep.ZipProperties.Add("ZipPasswd", new Property("", (Zaltenor.SmartFormats.Localizer.Desc_ZipPasswd)));

			ep.MiscProperties.Add("OnExistingFile", new Property(0, new[] { "AddSuffix", "Overwrite", "Ask" }, Zaltenor.SmartFormats.Localizer.Desc_OnExistingFile));
            ep.MiscProperties.Add("StopOnError", new Property(true, Zaltenor.SmartFormats.Localizer.Desc_StopOnError));
            ep.MiscProperties.Add("CopyFailedTo", new Property("", Property.ValueType.DIRECTORY, Zaltenor.SmartFormats.Localizer.Desc_CopyFailedTo));

            return ep;
		}

		/// <summary>
		/// Created on first use and then reused for all attachment-type loads and saves.
		/// </summary>
		private static AttachmentFileTypesSerializator attachmentFileTypesSerializator = null;

		public static AttachmentFileTypesSerializator GetAttachmentFileTypesSerializator
		{
			get
			{
				if (attachmentFileTypesSerializator == null)
					attachmentFileTypesSerializator = new AttachmentFileTypesSerializator();
				return attachmentFileTypesSerializator;
			}
		}

		/// <summary>
		/// Loads only once per process. If the file at AttachmentFileTypesPath is missing, the
		/// embedded default list is used instead. On error a warning is shown and the cache keeps
		/// the object as created so far, so later calls do not retry.
		/// </summary>
		public static void LoadAttachmentFileTypes()
		{
			if (_attachmentFileTypes == null)
			{
				_attachmentFileTypes = new AttachmentFileTypes();
				try
				{
					string pathToAttachmentFileTypes = AttachmentFileTypesPath;
					if (File.Exists(pathToAttachmentFileTypes))
						GetAttachmentFileTypesSerializator.Load(pathToAttachmentFileTypes,
							ref _attachmentFileTypes);
					else
						GetAttachmentFileTypesSerializator.LoadString(
							Zaltenor.Export.Properties.Resources.AttachmentFileTypes, ref _attachmentFileTypes);
				}
				catch (Exception exc)
				{
					NotifyBox.ShowWarning(exc.Message);
				}
			}
		}

		/// <summary>
		/// Does nothing if the types were never loaded, so an unloaded cache never overwrites the
		/// file.
		/// </summary>
		public static void SaveAttachmentFileTypes()
		{
			if (_attachmentFileTypes == null)
				return;

			try
			{
				string pathToAttachmentFileTypes = AttachmentFileTypesPath;
				GetAttachmentFileTypesSerializator.Save(pathToAttachmentFileTypes, _attachmentFileTypes);
			}
			catch (Exception exc)
			{
				NotifyBox.ShowWarning(exc.Message);
			}
		}

		/// <summary>
		/// Loads the profiles once into the static cache, either from ConfigPath or from the
		/// embedded default. Each reference profile is then added if missing or updated in place,
		/// and the file is rewritten when anything changed or when the embedded default was used.
		/// </summary>
		private static void LoadProfiles()
		{
			bool doSave = false;

			if (_profiles == null)
			{
				// load profiles

				_profiles = new Dictionary<string, ExportProfile>();

				try
				{
					string pathToConfig = ConfigPath;
					// The profiles file is written only from the merge step below. So if the
					// embedded default yields no profiles, only the in-memory default profile is
					// added and no file is written.
					if (File.Exists(pathToConfig))
						ExportProfilesXMLManager.Load(pathToConfig, ref _profiles);
					else
					{
						ExportProfilesXMLManager.LoadString(Zaltenor.Export.Properties.Resources.Profiles, ref _profiles);
						doSave = true;
					}
				}
				catch (Exception e)
				{
					NotifyBox.ShowWarning(e.Message);
				}
				// An empty result, from a read error or an empty file, gets a single default
				// profile held in memory only and not saved.
				if (_profiles.Count < 1)
				{
					var profile = CreateDefaultProfile();
					_profiles.Add(profile.Name, profile);
				}
				else
				{
					// The merge keeps user profiles and their names, and brings in new or changed
					// built-in ones. For example, a missing reference profile is added and causes
					// a save.
					foreach (ExportProfile ep in ExportProfile.ReferenceProfiles.Values)
					{
						ExportProfile epold = null;
						try
						{
							epold = _profiles[ep.Name];
						}
						catch (KeyNotFoundException) { }

						if (epold == null)
						{
							// Not exists
							_profiles.Add(ep.Name, ep);
							doSave = true;
						}
						else
						{
							// If exists - check the contents
							if (epold.UpdateWithProfile(ep))
								doSave = true;
						}
					}

					if (doSave)
					{
						try
						{
							ExportProfilesXMLManager.Save(ConfigPath, _profiles);
						}
						catch (Exception e)
						{
							NotifyBox.ShowWarning(e.Message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores or replaces the profile under its name in the cache and rewrites the whole
		/// profiles file. A save error is shown as a warning, and the cache keeps the change.
		/// </summary>
		public static void SaveProfile(ExportProfile profile)
		{
			LoadProfiles();
			try
			{
				try
				{
					_profiles[profile.Name] = profile;
				}
				catch (KeyNotFoundException)
				{
					_profiles.Add(profile.Name, profile);
				}
				ExportProfilesXMLManager.Save(ConfigPath, _profiles);
			}
			catch (Exception e)
			{
				NotifyBox.ShowWarning(e.Message);
			}
		}

		/// <summary>
		/// Removes the name from the cache and rewrites the file. An absent name leaves the cache
		/// unchanged but still rewrites it, while a null or empty name does nothing.
		/// </summary>
		public static void DeleteProfile(string name)
		{
			LoadProfiles();
			if (!string.IsNullOrEmpty(name))
				try
				{
					_profiles.Remove(name);
					ExportProfilesXMLManager.Save(ConfigPath, _profiles);
				}
				catch (Exception e)
				{
					NotifyBox.ShowWarning(e.Message);
				}
		}
	}
}
