/*
 * Runs an indexed mail search on a background task and streams the matches to the caller as
 * FlagReport batches. It first sends an empty report with Flag set, then queries each selected
 * project's database through SearcherEx. Every matched message is read from its file with
 * MailReaderManager, wrapped as a MailHeader and reported in buckets, and each project ends with a
 * report marked IsFinal. HasResults is updated per project as results come in, and Dispose
 * releases the SearcherEx that every query uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using MailIndexer;
using MailIndexer.UI;
using System.IO;
using MailIndexer.ProjectManagement;
using MailIndexer.Indexing.Resources;
using log4net;
using MailDex.Lib.Messaging;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using Zaltenor.MV;
using MailDex.Lib.Util;
using Zaltenor.MV.Visualization;
using MailIndexer.Search;
using App.Localization;
using Licensing;
using MailViewer;

namespace Zaltenor.MailDex.BackgroundActions
{
    public class MailSearcher : IDisposable
    {
        static readonly ILog log = LogManager.GetLogger(typeof(MailSearcher));
        /// <summary>
        /// Reused for every project query; its result cap is set again before each query.
        /// </summary>
        private SearcherEx searcher;
        private bool disposedValue;

        public bool HasResults { get; set; }
        internal MailSearcher()
        {
            searcher = new SearcherEx();
        }

        /// <summary>
        /// The token also goes to Task.Run, so if it is already cancelled the search never starts
        /// and the task ends cancelled.
        /// </summary>
        internal Task RunAsync(SearchRequest param, IProgress<FlagReport> progress, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                SearchLatestMailIncremental(param, progress, cancellationToken);
            }, cancellationToken);
        }


        private void SearchLatestMailIncremental(SearchRequest param, IProgress<FlagReport> progress, CancellationToken cancellationToken)
        {
            //Report first for showing in UI
            progress.Report(new FlagReport()
            {
                Flag = true,
                Processed = 0,
                Total = 0,
                Headers = null
            });

            IEnumerable<Project> projects = null;

            if (param.Project == null)
            {
                // With no project in the request, every project that is not empty is searched.
                projects = ProjectManager.Instance.Projects.Where(p => !p.IsEmpty);
            }
            else
            {
                projects = new List<Project>()
                {
                    param.Project
                };
            }

            // Running total of results over all projects searched so far; sent as Processed and
            // used to decide HasResults.
            long mailIndex = 0;

            foreach (Project project in projects)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                //Verify the source if it is a directory to find the files
                bool isDirectory = param.Resource is DirectoryResource;
                // A null resource gives a null path; a directory path gets a suffix from
                // StringTable appended, and a file path is used as-is.
                string resPath = param.Resource == null ? null : isDirectory ? param.Resource.Path + StringTable.GetText165() : param.Resource.Path;

                //Get query result and parse it to a list of types to display inside the table **
                searcher.MaxMailsToReturn = Zaltenor.MV.AppContext.Settings.DisplayResultsLimit;
                // Each project's query is capped at DisplayResultsLimit, so results across several
                // projects can exceed that limit in total.
                List<MailDescriptor> Res = searcher.Query(new SearchSubject() { DbPath = project.DatabaseLocation, IsDirectory = isDirectory, ResPath = resPath }, param.MailFolder, param.Group, param.ScanAll);

                mailIndex += Res.Count;
                //find the files that match the search result and report the search in progress to the UI via a helper function **

                if (Res.Count > 0)
                {
                    // Results are handed to ReportUtility.BuildReports before any message is read.
                    ReportUtility.BuildReports(Res);
                    // HasResults stays true once any project searched has matches.
                    HasResults = true;
                }
                else if (mailIndex == 0)
                    HasResults = false;

                int currentBucket = 0;
                int totalBucket = 0;
                // The bucket check runs after a header is added and before the counters rise: with
                // 250 results the first batch carries 101 headers with Total 100, the next 100
                // with Total 200, and the final report the last 49 with Total 250.
                int bucketSize = 100;
                List<MailHeader> mailHeaders = new List<MailHeader>();

                if (Res != null && Res.Count > 0)
                {
                    foreach (MailDescriptor mailDes in Res)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }

                        MailHeader mh = null;

                        // The extension is lower-cased before it is compared with three
                        // StringTable values.
                        string fileExt = Path.GetExtension(mailDes.FilePath).ToLower();

                        // Files with these extensions are read without an entry ID; all others are
                        // looked up by the result's EntryID.
                        if (fileExt == StringTable.GetText166() || fileExt == StringTable.GetText167() || fileExt == StringTable.GetText168())
                        {
                            mh = MessageToMailHeader.Wrap(MailReaderManager.Instance.ReadMessage(mailDes.FilePath, null), mailDes.FilePath);
                        }
                        else
                        {
                            mh = MessageToMailHeader.Wrap(MailReaderManager.Instance.ReadMessage(mailDes.FilePath, mailDes.EntryID), mailDes.FilePath);
                        }

                        mailHeaders.Add(mh);

                        if (currentBucket >= bucketSize && mailHeaders.Count > 0)
                        {
                            progress.Report(new FlagReport()
                            {
                                Flag = false,
                                Processed = (int)mailIndex,
                                Total = totalBucket,
                                Headers = mailHeaders
                            });

                            currentBucket = 0;
                            mailHeaders = new List<MailHeader>();
                        }

                        currentBucket++;
                        totalBucket++;
                    }
                }

                // Sent once per project even when it had no results, so the receiver gets one
                // IsFinal report per project searched; cancellation returns before it.
                progress.Report(new FlagReport()
                {
                    Flag = false,
                    Processed = (int)mailIndex,
                    Total = totalBucket,
                    Headers = mailHeaders,
                    IsFinal = true
                });

                mailHeaders = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated Dispose calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    searcher.Dispose();
                    searcher = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
