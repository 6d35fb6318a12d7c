/*
 * Fills a mail table with headers gathered from given headers, mail links and file paths, in any
 * combination. It runs as a cancellable, single-instance action. DoWork empties the table, opens a
 * batch with Begin, adds the given headers directly and passes links and files to the collecting
 * helper. It commits at the end, or rolls back and rethrows on failure. The progress handler
 * updates the progress text and commits and reopens the batch at each reported step. A false
 * return from ReportProgress there is passed back through the event's Canceled flag. The error
 * handler traces load failures and shows them when NotifyIfError is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zaltenor.Mail;
using Zaltenor.Toys;
using MailIndexer;
using MimeKit;
using MailDex.Lib.Util;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST;
using log4net; 

namespace Zaltenor.MV.Actions
{
	public class ActionEnumMails : Zaltenor.Toys.Action
	{
		private static readonly ILog log  = LogManager.GetLogger(typeof(ActionEnumMails));
        Zaltenor.Mail.MailLink[] _links = null;
        private Zaltenor.Mail.MailHeader[] _headers = null;
        private ICollection<string> _files = null;
		private IMailTable _table = null;
		/// <summary>
		/// Defaults to true, so load errors are shown unless a caller turns this off.
		/// </summary>
		private bool notifyIfError = true;

		
		public ActionEnumMails( MailLink[] links, IMailTable to)
            : base( Localizer.Action_EnumMails_Name)
		{
            _links = links;
            Init(to);
		}

        public ActionEnumMails( MailHeader[] headers, IMailTable to)
            : base(Localizer.Action_EnumMails_Name)
        {
            _headers = headers;
            Init(to);
        }

        public ActionEnumMails( ICollection<string> files, IMailTable to)
            : base(Localizer.Action_EnumMails_Name)
        {
            _files = files;
            Init(to);
        }

        /// <summary>
        /// Any of the three sources may be null; DoWork checks each one separately and skips the
        /// null ones.
        /// </summary>
        public ActionEnumMails( MailLink[] links, MailHeader[] headers, string[] files, IMailTable to )
            : base(Localizer.Action_EnumMails_Name)
        {
            _links = links;
            _headers = headers;
            _files = files;
            Init(to);
        }

		~ActionEnumMails()
		{
		}

		public bool NotifyIfError
		{
			get
			{
				return notifyIfError;
			}
			set
			{
				notifyIfError = value;
			}
		}

		/// <summary>
		/// Every constructor ends here, so all instances are single-instance, cancellable and bound
		/// to one target table.
		/// </summary>
		private void Init(IMailTable table)
		{
			base.OnlySingle = true;
			base.CanBeCanceled = true;
			_table = table;
		}

		private void LoaderException(object sender, ProgressExceptionEventArgs te)
		{
			Zaltenor.Toys.Tracer.TraceException(te.Exception, false, ErrorLevel.SevereError);	 
			if (notifyIfError)
			{
                // The path is not added again when the exception message already contains it.
                // Otherwise it goes on its own line after the message.
                if(te.Exception.Message.Contains( te.Path))
                    NotifyBox.ShowError(Localizer.Action_EnumMails_LoadErr + "\r\n" + te.Exception.Message);
                else 
				    NotifyBox.ShowError(Localizer.Action_EnumMails_LoadErr + "\r\n" + te.Exception.Message + "\r\n" + te.Path);
			}
		}
		
		private void Manager_MessageStep(object sender, Zaltenor.Toys.ProgressStatusEventArgs ce)
		{
			if (base.NeedToReport)
			{
				base.Progress.Total = ce.Status.Total;
				base.Progress.Step = ce.Status.Step;
				base.Progress.Text = Localizer.Action_EnumMails_Progress 
					+ ": " + ", " + Localizer.Action_EnumMails_ProgressElapsedTime 
					+ ": " + base.Progress.ElapsedTimeString 
					+ ", " + Localizer.Action_EnumMails_ProgressRemainingTime 
					+ ": " + base.Progress.RemainingTimeString +")";

				// Committing and then calling Begin again at each step splits the run into
				// batches. Rows added before a cancel are already committed when the user stops.
				_table.Commit();
				_table.Begin();

				if (!base.ReportProgress())
				{
					// The cancel request goes back to the event's sender through its arguments.
					ce.Canceled = true;
				}
			}
		}

		protected override void DoWork()
		{
			// A refused report before any work returns before Clear, so the table is left as it
			// was.
			if (!base.ReportProgress())
			{
				return;
			}

			_table.Clear();
			_table.Begin();
			try
			{
                if (_headers != null)
                {
                    foreach (MailHeader mailHeader in _headers)
                    {
                         _table.Add(mailHeader);
                    }
                }

                if (_links != null)
                    Mail.MailManagerReplacementHelper.CollectHeaders( _links, _table);

                if(_files != null)
                    Mail.MailManagerReplacementHelper.CollectHeaders(_files, _table);
                
                //special case: single File - try parse for PST
                if(_files != null && _files.Count == 1)
                {
                    string container = string.Empty;
                    // ICollection has no indexer, so the single element is read by starting the
                    // loop and breaking after the first item.
                    foreach (var c in _files)
                    {
                        container = c;
                        break;
                    }

                    if(!string.IsNullOrEmpty(container))
                    {
                        MailContainerPath mccontainer = Zaltenor.Toys.MailContainerPath.Parse(container);

                        if (mccontainer != null)
                        {
                            Helper.IsMailContainer(mccontainer.FilePath);
                        }


                    }

                }

				_table.Commit();
			}
			catch
			{
				// Rollback undoes the open batch, and the bare `throw` rethrows the same exception
				// object.
				_table.Rollback();
				throw;
			}
		}
	}
}
