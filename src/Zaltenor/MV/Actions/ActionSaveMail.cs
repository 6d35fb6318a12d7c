using System;
using System.Windows.Forms;
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using Zaltenor.Toys;
using Context = Zaltenor.Toys.Context;
using log4net;

namespace Zaltenor.MV.Actions
{
  /// <summary>
  /// Saves one or more mails into a folder the user picks and remembers that folder for next time.
  /// A mail whose source already is the target path is skipped. An existing file at the target gets
  /// an indexed unique name. A failed save asks the user to abort, retry or ignore: retry tries the
  /// same mail again, ignore moves to the next mail, and abort stops the whole run.
  /// </summary>
  public class ActionSaveMail : Zaltenor.Toys.Action
  {
    public ActionSaveMail(MailLink link)
      : base(Localizer.Action_SaveMail_Name)
    {
      this.links = new MailLink[] { link };
    }

    public ActionSaveMail(MailLink[] links)
      : base(Localizer.Action_SaveMail_Name)
    {
      this.links = links;
    }

    protected override void DoWork()
    {
      // With no links, no folder dialog is shown.
      if (links.Length == 0)
        return;

      using FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
      folderBrowserDialog.SelectedPath = AppContext.Settings.LastOpenFolder;
      folderBrowserDialog.Description = Localizer.Action_SaveMail_FolderChoose;
      if (folderBrowserDialog.ShowDialog(Context.MainForm) == DialogResult.OK)
      {
        AppContext.Settings.LastOpenFolder = folderBrowserDialog.SelectedPath;

        using (ProgressForm progressForm = new ProgressForm())
        {
          progressForm.Show();
          foreach (MailLink mailLink in links)
          {
            // Only the file name of the suggested save name is used, so it always lands in the
            // chosen folder.
            string filenameFull = System.IO.Path.GetFileName(mailLink.FileNameForSaving);
            string path3 = System.IO.Path.Combine(folderBrowserDialog.SelectedPath, filenameFull);
            // A case-insensitive compare skips a mail that would be saved onto its own source
            // file.
            if (string.Compare(mailLink.SourcePath, path3, true) != 0)
            {
              while (true)
              {
                try
                {
                  if (System.IO.File.Exists(path3))
                    path3 = Folders.GetUniquePathWithIndex(path3);
                  using (MessageMailItem mailItem = new MessageMailItem(mailLink as MailHeader))
                    mailItem.Save(path3);
                  break;
                }
                catch (Exception ex)
                {                
                  Tracer.TraceException(ex);
                  DialogResult dialogResult = NotifyBox.ShowError(ex.Message, null, MessageBoxButtons.AbortRetryIgnore);
                  if (DialogResult.Ignore == dialogResult)
                    break;
                  if (DialogResult.Abort == dialogResult)
                  {
                    // Clearing the selected path flags an abort, which the check after the loop
                    // turns into ending the whole action.
                    folderBrowserDialog.SelectedPath = string.Empty;
                    break;
                  }
                }
              }
              if (string.IsNullOrEmpty(folderBrowserDialog.SelectedPath))
                return;
            }
          }
        }
      }
    }

    private MailLink[] links;
    private static readonly ILog log = LogManager.GetLogger(typeof (ActionSaveMail));
  }
}
