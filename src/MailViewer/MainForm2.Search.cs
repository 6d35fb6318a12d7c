/*
 * Handles the search and results side of the main viewer form: ribbon and backstage handlers for
 * export profiles, printing, updates and the search box, plus reactions to project-tree selection
 * and finished indexing. A tree selection flows into RefreshSelectionAsync, which takes one of
 * five paths: the indexing notice, an advanced-search result, a quick query from the search box, a
 * plain listing of the selected item, or the welcome message. Progress reports from those runs
 * come back through DisplayResults, which fills the mail table and sets the ribbon's display mode
 * and total. The search and advanced-search cancellation sources are shared fields, and replacing
 * either one cancels and disposes the old source. The Show…State methods keep currentViewMode and
 * the status label in step, so UpdateStatusText can rebuild the label from the mode alone.
 */
namespace MailViewer
{
    using App.Localization;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraEditors.Repository;
    using MailDex.Lib.Readers;
    using Zaltenor.Export;
    using Zaltenor.Forms;
    using Zaltenor.Mail;
    using Zaltenor.MV;
    using Zaltenor.MV.Actions;
    using Zaltenor.MV.Interfaces;
    using Zaltenor.MV.Jobs;
    using Zaltenor.MV.Mail;
    using Zaltenor.MV.Ribbon;
    using Zaltenor.Toys;
    using Licensing;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Localizer = Zaltenor.MV.Localizer;

