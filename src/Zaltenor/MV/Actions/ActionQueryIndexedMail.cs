/*
 * Runs an indexed-mail search as a cancellable action. DoWork starts a BackgroundWorker on a
 * QueryIndexedJob, then blocks in a modal wait form. Progress reports are dispatched by payload
 * type: they add found headers to the target table, update the wait text or raise events. On
 * completion the results or no-results view is chosen before the form is closed. Closing the form
 * by hand cancels the worker, and a flag tells the closing handler which of the two closed it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;

using Zaltenor.Forms;
using Zaltenor.Toys;
using Zaltenor.Mail;
using Zaltenor.MV.Ribbon;
using Zaltenor.MV.Properties;
using Zaltenor.MV.Jobs;

using DevExpress.XtraEditors;
using MailIndexer.UI;
using MailIndexer.ProjectManagement;
using MailIndexer.Configuration;
using MailIndexer.IndexingResource;
using MarkupConverter;
using System.Windows.Forms.VisualStyles;


namespace Zaltenor.MV.Actions
{
	class ActionQueryIndexedMail : Zaltenor.Toys.Action
	{
		public EventHandler VisualizationsReady;
		public EventHandler<SearchOutcomeAcknowledgedEventArgs> SearchOutcomeAcknowledged;

		public MailIndexer.UI.QueryForm _queryForm;
		private BackgroundWorker _backgroundWorker;

		private IMailTable _to;
		private int _mailsCount;
		private int _processedFiles;
		private WaitForm _waitForm;

		public MailIndexer.UI.Group RootGroup;
		public Project Project { get; set; }
		public Resource Resource { get; set; }
		public MailFolder MailFolder { get; set; }
		public bool IncludeMailFolderSubfolders{ get; set; }

		/// <summary>
		/// Only stores its inputs; nothing runs until DoWork.
		/// </summary>
		public ActionQueryIndexedMail( Project project, Resource res,
			MailFolder mailFolder, IMailTable to, MailIndexer.UI.Group rootGroup,
			MailIndexer.UI.QueryForm queryForm, bool includeMailFolderSubfolders)
			: base(Localizer.Searching)
		{
			this.Project = project;
			this.Resource = res;
			this.MailFolder = mailFolder;
			this.RootGroup = rootGroup;
			this._queryForm = queryForm;
			this.IncludeMailFolderSubfolders = includeMailFolderSubfolders;

			_Init(to);
		}

		private void _Init(IMailTable to)
		{
			OnlySingle = true;
			base.CanBeCanceled = true;
			_to = to;
		}

		protected override void DoWork()
		{
			var mainForm = Context.MainForm as FrmMain;

			mainForm.StatusActionImage = Resources.SearchButton;

			_mailsCount = 0;
			_processedFiles = 0;

			// There is two backgroundworkers nested within one another.
			//
			// 1. backgroundworker1 manages the progress bar window and events the backgroundWorker_ProgressChanged()
			// of the calling form.
			//
			// 2. backgroundWorker2 is within QueryIndexJob() and events backgroundWorker1_ProgressChanged() of this class.
			// It updates the progress bar.
			//

			// Backgroundworker 1
			var backgroundWorker1 = new BackgroundWorker();
			backgroundWorker1.WorkerReportsProgress = true;
			backgroundWorker1.WorkerSupportsCancellation = true;
			backgroundWorker1.DoWork += backgroundWorker1_DoWork;
			backgroundWorker1.ProgressChanged += backgroundWorker_ProgressChanged;
			backgroundWorker1.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
			_backgroundWorker = backgroundWorker1;

			// Backgroundworker 2
			var job = new QueryIndexedJob(this.Project, this.Resource,
				this.MailFolder, this.RootGroup, this.IncludeMailFolderSubfolders);
			_backgroundWorker.RunWorkerAsync(job);

			// Form for progress bar and cancel button of the query.
			try
			{
				_waitForm = new WaitForm(Localizer.Action_SearchMail_Name);
				_waitForm.ShowInTaskbar = false;
				_waitForm.Cancel += _WaitForm_Cancel;
				_waitForm.FormClosing += _WaitForm_FormClosing;
				// ShowDialog returns only when the form closes, by completion or by cancel, and
				// the form is disposed either way.
				_waitForm.ShowDialog();
			}
			finally
			{
				_waitForm.Dispose();
			}
		}

		/// <summary>
		/// Runs on the worker thread. The result is the job only when Run returns true. An
		/// exception is stored as the result instead of propagating, so the completion handler
		/// inspects e.Result rather than e.Error, and a false run leaves the result null.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			if (e.Argument is IJob)
			{
				BackgroundWorker bw = sender as BackgroundWorker;
				IJob job = e.Argument as IJob;

				try
				{
					if (job.Run(bw))
					{
						e.Result = job;
					}
				}
				catch (Exception ex)
				{
					e.Result = ex;
				}
			}
		}

		/// <summary>
		/// Dispatches on the report's payload type. A header list is copied into the target table
		/// and then emptied, a string becomes the wait text, result data is forwarded to
		/// SearchOutcomeAcknowledged, and a ReportsReadyState raises VisualizationsReady. A null
		/// payload or any other type is ignored.
		/// </summary>
		private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.UserState != null)
			{
				if (e.UserState is List<MailHeader>)
				{
					List<MailHeader> list = e.UserState as List<MailHeader>;
					_to.Add(list.ToArray());
					list.Clear();
				}
				else if (e.UserState is String)
				{
					string strParam = e.UserState as String;
					_waitForm.Description = strParam;
				}
				else if (e.UserState is QueryIndexedResultData)
				{
					QueryIndexedResultData resultData = e.UserState as QueryIndexedResultData;

					if ( SearchOutcomeAcknowledged != null)
					{
						SearchOutcomeAcknowledged(this, new SearchOutcomeAcknowledgedEventArgs { QueryIndexedResultData = resultData });
					}
				}
				else if ( e.UserState is ReportsReadyState && VisualizationsReady != null)
				{
					VisualizationsReady( this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Set just before completion closes the wait form, so the closing handler does not treat
		/// that close as a user cancel; the handler resets it.
		/// </summary>
		private  bool closedFromRunWorkerCompleted;

		/**
		 * Invoked when the background search completes and the WaitForm is close either by
		 * the user clicking cancel or the search completing.
		 */ 
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Also reached from the cancel path with sender set to this and null args, which skips
			// result handling and only closes the form.
			if (sender == _backgroundWorker)
			{
				if ( e.Result is QueryIndexedJob)
				{
					if ((e.Result as QueryIndexedJob).HasResults)
					{
						var mainForm = Context.MainForm as FrmMain;
						mainForm.DisplayResultsView();
					} else
					{
						var mainForm = Context.MainForm as FrmMain;
						mainForm.DisplayNoSearchResultsView();
					} 
				} else if ( e.Result is DirectoryNotFoundException)
				{
					// A DirectoryNotFoundException gets the index message; other stored exceptions
					// show their own message, and a null result changes no view.
					XtraMessageBox.Show(Localizer.IndexDBNotReady);
				} else if ( e.Result is Exception)
				{
					XtraMessageBox.Show((e.Result as Exception).Message);
				}
			}

			closedFromRunWorkerCompleted = true;
			_waitForm.Close();
			(Context.MainForm as FrmMain).StatusActionImage = null;
		}

		/// <summary>
		/// A close not started by completion, such as the window's close box, is handled as a
		/// cancel.
		/// </summary>
		private void _WaitForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (closedFromRunWorkerCompleted)
			{
				closedFromRunWorkerCompleted = false;
				return;
			}
			_WaitForm_Cancel(sender, EventArgs.Empty);
		}

		/**
		 * Invoked when the user clicks cancel on the WaitForm while the background
		 * query is running.
		 */
		private void _WaitForm_Cancel(object sender, EventArgs e)
		{
			// Nulling the field before the completion call makes that call skip result handling. A
			// later completion event from the cancelled worker also fails the sender check.
			if (_backgroundWorker != null)
			{
				if (_backgroundWorker.IsBusy)
				{
					_backgroundWorker.CancelAsync();
				}

				_backgroundWorker.Dispose();
				_backgroundWorker = null;
				backgroundWorker_RunWorkerCompleted(this, null);
			}
		}
	}
}
