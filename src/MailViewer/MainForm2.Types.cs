using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MailIndexer.Indexing.Resources;
using MailIndexer.ProjectManagement;
using Zaltenor.Export;
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.MV.Forms;
using Licensing;
using App.Localization;

namespace MailViewer
{
    /// <summary>
    /// The members of the main window that its other pieces use and none of them declares.
    /// </summary>
    internal partial class MainForm2
    {
        private DevExpress.XtraBars.BarButtonItem checkOptionItem;
        private DevExpress.XtraBars.BarButtonItem backgroundActionItem;
        private DevExpress.XtraBars.BarButtonItem mailPropertiesItem;
        private DevExpress.XtraBars.BarButtonItem spareItem;

        // The column-filter button of the attachment filters; InitializeComponent puts it on no
        // page, so it is made here and stays off the ribbon.
        private DevExpress.XtraBars.BarButtonItem filterColumnItem = new DevExpress.XtraBars.BarButtonItem();

        // Runs the search that collects the mails of the project tree selection for an export.
        private SearchWorker exportSearchRunner;

        /// <summary>
        /// Takes a report of the export search: its mails join the result and the progress dialog
        /// shows how far the search is.
        /// </summary>
        private void ReportProgress(ErrorReport report, List<MailHeader> result)
        {
            if (report.Headers != null)
            {
                result.AddRange(report.Headers);
            }
            if (progressDialog != null && !progressDialog.IsDisposed && report.Total > 0)
            {
                progressDialog.Text = StringTable.GetSearchProgressCaption() + " " + Math.Min(report.Processed, report.Total) + " / " + report.Total;
            }
        }
    }

    /// <summary>
    /// Mail links to load into the mail list again (MainForm2.ReloadMailLinks).
    /// </summary>
    internal class MultiMailLinkEventArgs : EventArgs
    {
        public MultiMailLinkEventArgs(ICollection<MailLink> links)
        {
            Links = links;
        }

        public ICollection<MailLink> Links { get; private set; }
    }

    /// <summary>
    /// Shares the height left in the navigation bar among its expanded groups.
    /// </summary>
    internal class GroupHeightCapture
    {
        public int ClientHeight;
        public int GroupCount;

        public void ApplyGroupHeight(DevExpress.XtraNavBar.NavBarGroup group)
        {
            group.GroupClientHeight = ClientHeight / GroupCount;
        }
    }

    /// <summary>
    /// The tests on the projects that the window's exit paths make: is a project being indexed.
    /// </summary>
    internal sealed class ProjectFilters
    {
        public static readonly ProjectFilters Instance = new ProjectFilters();

        public static Func<Project, bool> ProjectInProgressFilter1;

        public bool IsIndexingInProgress(Project project)
        {
            return project.ProjectStatus.IndexingInProgress;
        }

        public bool IsIndexingInProgressAlt(Project project)
        {
            return IsIndexingInProgress(project);
        }

        public bool IsIndexingInProgressOther(Project project)
        {
            return IsIndexingInProgress(project);
        }
    }

    /// <summary>
    /// The mails chosen for an export and the window that runs it.
    /// </summary>
    internal class ExportContext
    {
        public List<MailHeader> Headers;
        public MainForm2 Owner;
    }

    /// <summary>
    /// One export of the chosen mails with a profile, run as the window's background job.
    /// </summary>
    internal class ExportRun
    {
        public ExportContext Capture;
        public ExportProfile Profile;

        public void ScheduleExport()
        {
            Capture.Owner.ScheduleJob(new ExportJob(Profile, Capture.Headers));
        }
    }

    /// <summary>
    /// The project tree selection handed to the export subject dialog.
    /// </summary>
    internal class SelectionArgs
    {
        public SelectionArgs(object selection)
        {
            Selection = selection;
        }

        public object Selection { get; private set; }

        /// <summary>What the dialog offers for the selection: its name, mail count and, for a mail
        /// folder, whether its subfolders are included.</summary>
        internal ExportOptions ToExportOptions()
        {
            Project project = Selection as Project;
            if (project != null)
            {
                return new ExportOptions(project.ProjectName, project.TotalEmailMessagesCount, string.Empty, ExportOptions.SourceKind.Project, false);
            }
            MailFolder folder = Selection as MailFolder;
            if (folder != null)
            {
                return new ExportOptions(folder.Name, folder.ItemCount, Zaltenor.MV.Localizer.Form_SearchMail_WithSubfolders, ExportOptions.SourceKind.Folder, Zaltenor.MV.AppContext.Settings.IncludeMailFolderSubfolders);
            }
            Resource resource = Selection as Resource;
            if (resource != null)
            {
                IMailFilesContainer container = resource as IMailFilesContainer;
                long count = container != null ? MailFilesContainerHelper.GetStatus(container).EmailMessagesCount : 0;
                return new ExportOptions(resource.Name, count, string.Empty, ExportOptions.SourceKind.Project, false);
            }
            return new ExportOptions(string.Empty, 0, string.Empty, ExportOptions.SourceKind.Project, false);
        }
    }

    /// <summary>
    /// Shows a progress form without blocking the window that awaits the work behind it.
    /// </summary>
    internal static class ProgressDialogHelper
    {
        public static void Show(ProgressForm form)
        {
            form.Show(Zaltenor.Toys.Context.MainForm);
        }
    }

    /// <summary>
    /// The view options of the main window that outlive it in this run: the first option and the
    /// grouping of the mail list.
    /// </summary>
    internal static class DataHelper
    {
        public static bool FirstOptionChecked { get; set; }

        public static bool GroupingChecked { get; set; }
    }
}
