/*
 * Runs a cancellable directory scan and keeps only the recognised mail files it finds. The
 * constructor sets the root folder and recursion on the enumerator. DoWork attaches the step and
 * error handlers and runs the whole scan. It then classifies every found path with the mail helper
 * and copies the known, non-PST formats into a new list exposed as Result. Step events feed the
 * base progress report, whose answer can cancel the scan, and enumerator errors go to a message
 * box.
 */
using System;
using System.Windows.Forms;
using Zaltenor.Forms;
using Zaltenor.Toys;
using Zaltenor.Mail;
using Helper = Zaltenor.Mail.Helper;
using System.Collections.Generic;

namespace Zaltenor.MV.Actions
{
	/// <summary>
	/// Lists mail files under a folder. Unknown types and PST containers are left out of Result.
	/// </summary>
	public class ActionEnumFiles : Zaltenor.Toys.Action
	{
		Zaltenor.Toys.DirectoryEnumerator enumerate = new DirectoryEnumerator();
		private List<string> _fileList;
        private bool enumeratePST = true;

		/// <summary>
		/// CanBeCanceled is set here so the cancel answer from ReportProgressIfNeeded in the step
		/// handler can stop the scan.
		/// </summary>
		public ActionEnumFiles(string directory, bool recursive) :base( Localizer.Action_EnumFiles_Name, Localizer.Action_EnumFiles_Description )
		{
			base.CanBeCanceled = true;
			enumerate.RootFolder = directory;
			enumerate.FoldersWithSubfolders = recursive;
		}

		/// <summary>
		/// Null until DoWork has run.
		/// </summary>
		public List<string> Result
		{
			get
			{
				return _fileList;
			}
		}

        public bool EnumeratePST
        {
            get
            {
                return enumeratePST;
            }
            set
            {
                enumeratePST = value;
            }
        }

		protected override void DoWork()
		{
			// Handlers are attached per run and removed in finally, so repeated runs don't
			// double-subscribe.
			this.enumerate.EnumetareStep +=new EventHandler<DirectoryEnumerateEventArgs>(enumerate_EnumetareStep);
			this.enumerate.ExceptionHappened += new EventHandler<ExceptionEventArgs>(enumerate_ExceptionHappened);
			try
			{
				this.enumerate.Enumerate();
                // The list is built only after Enumerate returns, so if the scan throws, Result
                // keeps whatever it held before, which is null on a first run.
                _fileList = new List<string>();
                foreach (string filename in enumerate.Files)
                {
                    MailFileFormat ft = Helper.GetFileTypeByExtension(filename);

                    switch (ft)
                    {
                        case MailFileFormat.Unknown:
                            //skip
                            break;
                        case MailFileFormat.PST:
                            //skip container  
                            break;
                        default:
                            _fileList.Add(filename);
                            break;
                    }

                }
			}
			finally
			{
				// Removing with a newly created delegate works because delegates compare equal by
				// target and method.
				this.enumerate.EnumetareStep -= new EventHandler<DirectoryEnumerateEventArgs>(enumerate_EnumetareStep);
				this.enumerate.ExceptionHappened -= new EventHandler<ExceptionEventArgs>(enumerate_ExceptionHappened);
			}
		}

		private void enumerate_ExceptionHappened(object sender, ExceptionEventArgs e)
		{
			NotifyBox.ShowError(e.Exception.Message);
		}

		private void enumerate_EnumetareStep(object sender, DirectoryEnumerateEventArgs e)
		{
            // Cancelling from the progress UI stops the directory enumeration.
            e.Cancel = !base.ReportProgressIfNeeded();
		}
	}
}
