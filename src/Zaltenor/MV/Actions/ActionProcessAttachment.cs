/*
 * Carries out one attachment operation on a mail item, picked in DoWork from the action type:
 * open, open with, save into a folder, save as, or save every attachment. The open paths first
 * write the attachment into a temp folder and then hand the file to the shell, to this
 * application, or to a run prompt for executables, and they show their errors in message boxes.
 * The save paths ask for a location through dialogs owned by the main form and remember the folder
 * in the shared static path, and they do not catch save errors here. The index given at
 * construction selects the attachment for every path except save all.
 */
using System;
using Zaltenor.Mail;
using Helper = Zaltenor.Mail.Helper;
using Zaltenor.Toys;
using Context = Zaltenor.Toys.Context;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using Zaltenor.Forms;
using log4net;

namespace Zaltenor.MV.Actions
{
	public class ActionProcessAttachment : Zaltenor.Toys.Action
	{
		OpenAttachmentType actionType = OpenAttachmentType.Open;
		IMailItem item = null;
		/// <summary>
		/// -1 means no single attachment was chosen. Only SaveAll works in that state.
		/// </summary>
		private int _CurrentAttachmentIndex = -1;

		/// <summary>
		/// Static, so the last chosen folder is shared by all instances for the session.
		/// </summary>
		static string savedPath = string.Empty;
        private static readonly ILog Log = LogManager.GetLogger(typeof(ActionProcessAttachment));

        /// <summary>
		/// Save all attachments
		/// </summary>
		public ActionProcessAttachment(IMailItem mail, OpenAttachmentType action)
			: base(Localizer.Action_OpenAtt_Name)
		{
			actionType = action;
			item = mail;
		}

		/// <summary>
		/// Save/SaveAs/OpenWith particular attachment
		/// </summary>
		public ActionProcessAttachment(IMailItem mail, int attachmentIndex, OpenAttachmentType action)
			: base(Localizer.Action_OpenAtt_Name)
		{
			actionType = action;
			item = mail;
			_CurrentAttachmentIndex = attachmentIndex;
		}

		protected override void DoWork()
		{
			// Values without a case fall through the switch, so the action ends without doing
			// anything.
			switch (actionType)
			{
				case OpenAttachmentType.Open:
					OpenAttachments();
					break;

				case OpenAttachmentType.OpenWith:
					OpenWithAttachments();
					break;

				case OpenAttachmentType.Save:
					SaveAttachments();
					break;

				case OpenAttachmentType.SaveAs:
					SaveAsAttachment();
					break;

				case OpenAttachmentType.SaveAll:
					SaveAllAttachments();
					break;
			}
		}

        private void FlushAttachments()
		{
		}

		private void OpenAttachments()
		{
			try
			{
				FlushAttachments();
				string folder = TempFolder.CreateFolder();
				string destFilename = GetAttachmentPath(folder, _CurrentAttachmentIndex);
				string extn = System.IO.Path.GetExtension(destFilename);

				// The file is written before any launch decision because the executable check, the
				// mail check and the launched program all work on the saved path.
				item.SaveAttachment(_CurrentAttachmentIndex, destFilename);
				
                // Executable attachments get a confirmation warning before they run.
                if (ShellExecute.IsExecFileName(destFilename))
				{
					ExecFileOpen(destFilename);
				}
				else if (Helper.IsMailFile(destFilename, false))
				{
                    MailFileFormat ft = Helper.GetFileTypeByExtension(destFilename);

                    // These mail formats open in this running instance. Other mail files start a
                    // new process of this executable.
                    if( ft == MailFileFormat.MBOX || ft == MailFileFormat.DAT || ft == MailFileFormat.MHTML || ft == MailFileFormat.MSG)
                    {
                        // The main form is cast with 'as', so if it is not a MainForm2 this call
                        // throws a NullReferenceException, which the general catch below shows as
                        // an open error.
                        ActionOpenPaths action = new ActionOpenPaths( new string[] {destFilename }, (Context.MainForm as global::MailViewer.MainForm2).GetOpenFileHandler() );
                        action.OpenFromCommandLine = true;
                        action.OpenAttachment = true;
                        action.Run();
                    }
                    else
                    {
                        // The path is wrapped in quotes so that a name with spaces reaches the new
                        // process as one argument.
                        ShellExecute.Open(Assembly.GetExecutingAssembly().Location, "\"" + destFilename + "\"");
                    }
				}
				else
				{
					// A file type with no associated program fails here with a Win32Exception,
					// which the catch below routes to the open-with dialog.
					ShellExecute.Open(destFilename);
				}

			}
			catch (System.ComponentModel.Win32Exception win32)
			{
				// ERROR_NO_ASSOCIATION
				if(win32.NativeErrorCode == 1155)
				{
					//It means there is no associated software
					OpenWithAttachments();
				}
				else
				{
					NotifyBox.ShowError( Localizer.Action_OpenAtt_CantOpenAttachment, win32.Message );
				}
			}
			catch (Exception E)
			{
				NotifyBox.ShowError(Localizer.Action_OpenAtt_CantOpenAttachment, E.Message);
			}
		}