    internal partial class MainForm2 : RibbonBaseForm, IViewerStatus, IViewer, IAppModule
    {
        private void DeleteProfileClick(object sender, ItemClickEventArgs e)
        {
            // With no current profile the name is empty, but the confirmation question is still
            // shown with that empty name.
            var name = this.GetExportProfile() != null ? this.GetExportProfile().Name : string.Empty;

            if (NotifyBox.ShowQuestion(Localizer.ExportProfile_ConfirmDeleteProfile + StringTable.GetText51() + name + StringTable.GetText51() + Localizer.ExportProfile_Profile + StringTable.GetText1863(), MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            if (this.GetExportProfile() != null)
            {
                // The combo index is read before the item is removed, so it still points at the
                // deleted profile's entry.
                var i = this.GetSelectedProfileIndex();
                this.GetSelectedProfileName();
                this.GetProfileComboBox().Items.RemoveAt(i);
                ExportManager.DeleteProfile(this.GetExportProfile().Name);
                this.SetExportProfile(null);
                // Picks the entry to select next. If entries remain, i is reset to 0. For example,
                // deleting index 2 of three entries gives i = 1, then i = 0 because two entries
                // remain. Deleting the only entry at index 0 gives i = -1 and takes the fallback
                // below.
                i--;
                if (this.GetProfileComboBox().Items.Count > 0)
                {
                    i = 0;
                }

                if (i >= 0)
                {
                    // Selecting by index and then by the name read back from the combo loads that
                    // profile as the current export profile.
                    this.SelectProfileIndex(i);
                    var item = this.GetSelectedProfileName();
                    this.SelectProfileByName(item);
                    return;
                }

                // With the list empty, an empty name is passed. If that still produces a current
                // profile, the profile is added back to the combo, selected and saved, so the list
                // is not left empty.
                this.SelectProfileByName(string.Empty);
                if (this.GetExportProfile() != null)
                {
                    i = this.GetProfileComboBox().Items.Add(this.GetExportProfile().Name);
                    this.SelectProfileIndex(i);
                    ExportManager.SaveProfile(this.GetExportProfile());
                }
            }
        }

        private void PlainTextBodyClick(object sender, ItemClickEventArgs e)
        {
            // The setting mirrors the toggle's Down state. The open message is then re-rendered so
            // the change shows at once.
            Zaltenor.MV.AppContext.Settings.UsePlainTextBody = downButtonItem.Down;
            this.GetMailRibbon().RefreshMessage();
        }

        private void CheckUpdatesClick(object sender, ItemClickEventArgs e)
        {
            Zaltenor.MV.Updater.CheckNow();
        }

        private void ConfigureUpdaterClick(object sender, ItemClickEventArgs e)
        {
            Zaltenor.MV.Updater.Configure();
        }

        private void PrintGridClick(object sender, BackstageViewItemEventArgs e)
        {
            // The subject-selection dialog is created on first use and kept in a field, so later
            // print requests reuse it and its last choices.
            if (printSubjectDialog == null)
            {
                printSubjectDialog = new Zaltenor.MV.Forms.DialogPrintSubjectSelection();
            }

            if (printSubjectDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Table style prints the grid as it is shown. Otherwise PrintMails(false) prints
                // the mails themselves. The preview handler below uses the same choice with
                // preview set to true.
                if (printSubjectDialog.PrintTableStyle)
                {
                    this.GetMailRibbon().PrintGrid();
                }
                else
                {
                    this.PrintMails(false);
                }
            }
        }

        private void PrintPreviewClick(object sender, BackstageViewItemEventArgs e)
        {
            if (printSubjectDialog == null)
            {
                printSubjectDialog = new Zaltenor.MV.Forms.DialogPrintSubjectSelection();
            }

            if (printSubjectDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                if (printSubjectDialog.PrintTableStyle)
                {
                    this.GetMailRibbon().ShowGridPrintPreview();
                }
                else
                {
                    this.PrintMails(true);
                }
            }
        }

        private void OpenIndexedMessage(object sender, MailIndexer.UI.IndexingErrorDisplayWrapper error)
        {
            // Entries flagged as mail item read errors are not opened. Only the other errors point
            // at a message that can be reopened.
            if (error.IsMailItemReadError)
            {
                return;
            }

            // The reader is disposed when the block ends. The message is wrapped as a header
            // together with the reader's file path before the separate viewer is started.
            using (IReader reader = ReaderFactory.GetReader(error.FileFullPath))
            {
                var msg = reader.ReadMessage(error.MessageID);
                if (msg != null)
                {
                    new ActionOpenSeparate(MessageToMailHeader.Wrap(msg, reader.FilePath)).Run();
                }
            }
        }

        private void ResultsTabChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
        }

        private void ResultsTabChanging(object sender, DevExpress.XtraTab.TabPageChangingEventArgs e)
        {
            // Any video in the attachment reader is stopped, and the ribbon search is hidden,
            // before the tab switch goes ahead.
            this.readerHost.StopVideo();

            this.GetMailRibbon().HideSearch();
            // isInitialized is true only while the zoom editor is written, and is reset right
            // after.
            isInitialized = true;
            if (e.Page == this.attachmentsTab)
            {
                // The zoom editor shows the factor times ten. For example, a factor of 1.5 is
                // shown as 15. The value comes from the reader host on the attachments tab and
                // from the mail ribbon elsewhere.
                this.zoomEditItem.EditValue = this.readerHost.GetZoomFactor() * 10d;
            }
            else
            {
                this.zoomEditItem.EditValue = this.GetMailRibbon().ZoomFactor * 10d;
            }
            isInitialized = false;
        }

        private async void ProjectNodeSelected(object sender, MailIndexer.UI.NodeSelectedEventArgs e)
        {
            // The subfolder option is stored and saved before the null check, so it persists even
            // when nothing is selected.
            Zaltenor.MV.AppContext.Settings.IncludeMailFolderSubfolders = projectsTree.IncludeMailFolderSubfolders;
            Zaltenor.MV.AppContext.Settings.Save();

            if (projectsTree.Selection == null)
            {
                return;
            }

            // e.Subject, not the tree's Selection, is the item that gets refreshed.
            await this.RefreshSelectionAsync(e.Subject);
        }

        private async void OnIndexingComplete(object sender, MailIndexer.Operation operation)
        {
            // Nothing is refreshed while the host application is closing.
            if (projectsTree.HostAppClosing)
            {
                return;
            }

            // Returns unless the finished operation concerns what is selected. That holds when the
            // selection is a Project that owns the operation's resource, a FileResource equal to
            // the tree's Resource, or a DirectoryResource whose Parent equals the tree's Resource.
            // The cast in the first clause runs only when the selection is a Project.
            if ((!(projectsTree.Selection is MailIndexer.ProjectManagement.Project) || ((MailIndexer.Indexing.Resources.Resource)operation.Resource).Project != projectsTree.Selection)
                && !(projectsTree.Selection is MailIndexer.Indexing.Resources.FileResource && operation.Resource == projectsTree.Resource)
                && !(projectsTree.Selection is MailIndexer.Indexing.Resources.DirectoryResource && ((MailIndexer.Indexing.Resources.Resource)operation.Resource).Parent == projectsTree.Resource))
            {
                return;
            }

            // Even a matching operation is ignored while indexing of the selected project,
            // directory or file is still running. Only the last completion triggers a refresh.
            var projectInProgress = false;

            if (projectsTree.Selection is MailIndexer.ProjectManagement.Project project)
            {
                projectInProgress = project.ProjectStatus.IndexingInProgress;
            }
            else if (projectsTree.Selection is MailIndexer.Indexing.Resources.DirectoryResource dir)
            {
                projectInProgress = dir.DirectoryStatus.IndexingInProgress;
            }
            else if (projectsTree.Selection is MailIndexer.Indexing.Resources.FileResource file)
            {
                projectInProgress = file.Status == MailIndexer.Indexing.IndexingStatus.INDEXING;
            }

            if (projectInProgress)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                // Off the UI thread, the viewState delegate is posted to the form with the current
                // selection, and this call ends there.
                this.BeginInvoke(this.viewState, projectsTree.Selection);
                return;
            }

            await this.RefreshSelectionAsync(projectsTree.Selection);
        }

