/*
 * Runs the main form's mail searches and exports. A quick-search text or the advanced query's root
 * group is joined with the tree's project, resource and folder into a SearchRequest, which
 * mailSearcher.RunAsync runs while posting results through a Progress<FlagReport> handler. A blank
 * or empty query falls back to ClearSelectionAsync, which lists the tree selection through a
 * lazily created SearchWorker, capped by the display-results limit. Each search resets the search
 * cancellation and clears MailList before starting. For export, GetSelectedMailsAsync asks which
 * mails to use, then either collects the mail list selection or runs a separate, unlimited
 * SearchWorker pass behind a progress form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Localization;
using DevExpress.XtraEditors;
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.MV;
using Zaltenor.MV.Forms;
using Zaltenor.MV.Interfaces;
using Zaltenor.Toys;
using Licensing;
using MailIndexer.UI;
using Localizer = Zaltenor.MV.Localizer;

namespace MailViewer
{
    /// <summary>
    /// This is the main form for the MailViewer application.
    /// </summary>
    internal partial class MainForm2 : RibbonBaseForm, IViewerStatus, IViewer, IAppModule
    {
        /// <summary>
        /// ProjectView query
        /// </summary>
        private delegate Task AsyncAction(object p);

        public enum GroupPosition { Idle, Busy, Done2 };

        private delegate void ErrorHandler(ErrorInfo info);

        public enum ExportLevel { Primary = 1, Secondary = 2, Tertiary = 3 };

        internal struct ErrorInfo
        {
            internal string Message;
            internal Exception Exception;
            internal bool IsFatal;
            internal ErrorLevel Level;
        }

        /// <summary>
        /// This method validates the advanced query and starts the search with it.
        /// </summary>
        private async Task RunQueryAsync(object p)
        {
            // Validate fills this list through its ref parameter when the query has problems.
            var errors = new List<string>();

            if (queryForm.Validate(ref errors))
            {
                // The search is raised through the QuerySearched handler with the whole root
                // group; nothing here is awaited.
                QuerySearched(queryForm, new QuerySearchEventArgs(queryForm.RootGroup));
            }
            else
            {

                StringBuilder sb = new StringBuilder();
                // Each validation error goes on its own line, followed by the instruction to
                // search again.
                errors.ForEach(s => sb.AppendLine(s));
                sb.AppendLine(Localizer.CorrectTheErrorAndClickSearchAgain);
                XtraMessageBox.Show(this, sb.ToString(), Localizer.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private async Task ClearSelectionAsync(object selection)
        {
            // Runs before searchCancellation.Token is read below, so the listing gets the token in
            // place after this reset.
            ResetSearchCancellation();

            // The worker is created on first use and reused by later listings.
            if (searchRunner == null)
            {
                searchRunner = new SearchWorker();
            }

            // Progress<T> captures the synchronization context at construction, so
            // OnSearchCompleted runs on the UI thread when this is called from it.
            var progress = new Progress<ErrorReport>(OnSearchCompleted);

            try
            {
                // The subfolder flag and the result cap come from the application settings.
                await searchRunner.SearchAsync(selection,
                        Zaltenor.MV.AppContext.Settings.IncludeMailFolderSubfolders,
                        Zaltenor.MV.AppContext.Settings.DisplayResultsLimit,
                        100,
                        (IProgress<ErrorReport>)progress
                        , 1000, searchCancellation.Token);

            }
            catch (Exception ex)
            {
                // The failure is logged and shown, then swallowed, so callers go on as if the
                // listing ended.
                Log.Error(StringTable.GetDisplayResultsErrorText(), ex);
                MessageBox.Show(this, ex.Message, "Display results without text", MessageBoxButtons.OK);
            }
        }

        private async Task ShowResultsAsync(object p)
        {
            // RunSearch is async void, so this returns before the search finishes and its task
            // completes at once.
            RunSearch();
        }

        private async Task SearchGroupAsync(MailIndexer.UI.Group group)
        {
            ResetSearchCancellation();
            MailList.Clear();

            // A null or empty group lists the plain selection instead; the call is not awaited, so
            // this method returns while it runs.
            if (group == null || group.IsEmpty)
            {
                ClearSelectionAsync(projectsTree.Selection);
                return;
            }

            var query = new SearchRequest(projectsTree.Project, projectsTree.Resource, projectsTree.MailFolder, projectsTree.IncludeMailFolderSubfolders, group);

            // Results go to HandleSearchResult here, while RunSearch uses HandleSearchResultOnUi.
            var progress = new Progress<FlagReport>(HandleSearchResult);
            try
            {
                await mailSearcher.RunAsync(query, progress, searchCancellation.Token);
            }
            catch (Exception ex)
            {
                Log.Error(StringTable.GetSearchErrorText(), ex);
            }

            // Reached after the search ends or throws, because exceptions are caught above; the
            // early return for an empty group skips it.
            advancedResultsShown = true;
        }

        private async void ExportSelectedMails()
        {
            Task<List<MailHeader>> selectedMails = GetSelectedMailsAsync();
            // Reading Result after this await does not block, because the task has already
            // completed.
            await selectedMails;

            // The selection is cleared before the export starts, using the list gathered above.
            ClearMailSelection();
            ExportMails(selectedMails.Result);
        }

        /// <summary>
        /// A blank quick search is not searched. It re-shows the current tree selection instead;
        /// any other quick search text goes into the search history.
        /// </summary>
        private async void RunSearch()
        {
            searchQueryText = (string)searchEditItem.EditValue;
            if (!projectsAndSearch.AdvacedSearchActive)
            {
                // In quick mode a blank text re-shows the tree selection and is not added to the
                // history.
                if (string.IsNullOrWhiteSpace(searchQueryText))
                {
                    this.RefreshSelectionAsync(projectsTree.Selection);
                    return;
                }

                AddSearchHistoryEntry(searchQueryText);
            }

            // A search needs a non-empty project, or else a resource or mail folder; with none of
            // them it stops here, after any history entry was already added.
            if (projectsTree.Project == null || projectsTree.Project.IsEmpty)
            {
                if (projectsTree.Resource == null && projectsTree.MailFolder == null)
                {
                    return;
                }
            }
            ResetSearchCancellation();
            MailList.Clear();

            // Searching the presenter selection.
            if (projectsAndSearch.AdvacedSearchActive && queryForm.RootGroup.IsEmpty)
            {
                ClearSelectionAsync(projectsTree.Selection);
                return;
            }
            searchQueryText = (string)searchEditItem.EditValue;

            MailIndexer.UI.Group group = null;
            if (!projectsAndSearch.AdvacedSearchActive)
            {
                // Quick search turns the text into a group matching all fields, as a regex when
                // the toggle is checked.
                group = MailIndexer.UI.Group.SearchAllFieldsGroup(searchQueryText, quickSearchRegexItem.Checked);
            }
            else
            {
                group = queryForm.RootGroup;
            }

            if (group == null || group.IsEmpty)
            {
                ClearSelectionAsync(projectsTree.Selection);
                return;
            }

            var query = new SearchRequest(projectsTree.Project, projectsTree.Resource, projectsTree.MailFolder, projectsTree.IncludeMailFolderSubfolders, group);

            var progress = new Progress<FlagReport>(HandleSearchResultOnUi);
            try
            {
                await mailSearcher.RunAsync(query, progress, searchCancellation.Token);
            }
            catch (Exception ex)
            {
                // Search failures are only logged here, with no message box.
                Log.Error(StringTable.GetSearchErrorText(), ex);
            }
        }

        public async Task<List<MailHeader>> GetSelectedMailsAsync()
        {
            // The dialog gets the current tree selection and the mail ribbon before it is shown.
            exportSubjectDialog.SetParameter(new SelectionArgs(projectsTree.Selection));
            exportSubjectDialog.MailControl = GetMailRibbon();

            if (exportSubjectDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
            {
                // Cancelling the dialog yields null rather than an empty list.
                return null;
            }

            List<MailHeader> result = new List<MailHeader>();

            if (exportSubjectDialog.ExportSubjectSelection == ExportSubject.MailListSelection)
            {
                // With the mail list visible its selection is gathered; otherwise only the mail
                // currently shown is used, and with none the list stays empty.
                if (GetMailRibbon().Visible)
                {
                    await GetMailRibbon().SelectionCollectAsync(result);
                }
                else if (ShownMail != null)
                {
                    result.Add(ShownMail);
                }
                return result;
            }

            // Any earlier progress form is closed before a new one is created.
            CloseProgressForm();
            progressDialog = new ProgressForm(StringTable.GetSearchProgressCaption());
            progressDialog.ShowInTaskbar = false;
            if (exportSearchRunner == null)
            {
                exportSearchRunner = new SearchWorker();
            }

            // Each report is handed to ReportProgress together with the shared result list that
            // this method returns.
            IProgress<ErrorReport> p = new Progress<ErrorReport>(report => ReportProgress(report, result));
            ProgressDialogHelper.Show(progressDialog);
            try
            {
                ResetAdvancedCancellation();
                // A limit of -1 is passed here, unlike the display-results limit used by
                // ClearSelectionAsync, and the advanced cancellation token is used instead of the
                // search one.
                await exportSearchRunner.SearchAsync(projectsTree.Selection, Zaltenor.MV.AppContext.Settings.IncludeMailFolderSubfolders, -1,
                    100, p, 400, advancedSearchCancellation.Token);
            }
            catch (Exception ex)
            {
                // After an error, whatever was already gathered in result is still returned.
                MessageBox.Show(this, ex.Message, StringTable.GetSearchErrorCaption(), MessageBoxButtons.OK);
            }
            finally
            {
                // The progress form is closed in finally, so it closes on success and on failure.
                progressDialog.Close();
            }

            return result;
        }

        /// <summary>
        /// This method handles the node selected event and refreshes the search for the selected subject.
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">Including node set</param>
        private async void ResourceNodeSelected(object sender, NodeSelectedEventArgs e)
        {
            // The subject of the selected node is listed and the handler waits for it.
            await RefreshSelectionAsync(e.Subject);
        }
    }
}
