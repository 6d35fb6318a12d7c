/*
 * Exports the selected mails into one PDF and either saves it as a new file or appends it to an
 * existing PDF the user picked. The constructor trims the selection to 50 items when the product
 * is not fully licensed and prepares a progress form. DoWork asks for the target file, builds a
 * PDF export profile once per action, and exports into a temporary folder. It then moves or merges
 * the result into place. Export progress passes through Ignore_Progress, which rewrites the status
 * text before forwarding it to the progress form. A final step is reported while the PDF is
 * assembled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Localization;
using Zaltenor.Export;
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.Toys;
using Context = Zaltenor.Toys.Context;
using Licensing;
using log4net;

namespace Zaltenor.MV.Actions
{
  public class ActionPdfAdd : Zaltenor.Toys.Action
  {
    public ActionPdfAdd(ICollection<IMailItem> mailItems)
      : base(Localizer.Action_ExportMails_Name)              
    {
        // Without a full licence, a selection of more than 50 mails is cut down, and the user is
        // warned.
        if (LicenseManager.GetLicenseState() != LicenseState.Licensed && mailItems.Count > 50)
        {
          NotifyBox.ShowWarning(Localizer.Action_ExportMails_Only50);

          this.mailItems = new List<IMailItem>();
          // The countdown stops after the 50th added item: with 80 mails, items 1 to 50 in
          // enumeration order are kept.
          int counter = 50;
          foreach (IMailItem mailItem in mailItems)
          {
            this.mailItems.Add(mailItem);
            if (--counter == 0)
              break;
          }
        }
        else
          this.mailItems = mailItems;

      // Cancel is enabled and the form is not delayed, so it appears as soon as the export starts.
      progressForm = new ProgressForm(Localizer.Action_ExportMails_Progress);
      progressForm.CancelEnabled = true;
      progressForm.Delayed = false;
    }

    /// <summary>
    /// Builds the export profile only on the first call and reuses it on later runs of the same
    /// action.
    /// </summary>
    private void InitExportProfile()
    {
      if (exportProfile == null)
      {
        var profile = ExportManager.CreateDefaultProfile();                
        // The export manager has no PDF Portfolio exporter nor a Store method: the portfolio is
        // the single PDF file with the attachments attached.
        profile.Format = EnumHelper.GetDescription(ExportFormat.PDF);
        var helper = new ExportProfile();
        profile.FormatProperties = helper.GetDefaultProperties(profile.Format);        
        // SingleFile makes the export produce one PDF for all items rather than one file per mail.
        profile.Method = ExportProfile.epMethod.SingleFile;
        profile.MethodProperties.SetPropertyValue(CONSTANTS.ActionPdfAdd_RdExportAddin_MethodPropertyName, CONSTANTS.ActionPdfAdd_RdExportAddin_MailListName);
        profile.StoreProperties.SetPropertyValue(CONSTANTS.ActionPdfAdd_RdExportAddin_StoreProperties, AppContext.Settings.LastOpenFolder);
        profile.MiscProperties.SetPropertyValue(CONSTANTS.ActionPdfAdd_RdExportAddin_MiscProperties, CONSTANTS.ActionPdfAdd_RdExportAddin_MailListName);
        // AttachOnly with all file types makes each mail's attachments go into the PDF as embedded
        // files.
        profile.AttachmentPolicy = ExportAttachmentAction.AttachOnly;
        profile.AttachmentProperties.SetPropertyValue("AttachmentFileTypes", "All files (*.*)");
        exportProfile = profile;
      }
    }

    /// <summary>
    /// On cancel the form is shown again with a cancelling caption, so the user sees the export
    /// stopping instead of the window vanishing.
    /// </summary>
    private void ProgressFormOnCancel(object sender, CancelOperationKeepProgressFormEventArgs cancelOperationKeepProgressFormEventArgs)
    {
      progressForm.Caption = Localizer.CancelingExport;
      progressForm.Description = Localizer.CancelingExportPleaseWait;
      progressForm.Show(Context.MainForm);
    }

    /// <summary>
    /// Rewrites each export progress message into a uniform step-of-total text and forwards it to
    /// the progress form.
    /// </summary>
    private void Ignore_Progress(object sender, ProgressStatusEventArgs eventArgs)
    {      
      var status = eventArgs.Status.Text;
      var ptrnPdfProgress = CONSTANTS.ActionPdfAdd_Ignore_Progress;
      var match = System.Text.RegularExpressions.Regex.Match(status, ptrnPdfProgress,
        System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
      // Groups.Count of 2 means the pattern has one capture group besides the whole match; that
      // captured text is appended after the step and total. For example, step 3 of total 10 gives
      // prefix, 3, separator, 10, separator, captured text.
      if (match.Success && match.Groups.Count == 2)
      {
        eventArgs.Status.Text =
          CONSTANTS.ActionPdfAdd_Ignore_Progress_ + eventArgs.Status.Step + CONSTANTS.ActionPdfAdd_Ignore_Progress__3 + eventArgs.Status.Total + CONSTANTS.ActionPdfAdd_Ignore_Progress__4 +
          match.Groups[1].Value;
      }
      else
        eventArgs.Status.Text =
           CONSTANTS.ActionPdfAdd_Ignore_Progress_ + eventArgs.Status.Step + CONSTANTS.ActionPdfAdd_Ignore_Progress__3 + eventArgs.Status.Total + CONSTANTS.ActionPdfAdd_Ignore_Progress__5;
      progressForm.Progress(sender, eventArgs);
    }

    protected override void DoWork()
    {
      var attachmentPdfAddForm = new System.Windows.Forms.SaveFileDialog();
      attachmentPdfAddForm.InitialDirectory = AppContext.Settings.LastOpenFolder;
      attachmentPdfAddForm.Filter = Localizer.Action_ExportMails_Files_PDF;
      // The overwrite prompt is off because choosing an existing file means appending to it, not
      // replacing it.
      attachmentPdfAddForm.OverwritePrompt = false;
      if (attachmentPdfAddForm.ShowDialog(Context.MainForm) == DialogResult.OK)
      {
        AppContext.Settings.LastOpenFolder = System.IO.Path.GetDirectoryName(attachmentPdfAddForm.FileName);

        string tmpFolder = null;
        // True when the chosen file does not exist yet; this picks the plain move path below over
        // the merge path.
        bool preUpdateExisting = !System.IO.File.Exists(attachmentPdfAddForm.FileName);
        progressForm.Show(Context.MainForm);
        progressForm.Cancel += ProgressFormOnCancel;

        // The export manager is created once and its progress handler is attached only then; the
        // stop handler is attached on each run and removed again when the run ends.
        if (exportManager == null)
        {
          exportManager = new ExportManager(AppContext.DateFormat, AppContext.ExportTimeout, AppContext.ExportThreadsCount);
          exportManager.ExportProgress += Ignore_Progress;
        }
        // StopExport is attached for each run so that cancelling from the form stops the running
        // export; it is detached in the finally block.
        progressForm.Cancel += exportManager.StopExport;

        try
        {
          // Init export profile
          InitExportProfile();

          // Create a temp folder
          tmpFolder = TempFolder.CreateFolder();

          // Init a temp file name with PDF extension for export
          string tmpPdfFileFull = System.IO.Path.Combine(tmpFolder, Guid.NewGuid() + CONSTANTS.ActionPdfAdd_DoWork_pdf);
          // The export writes its single PDF to this temporary path; the user's file is touched
          // only after the export finishes.
          exportProfile.MethodProperties.SetPropertyValue(CONSTANTS.ActionPdfAdd_RdExportAddin_MiscProperties_2, tmpPdfFileFull);

          // Export selected items to PDF
          exportManager.DoExport(mailItems, exportProfile);

          // Progress information
          AssemblingPdfAttachments();

          // Save the result to an attachmentPdfAddForm.FileName if the one doesn't exist
          if (preUpdateExisting)
          {
            try
            {
              // The file is deleted first because File.Move fails when the destination already
              // exists.
              if (System.IO.File.Exists(attachmentPdfAddForm.FileName))
                System.IO.File.Delete(attachmentPdfAddForm.FileName);
              System.IO.File.Move(tmpPdfFileFull, attachmentPdfAddForm.FileName);
            }
            catch (Exception)
            {
              // If the target cannot be replaced, the result goes next to it under a name with an
              // added suffix, so the exported PDF is kept.
              var folder = System.IO.Path.GetDirectoryName(attachmentPdfAddForm.FileName);
              var newFileName = new ExportHelper().AddSuffixToFilename(folder,
                System.IO.Path.GetFileName(attachmentPdfAddForm.FileName), CONSTANTS.ActionPdfAdd_ActionPdfAddForm_DoWork_Updated, null);
              System.IO.File.Move(tmpPdfFileFull, System.IO.Path.Combine(folder, newFileName));
            }
          }
          // Update an existing attachmentPdfAddForm.FileName   
          else
          {
            // The existing PDF is appended first and the new export second, so the new mails
            // follow the old pages.
            var accumulator = Zaltenor.SmartFormats.Factory.GetAccumulator(StringTable.CachedString588(), null);
            accumulator.AppendFile(attachmentPdfAddForm.FileName);
            accumulator.AppendFile(tmpPdfFileFull);
            string tmpFileFull = System.IO.Path.Combine(tmpFolder, Guid.NewGuid() + CONSTANTS.ActionPdfAdd_DoWork_pdf);
            // The merge is saved to a second temporary file, because the target is one of the
            // merge inputs and cannot be written while it is read.
            accumulator.Save(tmpFileFull);
            try
            {
              if (System.IO.File.Exists(attachmentPdfAddForm.FileName))
                System.IO.File.Delete(attachmentPdfAddForm.FileName);
              System.IO.File.Move(tmpFileFull, attachmentPdfAddForm.FileName);
            }
            catch (Exception)
            {
              var folder = System.IO.Path.GetDirectoryName(attachmentPdfAddForm.FileName);
              var newFileName = new ExportHelper().AddSuffixToFilename(folder,
                System.IO.Path.GetFileName(attachmentPdfAddForm.FileName), CONSTANTS.ActionPdfAdd_ActionPdfAddForm_DoWork_Updated, null);
              System.IO.File.Move(tmpFileFull, System.IO.Path.Combine(folder, newFileName));
            }
          }
        }
        catch (CancelException)
        {
          // Do nothing
        }
        catch (Exception exception)
        {          
          Tracer.TraceException(exception);
          NotifyBox.ShowError(exception.Message, Zaltenor.Toys.Localizer.Error);                      
        }
        finally
        {
          progressForm.Hide();
          // EventFinished is raised after hiding the form, whether the run succeeded, was
          // cancelled or failed.
          if (EventFinished != null)
            EventFinished();

          // Clean the temp folder
          try
          {
            // The temp folder and both temporary PDFs are removed; any failure here is ignored so
            // cleanup cannot mask the export result.
            System.IO.Directory.Delete(tmpFolder, true);
          }
          catch (Exception) { }

          progressForm.Cancel -= exportManager.StopExport;
          exportManager.ExportProgress -= progressForm.Progress;

          progressForm.Close();
        }
      }
    }

    /// <summary>
    /// Provide an information about assembling PDF attachments into a single one
    /// </summary>
    private void AssemblingPdfAttachments()
    {
      var args = new ProgressStatusEventArgs();
      args.Status.Total = mailItems.Count + 1;
      args.Status.Step = args.Status.Total;
      args.Status.Text = CONSTANTS.ActionPdfAdd_Ignore_Progress_ + args.Status.Step + CONSTANTS.ActionPdfAdd_Ignore_Progress__3 + args.Status.Total +
                       CONSTANTS.ActionPdfAdd_Ignore_Progress__4 + Export.Localizer.EM_ProgressAssemblingPdf;
      progressForm.Progress(this, args);
    }

    /// <summary>
    /// Optional callback raised once each run finishes.
    /// </summary>
    public System.Action EventFinished;
    private static readonly ILog log = LogManager.GetLogger(typeof (ActionPdfAdd));
    private ICollection<IMailItem> mailItems;
    private ExportProfile exportProfile;
    private ExportManager exportManager;
    private readonly ProgressForm progressForm;
  }
}