        private async Task RefreshSelectionAsync(object item)
        {
            // While the item, or a mail folder's file, is still being indexed, no results are
            // loaded. The quick-search token is renewed and the indexing notice is shown instead.
            if ((item is MailIndexer.Indexing.Resources.MailFolder && (item as MailIndexer.Indexing.Resources.MailFolder).FileResource.Status == MailIndexer.Indexing.IndexingStatus.INDEXING) ||
                (item is MailIndexer.Indexing.Resources.FileResource file && file.Status == MailIndexer.Indexing.IndexingStatus.INDEXING) ||
                (item is MailIndexer.Indexing.Resources.DirectoryResource dir && dir.DirectoryStatus.IndexingInProgress) ||
                (item is MailIndexer.ProjectManagement.Project proj && proj.ProjectStatus.IndexingInProgress))
            {
                this.ResetSearchCancellation();

                this.ShowIndexingState();
                return;
            }

            // The table is cleared and the ribbon shows "no results" before any search runs, so a
            // search that returns nothing leaves that state in place.
            this.MailList.Clear();
            this.ShowResultsState();
            this.ResetProgressVisibility();
            this.ShowNoResults();

            // An active advanced search takes priority over the text in the search box.
            if (projectsAndSearch.AdvacedSearchActive)
            {
                await this.ShowResultsAsync(item);
                return;
            }

            // Non-blank search text runs a query scoped to the item. Indexed items with no text
            // get ClearSelectionAsync. Anything else, including null, shows the welcome mail.
            if (this.searchEditItem.EditValue != null && !string.IsNullOrWhiteSpace(this.searchEditItem.EditValue.ToString()))
            {
                await this.RunQueryAsync(item);
            }
            else if (item is MailIndexer.Indexing.Resources.FileResource || item is MailIndexer.Indexing.Resources.MailFolder || item is MailIndexer.ProjectManagement.Project || item is MailIndexer.Indexing.Resources.DirectoryResource)
            {
                await this.ClearSelectionAsync(item);
            }
            else
            {
                this.ResetSearchCancellation();
                this.LoadWelcomeEmail();
            }
        }

        private void ResetSearchCancellation()
        {
            // The old source is cancelled before it is disposed. Cancel(true) lets the first
            // exception thrown by a registered callback propagate at once. Afterwards the field
            // always holds a new, uncancelled source.
            if (searchCancellation != null)
            {
                searchCancellation.Cancel(true);
                searchCancellation.Dispose();
                searchCancellation = null;
            }

            searchCancellation = new CancellationTokenSource();
        }

        private void ResetAdvancedCancellation()
        {
            // Same pattern as ResetSearchCancellation, but for the advanced-search source.
            if (advancedSearchCancellation != null)
            {
                advancedSearchCancellation.Cancel(true);
                advancedSearchCancellation.Dispose();
                advancedSearchCancellation = null;
            }

            advancedSearchCancellation = new CancellationTokenSource();
        }

