using System;
using System.IO;
using System.Windows.Forms;
using Zaltenor.MV.Mail;
using Zaltenor.Toys;
using log4net;
using Zaltenor.Mail;
using MailHelper = Zaltenor.Mail.Helper;
using CONSTANTS = Zaltenor.MV.CONSTANTS;

namespace Zaltenor.MV.Actions
{
  public class ActionSaveMailAs : Zaltenor.Toys.Action
  {
    /// <summary>
    /// The single link is kept as given; a null link makes DoWork return at once.
    /// </summary>
    public ActionSaveMailAs(MailLink link)
      : base(Localizer.Action_SaveMailAs_Name)
    {
      this.link = link;
    }

    /// <summary>
    /// Saves one mail to a file the user names, with the file filter built from the mail's saving
    /// format followed by an all-files entry. A save onto the mail's own source path is skipped. A
    /// failed save offers abort, retry or ignore; the dialog is disposed at the end whatever the
    /// outcome.
    /// </summary>
    protected override void DoWork()
    {
      if (link == null)
        return;
      string filfterTypeStr = MailHelper.GetFileFilterByFormat(MailHelper.GetFormatForSaving(link.SourceFormat));
      string filterAllStr = Localizer.ActionSaveMailAs_DoWork_All_files__________;
      string fileNameStr = link.FileNameForSaving;
      var saveFileDialog = new SaveFileDialog();
      saveFileDialog.InitialDirectory = AppContext.Settings.LastOpenFolder;
      // When the format has no filter, only the all-files entry is offered.
      saveFileDialog.Filter = string.IsNullOrEmpty(filfterTypeStr) ? filterAllStr : filfterTypeStr + CONSTANTS.CONST_STRING_ + filterAllStr;
      saveFileDialog.CheckPathExists = true;
      saveFileDialog.FileName = fileNameStr;
      if (saveFileDialog.ShowDialog(Context.MainForm) == DialogResult.OK)
      {
        AppContext.Settings.LastOpenFolder = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
        // A case-insensitive compare avoids saving the mail onto its own source file.
        if (string.Compare(link.SourcePath, saveFileDialog.FileName, true) != 0)
        {
          do
          {
            try
            {
              using (MessageMailItem mailItem = new MessageMailItem(link as MailHeader)) mailItem.Save(saveFileDialog.FileName);
            }
            catch (Exception ex)
            {
              Tracer.TraceException(ex);
              DialogResult dialogResult = NotifyBox.ShowError(ex.Message, null, MessageBoxButtons.AbortRetryIgnore);
              if (DialogResult.Ignore != dialogResult)
              {
                if (DialogResult.Abort != dialogResult)
                {
                  // Retry jumps to the loop condition; since the file name is still set, the save
                  // is tried again.
                  continue;
                }
                else
                {
                  // Abort clears the file name, which also stops the loop condition from
                  // repeating.
                  saveFileDialog.FileName = string.Empty;
                  break;
                }
              }
            }
            // Reached after a successful save or after Ignore, ending the loop.
            break;
          }
          while (!string.IsNullOrEmpty(saveFileDialog.FileName));
        }
      }
      saveFileDialog.Dispose();
    }

    private MailLink link;
    private static readonly ILog log = LogManager.GetLogger(typeof (ActionSaveMailAs));
  }
}