		private void OpenWithAttachments()
		{

			try
			{
				FlushAttachments();

				string folder = TempFolder.CreateFolder();
				string destFilename = GetAttachmentPath(folder, _CurrentAttachmentIndex);
				// This saves the attachment again into its own temp folder rather than reusing the
				// file OpenAttachments wrote before falling back here.
				item.SaveAttachment(_CurrentAttachmentIndex, destFilename);
				ShellExecute.OpenWith(destFilename);
			}
			catch (System.ComponentModel.Win32Exception win32)
			{
                NotifyBox.ShowError(Localizer.Action_OpenAtt_CantOpenAttachment, win32.Message);
			}
			catch( Exception E )
			{
                NotifyBox.ShowError(Localizer.Action_OpenAtt_CantOpenAttachment, E.Message);

            }
		}

		private void SaveAttachments()
		{
			FlushAttachments();

            // Save asks for a folder and keeps the attachment's own file name.
            using FolderBrowserDialog dlg = new FolderBrowserDialog();
            // savedPath stays empty until the first confirmed dialog of the session, so the first
            // dialog opens at its default location.
            dlg.SelectedPath = savedPath;

            if (DialogResult.OK == dlg.ShowDialog(Context.MainForm))
            {
                // The folder is remembered as soon as the dialog is confirmed, even if the
                // following save is declined or fails.
                savedPath = dlg.SelectedPath;

                string newfilename = GetAttachmentPath(dlg.SelectedPath, _CurrentAttachmentIndex);

                AskAndSaveAttachment(_CurrentAttachmentIndex, newfilename);
            }

		}

		private void SaveAsAttachment()
		{
			FlushAttachments();

			using SaveFileDialog dlg = new SaveFileDialog();
			
            dlg.InitialDirectory = savedPath;
            // The suggested name is the stored attachment name. The chosen path is written without
            // AskAndSaveAttachment, so any overwrite question comes from the dialog itself.
            dlg.FileName = item.GetAttachmentFileName(_CurrentAttachmentIndex);

            if (DialogResult.OK == dlg.ShowDialog(Context.MainForm))
			{
                // in case user changed folder
                savedPath = System.IO.Path.GetDirectoryName(dlg.FileName); 
                item.SaveAttachment(_CurrentAttachmentIndex, dlg.FileName);
			}
		}

		private void SaveAllAttachments()
		{
			// With no attachments, nothing happens and no folder dialog is shown.
			if (item.AttachmentCount > 0)
			{
				FlushAttachments();

                using FolderBrowserDialog dlg = new FolderBrowserDialog();

                dlg.SelectedPath = savedPath;

                if (DialogResult.OK == dlg.ShowDialog(Context.MainForm))
                {
                    savedPath = dlg.SelectedPath;

					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
					// The finally restores the arrow cursor even when a save throws, and the
					// exception itself still leaves the method.
					try
					{
                        for (int i = 0; i < item.AttachmentCount; i++)
                        {
                           string attachmentpath = GetAttachmentPath(savedPath, i);
                           // Each attachment gets its own overwrite question. For example, if two
                           // attachments are both named a.txt, the second finds the file the first
                           // just wrote and asks before replacing it.
                           AskAndSaveAttachment(i, attachmentpath);
                        }
					}
					finally
					{
						System.Windows.Forms.Cursor.Current = Cursors.Arrow;
					}
				}
			}
		}

		private string GetAttachmentPath(string folder, int index)
		{
			// GetFileName strips any directory part from the stored name, so the file can't land
			// outside the chosen folder.
			return Path.Combine(folder, Path.GetFileName(item.GetAttachmentFileName(index)));
		}

		private void AskAndSaveAttachment(int index, string filename)
		{
			// Existing files are overwritten only after the user confirms. Answering No skips just
			// this attachment.
			if (File.Exists(filename) &&
				NotifyBox.ShowQuestion(string.Format(Localizer.Action_OpenAtt_Exists, item.GetAttachmentFileName(index)), MessageBoxButtons.YesNo) == DialogResult.No)
			{
				return;
			}
			item.SaveAttachment(index, filename);
		}

		private void ExecFileOpen(string filename)
		{
			DialogResult res = NotifyBox.ShowMessage(Localizer.Action_OpenAtt_ExeOpenWrnCaption, Localizer.Action_OpenAtt_ExeOpenWrn, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

			if (DialogResult.Yes == res)
			{
				System.Diagnostics.ProcessStartInfo pi = new System.Diagnostics.ProcessStartInfo(filename);
				try
				{
					Process.Start(pi);
				}
				catch (Exception E)
				{
					// A start failure is only traced and is not rethrown, so the error boxes in
					// OpenAttachments never see it.
					Tracer.TraceException(E, true, ErrorLevel.SevereError);
				}
			}
		}
	}
}