        private void DisplayResults(ProgressReport report, IMailTable table, bool isSearch)
        {
            // All headers from the report are added inside one Begin/Commit pair on the table.
            table.Begin();
            table.Add(report.Headers.ToArray());
            table.Commit();

            var limit = Zaltenor.MV.AppContext.Settings.DisplayResultsLimit;
            // The number shown is capped at the display limit. For example, limit 500 and 1,200
            // processed gives 500 of Total. With 300 processed it gives 300.
            long shown = limit < report.Processed ? limit : report.Processed;
            this.SetProgressStatus(shown, report.Total);

            // The mode is "limited" only when processed exceeds the limit. Search runs use the
            // Results pair of modes, and plain listings use the All pair.
            ResultsDisplayMode mode;
            if (isSearch)
            {
                mode = limit < report.Processed ? ResultsDisplayMode.ResultsLimited : ResultsDisplayMode.Results;
            }
            else
            {
                mode = limit < report.Processed ? ResultsDisplayMode.AllLimited : ResultsDisplayMode.All;
            }

            this.GetMailRibbon().SetDisplayMode(mode);
            // The ribbon total is the full processed count, cast to int, not the capped number
            // shown.
            this.GetMailRibbon().Total = (int)report.Processed;
            this.GetMailRibbon().UpdateStatusMessage();
        }

        private void ShowNoResults()
        {
            // Sets the ribbon to NoResults with a zero total. ResetResultStatus sets None instead.
            this.GetMailRibbon().SetDisplayMode(ResultsDisplayMode.NoResults);
            this.GetMailRibbon().Total = 0;
            this.GetMailRibbon().UpdateStatusMessage();
        }

        private void OnEmptyButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
        }

        private void SuppressEnterKey(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Disable the annoying beep when pressing enter in the query form
            if (e.KeyCode == System.Windows.Forms.Keys.Enter && e.Modifiers == 0)
            {
                e.Handled = true;
            }
        }

        private void ToggleAdvancedSearch(object sender, ItemClickEventArgs e)
        {
            if (advancedSearchCheck.Checked)
            {
                this.projectsAndSearch.ShowSearch();
            }
            else
            {
                this.projectsAndSearch.HideSearch();
            }
        }

        private void QuerySearched(object sender, MailIndexer.UI.QuerySearchEventArgs e)
        {
            this.SearchGroupAsync(e.RootGroup);
        }

        private void SearchOutcomeAcknowledged(object sender, SearchOutcomeAcknowledgedEventArgs e)
        {
            // Limited is chosen only when the count equals the limit exactly. For example, with
            // limit 1,000, a count of 1,000 gives ResultsLimited and 999 gives Results.
            this.GetMailRibbon().SetDisplayMode(Zaltenor.MV.AppContext.Settings.DisplayResultsLimit == e.QueryIndexedResultData.Count ? ResultsDisplayMode.ResultsLimited : ResultsDisplayMode.Results);
            this.GetMailRibbon().Total = (int)e.QueryIndexedResultData.Count;
            this.GetMailRibbon().UpdateStatusMessage();
        }

        private void ResetResultStatus()
        {
            this.GetMailRibbon().SetDisplayMode(ResultsDisplayMode.None);
            this.GetMailRibbon().Total = 0;
            this.GetMailRibbon().UpdateStatusMessage();
        }

        private void ShowResultsTab(object sender, EventArgs e)
        {
            // The attachments tab is made visible and the reader host is activated whenever
            // results are finalised.
            attachmentsTab.PageVisible = true;
            readerHost.Activate();
        }

        private void RefreshOnActivated(object sender, EventArgs e)
        {
            // No search runs once the form is closing.
            if (isClosing)
            {
                return;
            }

            this.RunSearch();
        }

        private void SearchNowClick(object sender, ItemClickEventArgs e)
        {
            this.RunSearch();
        }

        private void ShowSearchDialogClick(object sender, ItemClickEventArgs e)
        {
            this.GetMailRibbon().ShowSearchDialog();
        }

