/*
 * Wires the mail viewer's ribbon and backstage commands to mail actions and runs long jobs on a
 * background worker. Most commands gather their targets through CollectSelectedMails, which reads
 * the grid selection when the mail panel is visible and otherwise the single shown mail. They then
 * hand those targets to an Action object's Run. StartJob keeps one BackgroundWorker and one IJob
 * in the indexWorker and currentJob fields, replacing any earlier pair. The worker's progress and
 * completion handlers feed mail batches, status text and progress into the mail list, the status
 * bar and the shared progressDialog. ConfirmExit runs the shutdown sequence, saving window and
 * layout settings before the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Zaltenor.MV;
using MailDex.Lib.Readers;
using MailDex.Lib.Messaging;
using Zaltenor.Mail;
using Zaltenor.Toys;
using Zaltenor.MV.Actions;
using DevExpress.XtraNavBar;
using Zaltenor.MV.Ribbon;
using Zaltenor.MV.Interfaces;
using MailIndexer.UI;
using MailIndexer.Indexing;
using DevExpress.XtraBars.Ribbon.BackstageView;
using Zaltenor.Export;
using System.Linq;
using Zaltenor.Export.Forms;
using Zaltenor.Export.Controls;
using System.Threading.Tasks;
using Zaltenor.Forms;
using Zaltenor.MV.Jobs;
using Zaltenor.MV.Mail;
using Zaltenor.MV.Forms;
using Zaltenor.MV.Detail;
using App.FolderJobs;
using App.Localization;
using Licensing;
using Action = System.Action;
using LicenseManager = Licensing.LicenseManager;
using AppContext = Zaltenor.MV.AppContext;
using Localizer = Zaltenor.MV.Localizer;

namespace MailViewer
{
  internal partial class MainForm2 : RibbonBaseForm, IViewerStatus, IViewer, IAppModule
  {
    /// <summary>
    /// Returns the profile stored in activeExportProfile; the profile editor opens on it and the
    /// profile wizard replaces it.
    /// </summary>
    internal ExportProfile GetExportProfile()
    {
      return this.activeExportProfile;
    }

    internal void SetExportProfile(ExportProfile profile)
    {
      this.activeExportProfile = profile;
    }

    /// <summary>
    /// Localized text is applied only at run time, because the Visual Studio designer also raises
    /// Load with DesignMode set.
    /// </summary>
    private void MainFormLoad(object sender, EventArgs e)
    {
      bool flag = this.DesignMode;
      if (!flag)
      {
        // Layout stays suspended while captions change, so the form lays out once;
        // Invalidate(true) then repaints child controls as well.
        this.SuspendLayout();
        
        this.ApplyLocalizedText();
        this.ResumeLayout();
        ((Control) this).Invalidate(true);
      }
    }
    
    /// <summary>
    /// Refreshes nav bar, ribbon and status captions, then sets the remaining captions and the hint
    /// straight from Localizer.
    /// </summary>
    protected void ApplyLocalizedText()
    {
      this.ApplyNavBarCaptions();
      this.LocalizeRibbon();
      this.UpdateStatusText();
      this.findInMessageButton.Caption = Localizer.FindInCurrentMessage;
      this.autoRefreshItem.Caption = Localizer.ExcludeCUI;
      this.quickSearchRegexItem.Caption = Localizer.REInQuickSearch;
      ((BarItem) this.quickSearchRegexItem).Hint = Localizer.REInQuickSearchHint;
      this.searchTabPage.Text = Localizer.Form_SearchMail_SearchTab;
    }

    /// <summary>
    /// Yields null when the current module is not the Mail ribbon. Callers in this class
    /// dereference the result directly, so they require the Mail module to be current.
    /// </summary>
    internal Zaltenor.MV.Ribbon.Mail GetMailRibbon()
    {
      return this.modulesNavigator.CurrentModule as Zaltenor.MV.Ribbon.Mail;
    }

    public void Run()
    {
      // Blocks in the Windows Forms message loop until this form closes.
      Application.Run((Form) this);
    }

    public void Done()
    {
    }

    private void SubscribeMailEvents()
    {
      // The stop button starts disabled; StartJob enables it once a worker is running.
      this.cancelJobButton.Enabled = false;
      // Choosing a mail updates ShownMail, opening one shows it in a separate window, and a delete
      // request goes through the same settings gate as the ribbon delete button.
      this.GetMailRibbon().MailChose += new EventHandler<MailListChoseArgs>(this.UpdateShownMail);
      this.GetMailRibbon().MailOpen += new EventHandler<MailListChoseArgs>(this.OnMailOpenRequested);
      this.GetMailRibbon().MailDelete += new EventHandler<MailListDeleteArgs>(this.OnMailListDelete);
    }

    private void DeleteMails(MailHeader[] mails, bool useRecycleBin)
    {
      // The action is told whether to use the recycle bin. If the user cancels it, the mail list
      // is left untouched.
      ActionDeleteMail actionDeleteMail = new ActionDeleteMail(mails, useRecycleBin);
      actionDeleteMail.Run();
      if (actionDeleteMail.Canceled)
        return;
      IMailTable mailList = this.MailList;
      // A snapshot of the current list is copied to an array before re-enumeration, because
      // ActionEnumMails is given both the links and the live list; mails whose files are gone are left out.
      MailHeader[] array = new MailHeader[((ICollection<MailHeader>) mailList).Count];
      ((ICollection<MailHeader>) mailList).CopyTo(array, 0);
      // Only entries whose source file still exists are re-enumerated. For example, if mails a and
      // b are listed and a's file was deleted, only b is passed on.
      MailLink[] links = Array.FindAll(array, m => File.Exists(m.SourcePath));
      new ActionEnumMails(links, mailList) { NotifyIfError = false }.Run();
    }

    private void ReloadMailLinks(object sender, MultiMailLinkEventArgs e)
    {
      ((ICollection<MailHeader>) AppContext.Viewer.MailList).Clear();
      this.ScheduleJob((IJob) new CollectedPathJob(e.Links));
    }

    /// <summary>
    /// Keeps ShownMail in step with the grid selection. A null mail clears ShownMail and leaves
    /// containerSensitiveItem as it was.
    /// </summary>
    private void UpdateShownMail(object sender, MailListChoseArgs e)
    {
      this.ShownMail = e.Mail;
      if (this.ShownMail == null)
        return;
      // The extension is lowercased before the lookup, so a source path ending in ".EML" is
      // checked as ".eml". When the extension is in ContainerExts, containerSensitiveItem is
      // disabled; otherwise it is enabled.
      if (MailIndexer.ProjectManagement.Project.ContainerExts.Contains(Path.GetExtension(((MailLink) this.ShownMail).SourcePath).ToLower()))
        this.containerSensitiveItem.Enabled = false;
      else
        this.containerSensitiveItem.Enabled = true;
    }

    private void OnMailListDelete(object sender, MailListDeleteArgs e)
    {
      this.DeleteSelectedMails(e.UseRecycleBin);
    }

    /// <summary>
    /// onlyCheck means a project is still indexing. Answering No sets canceled and leaves the
    /// application running; any other answer, or no indexing, runs the full shutdown.
    /// </summary>
    private void ConfirmExit(bool onlyCheck, ref bool canceled)
    {
      if (onlyCheck && NotifyBox.ShowQuestion(Localizer.Form_MainForm_Exit_IndexingInProgress, MessageBoxButtons.YesNo) == DialogResult.No)
      {
        canceled = true;
      }
      else
      {
        // The projects tree is told that the host is closing before indexing stops and before the
        // shutdown tasks run.
        this.projectsTree.HostAppClosing = true;
        IndexingManager.Instance.Stop();
        ShutdownTasks.GetInstance().Run();
        this.SaveSearchHistory();
        this.ResetAdvancedCancellation();
        this.ResetSearchCancellation();
        ActionManager.CancelAll();
        AppContext.Settings.MainFormState = this.WindowState;
        // Location and size are saved only for a normal or minimized window, so a maximized window
        // keeps its last restored bounds in settings.
        if (this.WindowState != FormWindowState.Maximized)
        {
          AppContext.Settings.MainFormLocation = this.Location;
          AppContext.Settings.MainFormSize = this.Size;
        }
        AppContext.Settings.nbgMailVisible = this.mailNavGroup.NavigationPaneVisible;
        AppContext.Settings.nbgAdvancedSearchVisible = this.advancedSearchGroup.NavigationPaneVisible;
        AppContext.Settings.Skin = DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveSkinName;
        this.GetMailRibbon().SaveLayout();
        Zaltenor.Toys.Context.MainForm = (Form) null;
        // The closing handler is detached before AppContext.Done, so the Close that follows does
        // not go through OnFormClosing again.
        this.FormClosing -= new FormClosingEventHandler(this.OnFormClosing);
        AppContext.Done();
      }
    }
    
    private void OnExitClick(object sender, ItemClickEventArgs e)
    {
      bool flag = false;
      // Checks project indexing with the IsIndexingInProgressAlt filter; the backstage exit uses
      // IsIndexingInProgressOther instead.
      bool onlyCheck = MailIndexer.ProjectManagement.ProjectManager.Instance.Projects.Any<MailIndexer.ProjectManagement.Project>(ProjectFilters.Instance.IsIndexingInProgressAlt);
      this.ConfirmExit(onlyCheck, ref flag);
      if (flag)
        return;
      ((Form) this).Close();
    }

    private void OnOpenSeparateClick(object sender, ItemClickEventArgs e)
    {
      List<MailHeader> candidates = new List<MailHeader>();
      this.CollectSelectedMails((ICollection<MailHeader>) candidates);
      // A separate window opens only when exactly one mail is selected; zero or several selected
      // mails do nothing.
      if (candidates.Count != 1)
        return;
      new ActionOpenSeparate(candidates[0]).Run();
    }

    private void OnMailOpenRequested(object sender, MailListChoseArgs e)
    {
      new ActionOpenSeparate(e.Mail).Run();
    }

    private void OnNotImplementedClick(object sender, ItemClickEventArgs e)
    {
      throw new NotImplementedException(StringTable.GetNotImplementedMessage());
    }

    private void OnShowGroupPanelClick(object sender, ItemClickEventArgs e)
    {
      // The grid's group panel follows the check item's new Checked state.
      this.GetMailRibbon().GridView.OptionsView.ShowGroupPanel = ((BarCheckItem) e.Item).Checked;
    }

    private void OnShowAutoFilterRowClick(object sender, ItemClickEventArgs e)
    {
      this.GetMailRibbon().GridView.OptionsView.ShowAutoFilterRow = ((BarCheckItem) e.Item).Checked;
    }

    private void OnMailPropertiesClick(object sender, ItemClickEventArgs e)
    {
      MailHeader shownMail = this.GetShownMail();
      if (shownMail == null)
        return;
      // The properties dialog is modal and owned by the form stored in Context.MainForm; nothing
      // happens when no mail is shown.
      new MailProperties() { Header = shownMail }.ShowDialog((IWin32Window) Zaltenor.Toys.Context.MainForm);
    }

    private void OnSearchClick(object sender, ItemClickEventArgs e)
    {
      // Copies the current mail view to the clipboard through the Mail ribbon.
      this.GetMailRibbon().CopyToClipboard();
    }

    private void OnSaveMailClick(object sender, ItemClickEventArgs e)
    {
      List<MailHeader> candidates = new List<MailHeader>();
      this.CollectSelectedMails((ICollection<MailHeader>) candidates);
      // The selected headers are passed as an array of MailLink to the save action.
      MailLink[] links = candidates.ToArray();
      new ActionSaveMail(links).Run();
    }

    private void OnSaveMailAsClick(object sender, ItemClickEventArgs e)
    {
      new ActionSaveMailAs(this.GetShownMail()).Run();
    }

    private void OnAddToPdfClick(object sender, ItemClickEventArgs e)
    {
      List<MailHeader> candidates = new List<MailHeader>();
      this.CollectSelectedMails((ICollection<MailHeader>) candidates);
      // Nothing happens when nothing is selected. Otherwise the PDF and delete buttons are
      // disabled before the action starts, and RunDefaultSearch is set as its finish callback.
      if (candidates.Count > 0)
      {
        MailCollection cand = new MailCollection();
        cand.AddRange((IEnumerable<MailHeader>) candidates);
        ActionPdfAdd actionPdfAdd = new ActionPdfAdd(cand);
        this.DisablePdfButtons();
        actionPdfAdd.EventFinished = new Action(this.RunDefaultSearch);
        actionPdfAdd.Run();
      }
    }
    
    /// <summary>
    /// Prints the current selection, or the shown mail when the list panel is hidden. showPreview
    /// decides whether a preview is shown first.
    /// </summary>
    private void PrintMails(bool showPreview)
    {
      List<MailHeader> candidates = new List<MailHeader>();
      this.CollectSelectedMails((ICollection<MailHeader>) candidates);
      MailCollection cand = new MailCollection();
      cand.AddRange((IEnumerable<MailHeader>) candidates);
      new ActionPrintMail(cand) { ShowPreview = showPreview }.Run();
    }

    private void OnReplyClick(object sender, ItemClickEventArgs e)
    {
      MailHeader shownMail = this.GetShownMail();
      if (shownMail == null)
        return;
      // The false argument makes this a reply to the sender only; OnReplyAllClick passes true.
      new ActionReply(shownMail, false).Run();
    }

    private void OnReplyAllClick(object sender, ItemClickEventArgs e)
    {
      MailHeader shownMail = this.GetShownMail();
      if (shownMail == null)
        return;
      new ActionReply(shownMail, true).Run();
    }

    private void OnEditAndForwardClick(object sender, ItemClickEventArgs e)
    {
      new ActionEditAndForward(this.GetShownMail()).Run();
    }

    private void OnForwardSelectedClick(object sender, ItemClickEventArgs e)
    {
      MailHeader shownMail = this.GetShownMail();
      if (shownMail == null)
        return;
      new ActionEditAndForward(shownMail).Run();
    }

    private void OnDeleteClick(object sender, ItemClickEventArgs e)
    {
      this.DeleteSelectedMails(true);
    }

    /// <summary>
    /// Does nothing while the DeleteMailEnabled setting is off, whether the request comes from the
    /// ribbon or from the mail list.
    /// </summary>
    private void DeleteSelectedMails(bool useRecycle)
    {
      if (!AppContext.Settings.DeleteMailEnabled)
        return;
      List<MailHeader> candidates = new List<MailHeader>();
      this.CollectSelectedMails((ICollection<MailHeader>) candidates);
      this.DeleteMails(candidates.ToArray(), useRecycle);
    }

    private void OnOpenExternalClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        Process.Start(StringTable.GetExternalLink());
      }
      catch (Exception ex)
      {
        // A failure to start the process is traced with notification at error level instead of
        // being thrown to the caller.
        Tracer.TraceException(ex, true, ErrorLevel.error);
      }
    }

    private void OnAboutClick(object sender, ItemClickEventArgs e)
    {
      new AboutForm().ShowDialog((IWin32Window) this);
    }

    private void OnSupportPageClick(object sender, ItemClickEventArgs e)
    {
      BaseForm.GotoURL(StringTable.GetSupportPageUrl());
    }

    private void OnRunWizardClick(object sender, ItemClickEventArgs e)
    {
      new RegistrationAction().Run();
      // Registration can change the license, so the buy item's state is refreshed afterwards.
      this.UpdateJobButtonState();
    }

    internal void UpdateJobButtonState()
    {
      // buyNowItem is enabled whenever the license status, converted to int, is nonzero.
      this.buyNowItem.Enabled = (int) LicenseManager.GetStatus() != 0;
    }

    private void OnHomepageClick(object sender, ItemClickEventArgs e)
    {
      BaseForm.GotoURL(StringTable.GetText150());
    }

    private void OnStartLoggingClick(object sender, ItemClickEventArgs e)
    {
      using OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.Filter = Localizer.FrmMain__BarItem_StartLogging_ItemClick_Text_Files___txt_All_Files____;
      // The suggested file name is the assembly's product name plus a log suffix; if the assembly
      // has no product attribute, a fixed default name is used.
      if (Assembly.GetExecutingAssembly().GetCustomAttributes(typeof (AssemblyProductAttribute), false).Length == 0)
        openFileDialog.FileName = StringTable.GetDefaultLogFileName();
      else
        openFileDialog.FileName = ((AssemblyProductAttribute) Assembly.GetExecutingAssembly().GetCustomAttributes(typeof (AssemblyProductAttribute), false)[0]).Product + StringTable.GetLogFileSuffix();
      openFileDialog.Multiselect = false;
      // CheckFileExists is false, so the user can name a log file that does not exist yet.
      openFileDialog.CheckFileExists = false;
      if (DialogResult.OK != openFileDialog.ShowDialog((IWin32Window) Zaltenor.Toys.Context.MainForm))
        return;
      // The chosen path is kept in lastSearchText, which OnOpenLogClick later opens.
      this.lastSearchText = openFileDialog.FileName;
      Tracer.LogFile = openFileDialog.FileName;
      Zaltenor.Toys.Log.LogInformationEvent += new Zaltenor.Toys.Log.LogDelegate(this.LogInfoMessage);
      Zaltenor.Toys.Log.LogWarningEvent += new Zaltenor.Toys.Log.LogDelegate(this.LogWarningMessage);
      Zaltenor.Toys.Log.LogErrorEvent += new Zaltenor.Toys.Log.LogDelegate(this.LogDebugMessage);
      // Disabling the start item after subscribing keeps a second click from adding the three log
      // handlers again.
      e.Item.Enabled = false;
      this.loggingCheckItem.Checked = true;
      this.openLogFileItem.Enabled = true;
    }

    /// <summary>
    /// Tracer.LogFile is set before these handlers are subscribed, so each message goes to the
    /// chosen file with its prefix.
    /// </summary>
    private void LogDebugMessage(string t)
    {
      Tracer.TraceDebug(StringTable.GetErrorPrefix() + t);
    }

    private void LogWarningMessage(string t)
    {
      Tracer.TraceLine(StringTable.GetWarningPrefix() + t);
    }

    private void LogInfoMessage(string t)
    {
      Tracer.TraceLine(StringTable.GetInfoPrefix() + t);
    }

    private void OnOpenLogClick(object sender, ItemClickEventArgs e)
    {
      // The log is opened only after a path other than the empty string has been stored.
      if (!(this.lastSearchText != string.Empty))
        return;
      try
      {
        ShellExecute.Open(this.lastSearchText);
      }
      catch (Exception ex)
      {
        Tracer.TraceException(ex, true, ErrorLevel.error);
      }
    }

    private void OnSettingsClick(object sender, BackstageViewItemEventArgs e)
    {
      SettingsForm.Show();
    }
    
    private void OnRestoreDefaultsClick(object sender, ItemClickEventArgs e)
    {
      if (NotifyBox.ShowQuestion(Localizer.ExportProfile_ConfirmRestoreDefaults, MessageBoxButtons.YesNo) == DialogResult.No)
        return;
      // If deleting the config file throws, reloading and the profile list refresh are skipped,
      // and a warning goes to the restore log.
      using (Zaltenor.Toys.Log log = new Zaltenor.Toys.Log(StringTable.GetRestoreDefaultsLogName()))
      {
        try
        {
          File.Delete(ExportManager.ConfigPath);
          ExportManager.ReloadProfiles();
          this.LoadExportProfiles();
        }
        catch (Exception ex)
        {
          log.Warning(StringTable.GetRestoreDefaultsFailed(), ex);
        }
      }
    }
    
    /// <summary>
    /// The selection is fetched asynchronously, then the export runs back on the UI context after
    /// the await.
    /// </summary>
    private async void OnBackgroundActionClick(object sender, ItemClickEventArgs e)
    {
      List<MailHeader> candidates = await this.GetSelectedMailsAsync();
      this.ExportMails(candidates);
    }
    
    private void ExportMails(List<MailHeader> candidates)
    {
      ExportContext context = new ExportContext();
      context.Headers = candidates;
      context.Owner = this;
      // Returns quietly for a null or empty header list, so no progress form is shown.
      if (context.Headers == null || context.Headers.Count <= 0)
        return;
      ExportRun run = new ExportRun();
      run.Capture = context;
      run.Profile = (ExportProfile) null;
      if (!string.IsNullOrEmpty(this.GetSelectedProfileName()))
        run.Profile = ExportManager.GetProfile(this.GetSelectedProfileName());
      // A missing or unknown selected profile name stops the export with an ErrorException whose
      // message ends with that name.
      if (run.Profile == null)
        throw new ErrorException(Localizer.FrmMain__BarItem_ExportMail_ItemClick_Export_engine_initialization_error__Unable_to_find_profile_ + this.GetSelectedProfileName());
      // The headers are normalized in place on the run's capture before the export is scheduled.
      ListUtility.Normalize<MailHeader>(ref run.Capture.Headers);
      // The progress form is given run.ScheduleExport as its work. It allows cancelling, shows
      // without delay, and is opened modally over Context.MainForm.
      ProgressForm progressForm = this.ShowProgressForm(Localizer.Action_ExportMails_Progress, new Action(run.ScheduleExport));
      progressForm.CancelEnabled = true;
      progressForm.Delayed = false;
      progressForm.Cancel += new EventHandler<CancelOperationKeepProgressFormEventArgs>(this.OnExportCancelRequested);
      ((BaseForm) progressForm).ShowDialog((IWin32Window) Zaltenor.Toys.Context.MainForm);
    }

    private void DisablePdfButtons()
    {
      this.exportAddToPdfItem.Enabled = false;
      this.deleteMailButton.Enabled = false;
    }

    private void EnablePdfButtons()
    {
      this.exportAddToPdfItem.Enabled = true;
      this.deleteMailButton.Enabled = true;
    }

    /// <summary>
    /// Hides and disposes the tracked progress form and clears the field. Any exception is
    /// swallowed, and the field is cleared only when Hide and Dispose both succeed.
    /// </summary>
    private void CloseProgressForm()
    {
      if (this.progressDialog == null)
        return;
      try
      {
        ((Control) this.progressDialog).Hide();
        ((Component) this.progressDialog).Dispose();
        this.progressDialog = (ProgressForm) null;
      }
      catch
      {
      }
    }

    /// <summary>
    /// An earlier progress form is closed first, so progressDialog always refers to the latest one.
    /// </summary>
    private ProgressForm ShowProgressForm(string caption, System.Action toRun)
    {
      this.CloseProgressForm();
      this.progressDialog = new ProgressForm(caption, toRun);
      ((Form) this.progressDialog).ShowInTaskbar = false;
      return this.progressDialog;
    }
    
    /// <summary>
    /// Setting Cancel on the args and supplying the canceling texts goes with stopping the current
    /// job.
    /// </summary>
    private void OnExportCancelRequested(object sender, CancelOperationKeepProgressFormEventArgs e)
    {
      ((CancelEventArgs) e).Cancel = true;
      e.CancelingText = Localizer.CancelingExportPleaseWait;
      e.CancelingTitle = Localizer.CancelingExport;
      this.CancelCurrentJob();
    }

    /// <summary>
    /// Writes the message line first, then the exception, which is reported with the given notify
    /// flag and level.
    /// </summary>
    internal static void LogException(string message, Exception exception, bool notify, ErrorLevel level)
    {
      Tracer.TraceLine(message);
      Tracer.TraceException(exception, notify, level);
    }
    
    /// <summary>
    /// Runs on the worker thread. An argument that is not an IJob ends the work with a null Result.
    /// </summary>
    private void OnJobDoWork(object sender, DoWorkEventArgs e)
    {
      if (!(e.Argument is IJob))
        return;
      BackgroundWorker reportChanges = sender as BackgroundWorker;
      IJob iJob = e.Argument as IJob;
      // Result is set only when Run reports success, so a failed or stopped job completes with a
      // null Result and OnJobCompleted only closes the progress dialog and resets the status.
      if (!iJob.Run(reportChanges))
        return;
      e.Result = iJob;
    }
    
    /// <summary>
    /// Runs on the UI thread and dispatches on the type of UserState; a null state is ignored.
    /// </summary>
    private void OnJobProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      if (e.UserState == null)
        return;
      switch (e.UserState)
      {
        // A string becomes the status text, with ProgressPercentage shown as a step out of 100.
        // For example, 40 shows 40 of 100.
        case string _:
          this.StatusActionText = e.UserState as string;
          this.StatusActionImage = LocalizedResources.Image04();
          ((IViewerStatus) this).SetProgressStatus(100L, (long) e.ProgressPercentage);
          return;
        // A batch of headers is copied into the viewer's mail list, then the batch list is
        // emptied.
        case List<MailHeader> _:
          List<MailHeader> mailHeaderList = e.UserState as List<MailHeader>;
          AppContext.Viewer.MailList.Add(mailHeaderList.ToArray());
          mailHeaderList.Clear();
          return;
        // Marks the Mail ribbon status as enumeration in progress and redraws the status message.
        case LimittedMailEnumerationProgressData _:
          this.GetMailRibbon().MessageCase = IdentifyingMailsMessageCase.EnumerationInProgress;
          this.GetMailRibbon().UpdateStatusMessage();
          return;
        // Stores the total mail count on the Mail ribbon and switches its message to the
        // total-obtained case.
        case EnumerationTotalObtainedData _:
          EnumerationTotalObtainedData obtainedData = e.UserState as EnumerationTotalObtainedData;
          this.GetMailRibbon().MessageCase = IdentifyingMailsMessageCase.TotalObtained;
          this.GetMailRibbon().Total = obtainedData.TotalEmails;
          this.GetMailRibbon().UpdateStatusMessage();
          return;
        // Detailed status updates the status bar and the progress dialog. This expects
        // progressDialog to have been created by ShowProgressForm.
        case ProgressStatusEventArgs _:
          ProgressStatusEventArgs userState2 = e.UserState as ProgressStatusEventArgs;
          this.StatusActionText = userState2.Status.Text;
          this.StatusActionImage = LocalizedResources.Image04();
          ((IViewerStatus) this).SetProgressStatus(userState2.Status.Total, userState2.Status.Step);
          this.progressDialog.Progress(userState2.Status);
          return;
        default:
          return;
      }
    }
    
    private void OnJobCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Completion events from a worker other than the current indexWorker are ignored, such as
      // one replaced by a newer StartJob.
      if (sender != this.indexWorker)
        return;
      if (e.Error == null && e.Result is OpenFolder)
      {
        OpenFolder result = e.Result as OpenFolder;
        Log.Error(StringTable.GetMailListUpdating());
        IMailTable mailList = AppContext.Viewer.MailList;
        // The enumerated headers are added between Begin and Commit as a single batch.
        mailList.Begin();
        mailList.Add(result.headerList.ToArray());
        mailList.Commit();
        Log.Error(StringTable.GetMailListUpdated());
        this.StatusActionText = string.Empty;
        this.StatusActionImage = null;
        this.cancelJobButton.Enabled = false;
        // When the folder job asks for it, the first message of FirstFile is read, wrapped, and
        // opened in a separate window if one was found.
        if (result.OpenFile)
        {
          List<MailHeader> mailHeaderList = new List<MailHeader>();
          MailHeader mailHeader = (MailHeader) null;
          using (IReader reader = ReaderFactory.GetReader(result.FirstFile))
          {
            mailHeader = MessageToMailHeader.Wrap(((IEnumerable<MailDex.Lib.Messaging.Message>) reader.ReadMessages(reader.RootFolder, true)).FirstOrDefault<MailDex.Lib.Messaging.Message>(), result.FirstFile);
            reader.Close();
          }
          if (mailHeader != null)
            mailHeaderList.Add(mailHeader);
          if (mailHeaderList.Count == 1)
            new ActionOpenSeparate(mailHeaderList[0]).Run();
        }
        ((IViewerStatus) this).SetProgressStatus(100L, 100L);
      }
      else
      {
        // An error is traced. A non-null result that is not an ExportJob returns without changing
        // anything. An error, a null result, or an ExportJob closes the progress form and resets
        // the status bar.
        if (e.Error != null)
          Tracer.TraceException(e.Error, true, ErrorLevel.error);
        else if (e.Result != null && !(e.Result is ExportJob))
          return;
        this.CloseProgressForm();
        ((IViewerStatus) this).SetProgressStatus(1L, 1L);
        this.StatusActionText = string.Empty;
        this.StatusActionImage = null;
      }
    }

    /// <summary>
    /// Resets the mail list to just the welcome message when that file exists and the list is empty
    /// after clearing.
    /// </summary>
    private void LoadWelcomeEmail()
    {
      Log.Debug(StringTable.GetWelcomeLoadStart());
      // Begin and Commit are called on every path, whether or not the welcome message is loaded.
      this.MailList.Begin();
      ((ICollection<MailHeader>) this.MailList).Clear();
      Log.Debug(string.Format(StringTable.GetWelcomeLoadFormat(), ((ICollection<MailHeader>) this.MailList).Count, AppContext.WelcomeEmailFile, File.Exists(AppContext.WelcomeEmailFile)));
      if (((ICollection<MailHeader>) this.MailList).Count < 1 && File.Exists(AppContext.WelcomeEmailFile))
      {
        Log.Debug(StringTable.GetWelcomeLoading());
        using (IReader reader = ReaderFactory.GetReader(AppContext.WelcomeEmailFile, MailContainerType.PstFile))
        {
          // The welcome file is opened as a PST container and the message read with an
          // empty-string identifier is wrapped as a header.
          MailHeader wrap = MessageToMailHeader.Wrap(reader.ReadMessage(string.Empty), AppContext.WelcomeEmailFile);
          ((ICollection<MailHeader>) this.MailList).Add(wrap);
        }
        ((IViewerStatus) this).SetProgressStatus(1L, 1L);
        // The Mail ribbon is told that exactly one mail was found.
        this.GetMailRibbon().MessageCase = IdentifyingMailsMessageCase.TotalObtained;
        this.GetMailRibbon().Total = 1;
        this.GetMailRibbon().UpdateStatusMessage();
      }
      this.MailList.Commit();
      Log.Debug(StringTable.GetWelcomeLoadDone());
    }

    /// <summary>
    /// Scheduling goes straight to StartJob, so a new job replaces and stops any job still held.
    /// </summary>
    public void ScheduleJob(IJob job)
    {
      this.StartJob(job);
    }

    private void StartJob(IJob job)
    {
      // The previous worker is disposed first, which also stops the current job through
      // CancelCurrentJob.
      this.DisposeWorker();
      BackgroundWorker backgroundWorker = new BackgroundWorker();
      backgroundWorker.WorkerReportsProgress = true;
      backgroundWorker.WorkerSupportsCancellation = true;
      backgroundWorker.DoWork += new DoWorkEventHandler(this.OnJobDoWork);
      backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.OnJobProgressChanged);
      backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnJobCompleted);
      this.indexWorker = backgroundWorker;
      // currentJob is stored before the worker starts, so a stop request made right away can reach
      // it.
      this.currentJob = job;
      this.indexWorker.RunWorkerAsync(job);
      this.cancelJobButton.Enabled = true;
    }

    /// <summary>
    /// Stops the current job before disposing the worker, then clears the field so the next
    /// StartJob builds a new one.
    /// </summary>
    private void DisposeWorker()
    {
      if (this.indexWorker == null)
        return;
      this.CancelCurrentJob();
      this.indexWorker.Dispose();
      this.indexWorker = (BackgroundWorker) null;
    }

    /// <summary>
    /// Stops and forgets the job, then asks the worker to cancel. Both steps are needed because
    /// OnJobDoWork does not check CancellationPending itself.
    /// </summary>
    private void CancelCurrentJob()
    {
      if (this.currentJob != null)
      {
        this.currentJob.Stop();
        this.currentJob = (IJob) null;
      }
      this.indexWorker.CancelAsync();
    }

    private void OnStopJobClick(object sender, ItemClickEventArgs e)
    {
      this.CancelCurrentJob();
      // Also stops the running Action, so the stop button covers both background jobs and actions.
      ActionManager.StopCurrent();
      this.cancelJobButton.Enabled = false;
    }

    private void SubscribeVisibilityChanged()
    {
      ((Control) this.GetMailRibbon()).VisibleChanged += new EventHandler(this.OnMailPanelVisibleChanged);
    }

    internal MailHeader GetShownMail()
    {
      return this.ShownMail;
    }

    /// <summary>
    /// Uses the grid selection count while the mail panel is visible; otherwise 1 when a mail is
    /// shown and 0 when none is.
    /// </summary>
    private int GetSelectionCount()
    {
      int num = 0;
      if (this.GetMailRibbon().Visible)
        num = this.GetMailRibbon().SelectionCount;
      else
        num = this.ShownMail != null ? 1 : 0;
      return num;
    }

    /// <summary>
    /// Appends to the given collection. With the panel hidden it adds only ShownMail, or nothing
    /// when that is null.
    /// </summary>
    private void CollectSelectedMails(ICollection<MailHeader> coll)
    {
      if (this.GetMailRibbon().Visible)
      {
        this.GetMailRibbon().SelectionCollect(coll);
      }
      else
      {
        if (this.ShownMail == null)
          return;
        coll.Add(this.ShownMail);
      }
    }

    private void ClearMailSelection()
    {
      this.GetMailRibbon().ClearSelection();
    }

    private void OnMailPanelVisibleChanged(object sender, EventArgs e)
    {
    }
    
    private void OnFileAssociationsClick(object sender, BackstageViewItemEventArgs e)
    {
      new FileAssocSettings(false).ShowDialog((IWin32Window) Zaltenor.Toys.Context.MainForm);
    }
    
    private void OnExitBackstageClick(object sender, BackstageViewItemEventArgs e)
    {
      bool flag = false;
      bool onlyCheck = MailIndexer.ProjectManagement.ProjectManager.Instance.Projects.Any<MailIndexer.ProjectManagement.Project>(ProjectFilters.Instance.IsIndexingInProgressOther);
      this.ConfirmExit(onlyCheck, ref flag);
      if (flag)
        return;
      ((Form) this).Close();
    }
    
    private void OnEditProfileClick(object sender, ItemClickEventArgs e)
    {
      ExportProfileEditor2 exportProfileEditor2 = new ExportProfileEditor2();
      exportProfileEditor2.CurrentProfile = this.GetExportProfile();
      ((Control) exportProfileEditor2).Text = Localizer.ExportProfile_Edit_ToolTip;
      // Nothing is saved unless the dialog returns OK and an active export profile exists.
      if (ExportAdvancedForm.ShowUserControl((UserControl) exportProfileEditor2, ((Control) exportProfileEditor2).Text, (IWin32Window) this, Zaltenor.Export.Localizer.Button_OK, Zaltenor.Export.Localizer.Button_Cancel) != DialogResult.OK || this.GetExportProfile() == null)
        return;
      ExportProfile currentExportProfile = this.GetExportProfile();
      // The name still shown in the combo box is read before saving, so it can be compared with
      // the profile's name afterwards.
      string name = this.GetSelectedProfileName();
      ExportManager.SaveProfile(currentExportProfile);
      // After a rename, the old profile is deleted and its combo slot and edit value take the new
      // name. For example, renaming A to B saves B, deletes A, and shows B in A's slot.
      if (this.GetExportProfile().Name != name)
      {
        ExportManager.DeleteProfile(name);
        this.GetProfileComboBox().Items[this.GetSelectedProfileIndex()] = currentExportProfile.Name;
        this.exportProfileEdit.EditValue = currentExportProfile.Name;
      }
    }
    
    private void OnNewProfileClick(object sender, ItemClickEventArgs e)
    {
      WizardEditProfile wizardEditProfile = new WizardEditProfile();
      ((Form) wizardEditProfile).StartPosition = FormStartPosition.CenterParent;
      if (((BaseForm) wizardEditProfile).ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      ExportProfile profile = wizardEditProfile.CurrentProfile;
      // Items.Add returns the index of the new entry, which is then used to select it.
      int num = this.GetProfileComboBox().Items.Add(profile.Name);
      // The added profile, including the first one in an empty list, is set as the edit value.
      if (num >= 0)
        this.exportProfileEdit.EditValue = this.GetProfileComboBox().Items[num];
      // The profile is saved and also becomes the active profile that GetExportProfile returns.
      ExportManager.SaveProfile(profile);
      this.SetExportProfile(profile);
    }
  }
}