        public void EnableSearchItems()
        {
            // Each item is hidden, its Enabled state is changed, and it is shown again. Both items
            // end visible whatever their earlier visibility.
            searchEditItem.Visibility = BarItemVisibility.Never;
            searchEditItem.Enabled = true;
            searchEditItem.Visibility = BarItemVisibility.Always;
            searchButtonItem.Visibility = BarItemVisibility.Never;
            searchButtonItem.Enabled = true;
            searchButtonItem.Visibility = BarItemVisibility.Always;
        }

        public void DisableSearchItems()
        {
            searchEditItem.Visibility = BarItemVisibility.Never;
            searchEditItem.Enabled = false;
            searchEditItem.Visibility = BarItemVisibility.Always;
            searchButtonItem.Visibility = BarItemVisibility.Never;
            searchButtonItem.Enabled = false;
            searchButtonItem.Visibility = BarItemVisibility.Always;
        }

        public void LoadSearchHistory()
        {
            // Saved entries are appended to the combo's existing items. A null or empty history
            // leaves them as they are.
            if (Zaltenor.MV.AppContext.Settings.SearchHistory != null && Zaltenor.MV.AppContext.Settings.SearchHistory.Count > 0)
            {
                (searchEditItem.Edit as RepositoryItemComboBox).Items.AddRange(Zaltenor.MV.AppContext.Settings.SearchHistory);
            }
        }

        public void SaveSearchHistory()
        {
            // A missing history collection is created first. It is then rebuilt from scratch so it
            // matches the combo list, in order.
            if (Zaltenor.MV.AppContext.Settings.SearchHistory == null)
            {
                Zaltenor.MV.AppContext.Settings.SearchHistory = new System.Collections.Specialized.StringCollection();
            }

            Zaltenor.MV.AppContext.Settings.SearchHistory.Clear();
            RepositoryItemComboBox current = (searchEditItem.Edit as RepositoryItemComboBox);
            for (int i = 0; i < current.Properties.Items.Count; i++)
            {
                // The "as string" cast stores null for any item that is not a string.
                Zaltenor.MV.AppContext.Settings.SearchHistory.Add(current.Properties.Items[i] as string);
            }
        }

        public void AddSearchHistoryEntry(string text)
        {
            // Null or empty text is never recorded.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            RepositoryItemComboBox items = (searchEditItem.Edit as RepositoryItemComboBox);
            // An entry already in the list is left in its current position and not moved to the
            // top.
            if (items.Items.Contains(text))
            {
                isClosing = true;
                isClosing = false;

                return;
            }

            // New entries go to the top, and the list is trimmed from the bottom to at most ten.
            // For example, adding to a full list of ten gives eleven, and the oldest is then
            // removed.
            items.Items.Insert(0, text);
            while (items.Items.Count > 10)
            {
                items.Items.RemoveAt(items.Items.Count - 1);
            }

            isClosing = true;
            isClosing = false;
        }

        private void ResetSearchOnLeave(object sender, EventArgs e)
        {
            // Leaving restores the quick-search items and unticks advanced search. If advanced
            // results were on screen, they are replaced by a quick search or a plain listing of
            // the tree selection.
            this.EnableSearchItems();
            advancedSearchCheck.Checked = false;
            if (advancedResultsShown)
            {
                if (this.searchEditItem.EditValue != null && !string.IsNullOrWhiteSpace(this.searchEditItem.EditValue.ToString()))
                {
                    this.RunSearch();
                }
                else
                {
                    this.ClearSelectionAsync(projectsTree.Selection);
                }
            }

            // The flag is cleared on every leave, whether or not advanced results were shown.
            advancedResultsShown = false;
        }

        private void ApplyQueryFormResult(object sender, EventArgs e)
        {
            // The quick-search items stay disabled while the query form's result is applied. An
            // empty root group disables them without starting a search.
            this.DisableSearchItems();
            if (!queryForm.RootGroup.IsEmpty)
            {
                this.SearchGroupAsync(queryForm.RootGroup);
            }
        }

        public void ShowNoResultsState()
        {
            // Each Show…State method sets the mode and its label together and swaps the status
            // panel in place of the results tabs.
            this.currentViewMode = ResultsState.NoSearchResults;
            this.statusLabel.Text = Localizer.NoSearchResults;
            this.contentPanel.Visible = true;
            this.contentTabs.Visible = false;
        }

        public void ShowEmptyProjectState()
        {
            this.currentViewMode = ResultsState.ProjectEmpty;
            this.statusLabel.Text = Localizer.ProjectEmpty;
            this.contentPanel.Visible = true;
            this.contentTabs.Visible = false;
        }

        public void ShowSelectToViewState()
        {
            this.currentViewMode = ResultsState.None;
            this.statusLabel.Text = Localizer.SearchOrSelectToViewResults;
            this.contentPanel.Visible = true;
            this.contentTabs.Visible = false;
        }

        public void ShowIndexingState()
        {
            this.currentViewMode = ResultsState.Indexing;
            this.statusLabel.Text = Localizer.IndexingIsInProgress;
            this.contentPanel.Visible = true;
            this.contentTabs.Visible = false;
        }

        public void ShowResultsState()
        {
            // currentViewMode is not changed here, so UpdateStatusText still uses the last status
            // mode.
            this.contentPanel.Visible = false;
            this.contentTabs.Visible = true;
        }

        public void UpdateStatusText()
        {
            // The label is rebuilt from currentViewMode alone. The default branch covers None and
            // any other value.
            switch (this.currentViewMode)
            {
                case ResultsState.NoSearchResults:
                    this.statusLabel.Text = Localizer.NoSearchResults;
                    break;
                case ResultsState.ProjectEmpty:
                    this.statusLabel.Text = Localizer.ProjectEmpty;
                    break;
                case ResultsState.Indexing:
                    this.statusLabel.Text = Localizer.IndexingIsInProgress;
                    break;
                default:
                    this.statusLabel.Text = Localizer.SearchOrSelectToViewResults;
                    break;
            }
        }

        private static int GridColumnCount = 12;
        private static int GridRowCount = 12;

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(MainForm2));

        private void RunDefaultSearch()
        {
            // Its only action is to call EnablePdfButtons.
            this.EnablePdfButtons();
        }

        private void OnSearchCompleted(ErrorReport report)
        {
            // An error report shows its note and the error message in a modal box, and the results
            // are left as they were.
            if (report.Error != null)
            {
                MessageBox.Show(this, StringTable.GetText1864() + report.Note + StringTable.GetText1865() + report.Error.Message, StringTable.GetText49(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (this.MailList != null)
            {
                // Completed listings use the non-search modes, All or AllLimited.
                this.DisplayResults(report, this.MailList, false);
            }
        }

        private void HandleSearchResult(FlagReport report)
        {
            // A set flag resets the ribbon status to None, and the report's headers are not
            // displayed.
            if (report.Flag)
            {
                this.ResetResultStatus();
                return;
            }

            this.DisplayResults(report, this.MailList, true);

            // Only the final report opens the results tab and sets the ribbon mode from the
            // processed count.
            if (report.IsFinal)
            {
                this.ShowResultsTab(this, new EventArgs());
                this.SearchOutcomeAcknowledged(this, new SearchOutcomeAcknowledgedEventArgs() { QueryIndexedResultData = new QueryIndexedResultData() { Count = report.Processed } });
            }
        }

        /// <summary>
        /// Same as HandleSearchResult, except the whole report is posted to the UI thread when
        /// called from another thread.
        /// </summary>
        private void HandleSearchResultOnUi(FlagReport report)
        {
            // A call from another thread is re-posted with the same report to the UI thread, and
            // this call returns without waiting for it.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<FlagReport>(this.HandleSearchResultOnUi), report);
                return;
            }

            if (report.Flag)
            {
                this.ResetResultStatus();
                return;
            }

            this.DisplayResults(report, this.MailList, true);

            if (report.IsFinal)
            {
                Action<object, EventArgs> showResults = new Action<object, EventArgs>(this.ShowResultsTab);
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(showResults, this, new EventArgs());
                }
                else
                {
                    this.ShowResultsTab(this, new EventArgs());
                }

                this.SearchOutcomeAcknowledged(this, new SearchOutcomeAcknowledgedEventArgs() { QueryIndexedResultData = new QueryIndexedResultData() { Count = report.Processed } });
            }
        }
    }
}
