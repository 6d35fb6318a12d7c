/*
 * Reduces a list of mail descriptors to tab-separated statistics files that report pages read, and
 * copies report assets out of the assembly's embedded resources. BuildReports makes one pass over
 * the mails, filling counters for send times, senders, recipients and a sender-to-recipient
 * matrix. It then calls PrepareDirs and writes one file per table into the directory that call
 * returns. BuildProjectReports writes four top-term lists to the same place. ExportReportToPDF
 * separately turns an HTML report file into a PDF beside it.
 */
using DevExpress.XtraPrinting;
using Zaltenor.SmartFormats;
using Zaltenor.Toys;
using MailIndexer;
using MailIndexer.ProjectManagement;
using MailIndexer.Search;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Zaltenor.MV.Visualization
{
    /// <summary>
    /// Stateless static helpers. Every table is built in local collections and passed by ref
    /// between the private counters, so calls share nothing but the file-name fields below.
    /// </summary>
    public class ReportUtility
    {
        /// <summary>
        /// Report root under the projects directory, for example &lt;projects&gt;\MV.Reports.
        /// Embedded assets are extracted here.
        /// </summary>
        public static string ReportsDir
        {
            get
            {
                return Path.Combine(Projects.ProjectsDirectoryPath, REPORTS_DIR);
            }
        }

        /// <summary>
        /// Shared data folder directly under the report root. PrepareDirs returns this directory,
        /// so the statistics files land here.
        /// </summary>
        public static string ReportsDataDir
        {
            get
            {
                return Path.Combine(Projects.ProjectsDirectoryPath, REPORTS_DIR, REPORTS_DATA_DIR);
            }
        }

        /// <summary>
        /// Folder and output file names. They are public mutable statics, so changing one moves
        /// where later calls read or write.
        /// </summary>
        public static string REPORTS_DIR = "MV.Reports";
        public static string REPORTS_DATA_DIR = "data";
        public static string DAYOFWEEK_FILE_NAME = "dayofweek";
        public static string BY_MONTH_FILE_NAME = "bymonth";
        public static string TIMELINE_FILE_NAME = "timeline";
        public static string TIMEOFDAY_FILE_NAME = "timeofday";
        public static string MAILFLOW_FILE_NAME = "mailflow";
        public static string RECIPIENTS_FILE_NAME = "recipients";
        public static string SENDERS_FILE_NAME = "senders";
        public static string TERMS_TTF_BODY_FILE_NAME = "topTermsTTFiteratorBody.2k.tsv";
        public static string TERMS_DF_BODY_FILE_NAME = "topTermsDFiteratorBody.2k.tsv";
        public static string TERMS_TTF_SUBJECT_FILE_NAME = "topTermsTTFiteratorSubject.2k.tsv";
        public static string TERMS_DF_SUBJECT_FILE_NAME = "topTermsDFiteratorSubject.2k.tsv";

        /// <summary>
        /// Creates the report root, the shared data folder, a per-project folder named by
        /// Projects.ProjectID and its own data folder, then extracts embedded report assets.
        /// Returns the shared data folder, not the per-project one.
        /// </summary>
        public static DirectoryInfo PrepareDirs()
        {
            // Make sure the report dirs exist.
            // 
            var d = new DirectoryInfo(ReportsDir);
            if (!d.Exists)
            {
                d.Create();
            }

            var dd = new DirectoryInfo(ReportsDataDir);
            if (!dd.Exists)
            {
                dd.Create();
            }

            // Get the project dir handle
            //
            var pd = new DirectoryInfo(Path.Combine(ReportsDir, Projects.ProjectID));
            if (!pd.Exists)
            {
                pd.Create();
            }

            // Get the current report date dir handle
            //
            var rpdd = new DirectoryInfo(Path.Combine(pd.FullName, REPORTS_DATA_DIR));
            if (!rpdd.Exists)
            {
                rpdd.Create();
            }
            //
            Assembly asm = typeof(ReportUtility).Assembly;
            // Picks every manifest resource whose name contains "reports" in any letter case.
            string[] resourceNames = asm.GetManifestResourceNames().Where(s => s.ToLower().Contains("reports")).ToArray();
            for (int i = 0; i < resourceNames.Length; i++)
            {
                string resourceName = resourceNames[i];
                // Turns a dotted resource name into a relative path. For example,
                // "MailVisualizer.Reports.js.chart.js" becomes "js.chart.js" and then
                // "js\chart\js".
                string destPath = resourceName.ToLower().Replace("mailvisualizer.reports.", "").Replace(".", @"\");
                //
                int lastSlash = destPath.LastIndexOf(@"\");
                destPath = destPath.Remove(lastSlash, 1);
                destPath = destPath.Insert(lastSlash, ".");
                destPath = Path.Combine(d.FullName, destPath);
                FileInfo fi = new FileInfo(destPath);
                // Files already on disk are never overwritten, so edited copies survive later runs
                // and updated resources are not re-extracted.
                if (!fi.Exists)
                {
                    Directory.CreateDirectory(fi.DirectoryName);
                    using (Stream fs = asm.GetManifestResourceStream(resourceName))
                    {
                        using (FileStream dst = new FileStream(destPath, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            // Reads the embedded stream from its start into the new file, creating
                            // intermediate folders first.
                            fs.Seek(0, SeekOrigin.Begin);
                            fs.CopyTo(dst);
                            fs.Flush();
                            fs.Close();
                            dst.Flush();
                            dst.Close();
                        }
                    }
                }
            }

            // Callers write their data files into this shared folder.
            return dd;
        }

        /// <summary>
        /// Seeds hours 0 to 23 with zero, so every hour shows up as a row in sorted order.
        /// </summary>
        private static SortedDictionary<int, int> CreateTimeOfDayDefaults()
        {
            SortedDictionary<int, int> timeOfDay = new SortedDictionary<int, int>();
            for (int t = 0; t < 24; t++)
            {
                timeOfDay.Add(t, 0);
            }
            return timeOfDay;
        }

        /// <summary>
        /// Counts each mail into all tables in one loop, pads the month table, then writes seven
        /// files. Each file starts with a header row and is recreated on every call.
        /// </summary>
        public static void BuildReports(List<MailDescriptor> mails)
        {
            // Day of week.
            //
            // Note these use a type implicitly an int32, so would their reserialization.
            //
            Dictionary<int, int> dayOfWeek = new Dictionary<int, int>();
            // Month and hour tables are filled with zeros so that empty slots still appear as
            // rows. Day of week, timeline, senders and recipients list only values that occurred.
            Dictionary<string, int> byMonth = new Dictionary<string, int>();
            SortedDictionary<DateTime, int> timeLine = new SortedDictionary<DateTime, int>();
            SortedDictionary<int, int> timeOfDay = CreateTimeOfDayDefaults();

            // The mail-flow matrix must exist before the loop, because UpdateMailFlow only
            // increments cells for addresses already listed here.
            List<MailFlowEntry> mailFlow = CreateMailFlowDictionary(mails);
            Dictionary<string, int> recipients = new Dictionary<string, int>();
            Dictionary<string, int> senders = new Dictionary<string, int>();
            foreach (MailDescriptor m in mails)
            {
                CountRecipient(ref recipients, m);
                CountSender(ref senders, m);
                // Mails without DateSent are skipped by the time tables but still counted for
                // senders, recipients and mail flow.
                UpdateTimeGraphData(ref timeOfDay, ref dayOfWeek, ref timeLine, ref byMonth, m);
                UpdateMailFlow(ref mailFlow, m);
            }
            // Fills months that had no mail with zero between the earliest and latest send dates.
            // With dates from 20 Nov 2023 to 3 Feb 2024, it adds 2023-11, 2023-12, 2024-01 and
            // 2024-02 if they are missing. The loop stops at 2024-03-01 because that date is after
            // the last one.
            List<DateTime> sentDates = mails.Where(m => m.DateSent != null).Select(m => m.DateSent.Value).ToList();
            if (sentDates.Count > 0)
            {
                DateTime first = sentDates.Min(), last = sentDates.Max();
                // Starting at day 1 of the first month makes the final month pass the <= test,
                // since its first day never exceeds the last send date.
                for (DateTime mo = new DateTime(first.Year, first.Month, 1); mo <= last; mo = mo.AddMonths(1))
                {
                    string month = mo.ToString("yyyy-MM");
                    if (!byMonth.ContainsKey(month))
                    {
                        byMonth.Add(month, 0);
                    }
                }
            }

            // Make sure our directories exist and manifest is at place.
            //
            DirectoryInfo pd = PrepareDirs();

            // Save the graph statistics.
            //
            using (FileStream fs = new FileStream(Path.Combine(pd.FullName, DAYOFWEEK_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                // Keys are DayOfWeek values cast to int, 0 for Sunday up to 6 for Saturday. Only
                // days that occurred are written, in the dictionary's enumeration order.
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("index\tsent");
                foreach (int k in dayOfWeek.Keys)
                {
                    r.WriteLine("{0}\t{1}", k, dayOfWeek[k]);
                }
                r.Flush();
                r.Close();
                r = null;
            }
            using (FileStream fs = new FileStream(Path.Combine(pd.FullName, BY_MONTH_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("yyyy-MM\tsent");
                // Ordinal order on "yyyy-MM" strings is chronological, because year and month are
                // zero-padded. For example, 2023-12 sorts before 2024-01.
                foreach (string k in byMonth.Keys.OrderBy(x => x, StringComparer.Ordinal))
                {
                    r.WriteLine("{0}\t{1}", k, byMonth[k]);
                }
                r.Flush();
                r.Close();
                r = null;
            }
            using (FileStream fs = new FileStream(Path.Combine(pd.FullName, TIMELINE_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("DateSent\tsent");
                // A SortedDictionary keeps the days ascending. The date is formatted with the
                // current culture's month abbreviation.
                foreach (DateTime k in timeLine.Keys)
                {
                    r.WriteLine("{0}\t{1}", k.ToString("dd MMM yyyy"), timeLine[k]);
                }
                r.Flush();
                r.Close();
                r = null;
            }
            using (FileStream fs = new FileStream(Path.Combine(pd.FullName, TIMEOFDAY_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("yyyy-MM\tsent");
                // Always 24 rows, hours 0 to 23, because CreateTimeOfDayDefaults seeded each hour.
                foreach (int k in timeOfDay.Keys)
                {
                    r.WriteLine("{0}\t{1}", k, timeOfDay[k]);
                }
                r.Flush();
                r.Close();
                r = null;
            }
            using (FileStream fs = new FileStream(Path.Combine(pd.FullName, MAILFLOW_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter r = new StreamWriter(fs);
                r.Write("source");
                // The header numbers the columns 0..n-1, and column j matches the j-th row of the
                // file. With three addresses the header is "source\t0\t1\t2". The width is the
                // entry count, because the matrix is square.
                for (int t = 0; t < mailFlow.Count; t++)
                {
                    r.Write("\t");
                    r.Write(t);
                }
                r.WriteLine();
                // Row i is the i-th address as sender. Each cell j counts the deliveries from it
                // to the j-th address.
                foreach (MailFlowEntry mf in mailFlow)
                {
                    r.Write(mf.Email);
                    foreach (int n in mf.Counts)
                    {
                        r.Write("\t");
                        r.Write(n);
                    }
                    r.WriteLine();
                }
                r.Flush();
                r.Close();
                r = null;
            }
            using (FileStream fs = new FileStream(Path.Combine(pd.FullName, RECIPIENTS_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("source\tsent");
                // Keys are the parsed address strings as written, without lower-casing, so
                // differently cased forms count as separate rows.
                foreach (string k in recipients.Keys)
                {
                    r.WriteLine("{0}\t{1}", k, recipients[k]);
                }
                r.Flush();
                r.Close();
                r = null;
            }
            using (FileStream fs = new FileStream(Path.Combine(pd.FullName, SENDERS_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("source\tsent");
                foreach (string k in senders.Keys)
                {
                    r.WriteLine("{0}\t{1}", k, senders[k]);
                }
                r.Flush();
                r.Close();
                r = null;
            }
        }

        /// <summary>
        /// Converts the file at path from HTML to PDF and writes it with the same name and a .pdf
        /// extension. Any status other than ConvSuccess leaves no output and raises no error.
        /// </summary>
        public static void ExportReportToPDF(string path)
        {
            IFactory f = new Zaltenor.SmartFormats.Factory();
            using (IConverter c = f.GetConverter("html", "pdf")) // note for the pdf converter only it seems you need "pdf".
            {
                // The deadline passed to Convert is one minute from now.
                IConvData output = c.Convert(ConvData.CreateFromFile(path, ""), DateTime.Now.AddMinutes(1d));
                if (output.Status == ConvDataState.ConvSuccess)
                {
                    output.Save(Path.ChangeExtension(path, ".pdf"));
                }
            }
        }

        /// <summary>
        /// Writes the four term lists to the folder returned by PrepareDirs. Each file uses the
        /// header "source\tsent" followed by Term and Freq pairs.
        /// </summary>
        public static void BuildProjectReports(List<TopTermDTO> bodyDFTermsList, List<TopTermDTO> subjectDFTermsList, List<TopTermDTO> bodyTTFTermsList, List<TopTermDTO> subjectTTFTermsList)
        {
            // Make sure our directories exist and manifest is at place.
            //
            DirectoryInfo rpdd = PrepareDirs();

            // Save the top terms.
            //
            using (FileStream fs = new FileStream(Path.Combine(rpdd.FullName, TERMS_DF_BODY_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                // Because the first 100 entries are skipped, a list of 100 or fewer entries
                // produces a file with only the header.
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("source\tsent");
                foreach (TopTermDTO k in bodyDFTermsList.Skip(100).ToList()) // removed first 100, removes a dominating term
                {
                    r.WriteLine("{0}\t{1}", k.Term, k.Freq);
                }
                r.Flush();
                r.Close();
                r = null;
            }
            using (FileStream fs = new FileStream(Path.Combine(rpdd.FullName, TERMS_TTF_BODY_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("source\tsent");
                foreach (TopTermDTO k in bodyTTFTermsList.Skip(100).ToList()) // removed first 100, removes a dominating term
                {
                    r.WriteLine("{0}\t{1}", k.Term, k.Freq);
                }
                r.Flush();
                r.Close();
                r = null;
            }
            using (FileStream fs = new FileStream(Path.Combine(rpdd.FullName, TERMS_DF_SUBJECT_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("source\tsent");
                foreach (TopTermDTO k in subjectDFTermsList.Skip(100).ToList()) // removed first 100, removes a dominating term
                {
                    r.WriteLine("{0}\t{1}", k.Term, k.Freq);
                }
                r.Flush();
                r.Close();
                r = null;
            }
            using (FileStream fs = new FileStream(Path.Combine(rpdd.FullName, TERMS_TTF_SUBJECT_FILE_NAME), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter r = new StreamWriter(fs);
                r.WriteLine("source\tsent");
                foreach (TopTermDTO k in subjectTTFTermsList.Skip(100).ToList()) // removed first 100, removes a dominating term
                {
                    r.WriteLine("{0}\t{1}", k.Term, k.Freq);
                }
                r.Flush();
                r.Close();
                r = null;
            }
        }

        /// <summary>
        /// Adds one mail's send time to four tables: hour of day, day of week, calendar day and
        /// yyyy-MM month.
        /// </summary>
        private static void UpdateTimeGraphData(ref SortedDictionary<int, int> timeOfDay, ref Dictionary<int, int> dayOfWeek,  ref SortedDictionary<DateTime, int> timeLine, ref Dictionary<string, int> byMonth, MailDescriptor m)
        {
            if (m.DateSent == null)
            {
                return;
            }

            DateTime d = m.DateSent.Value;

            // Hours are always present from the seeded defaults, so only the increment branch runs
            // when the table came from CreateTimeOfDayDefaults.
            int h = d.Hour;
            if (timeOfDay.ContainsKey(h))
            {
                timeOfDay[h] += 1;
            }
            else
            {
                timeOfDay.Add(h, 1);
            }

            DayOfWeek w = d.DayOfWeek;
            if (dayOfWeek.ContainsKey((int)w))
            {
                dayOfWeek[(int)w] += 1;
            }
            else
            {
                dayOfWeek.Add((int)w, 1);
            }

            // Date drops the time of day, so every mail sent on the same day shares one key.
            if (timeLine.ContainsKey(d.Date))
            {
                timeLine[d.Date] += 1;
            }
            else
            {
                timeLine.Add(d.Date, 1);
            }

            // For example, 5 Mar 2024 at 14:30 adds one to hour 14, to key 2 (Tuesday), to
            // 2024-03-05 and to "2024-03".
            var wom = d.ToString("yyyy-MM");
            if (byMonth.ContainsKey(d.ToString("yyyy-MM")))
            {
                byMonth[wom] += 1;
            }
            else
            {
                byMonth.Add(d.ToString("yyyy-MM"), 1);
            }
        }

        /// <summary>
        /// Every To, CC and BCC address adds one to the cell from this mail's sender to that
        /// address. An address repeated in the lists is counted again.
        /// </summary>
        private static void UpdateMailFlow(ref List<MailFlowEntry> mailFlow, MailDescriptor m)
        {
            foreach (string t in m.Recipients)
            {
                foreach (string tt in ParseDistributionGroupString(t))
                {
                    UpdateMailFlowCD(ref mailFlow, m, tt);
                }
            }
            foreach (string c in m.CCRecipients)
            {
                foreach (string cc in ParseDistributionGroupString(c))
                {
                    UpdateMailFlowCD(ref mailFlow, m, cc);
                }
            }
            foreach (string b in m.BCCRecipients)
            {
                foreach (string bb in ParseDistributionGroupString(b))
                {
                    UpdateMailFlowCD(ref mailFlow, m, bb);
                }
            }
        }

        /// <summary>
        /// Splits a semicolon-separated address list and strips the Outlook bracket and quote
        /// markers, tabs, spaces and single quotes from each part. Empty parts between semicolons
        /// are dropped.
        /// </summary>
        private static string[] ParseDistributionGroupString(string x)
        {
            string[] ts = x.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> r = new List<string>();
            Array.ForEach(ts, (tt) =>
            {
                // Replacements run before Trim, so whitespace left after removing a marker is also
                // trimmed.
                r.Add(tt.Replace(Constants.OUTLOOK_ANGLE_OPEN, "").Replace(Constants.OUTLOOK_ANGLE_CLOSE, "").Replace("\t", "").Replace(Constants.OUTLOOK_SINGLE_QUOTE, "").Trim().Trim('\''));
            });
            return r.ToArray();
        }

        /// <summary>
        /// Returns the first address of a sender string, or an empty string when the sender is null
        /// or blank.
        /// </summary>
        private static string GetFrom(string source)
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                return string.Empty;
            }
            var s = ParseDistributionGroupString(source);
            return s[0];
        }

        /// <summary>
        /// The probes use null counts, so these lookups rely on MailFlowEntry equality comparing
        /// Email only. The sender and recipient are lower-cased to match the keys built in
        /// CreateMailFlowDictionary. An address that is not found gives -1, and the increment then
        /// throws.
        /// </summary>
        private static void UpdateMailFlowCD(ref List<MailFlowEntry> mailFlow, MailDescriptor m, string ccd)
        {
            int ti = mailFlow.IndexOf(new MailFlowEntry() { Email = GetFrom(m.Sender).ToLower().Trim(), Counts = null });
            int tj = mailFlow.IndexOf(new MailFlowEntry() { Email = ccd.ToLower().Trim(), Counts = null });
            // The row is the sender and the column is the recipient, matching the order in which
            // the file writes the matrix.
            mailFlow[ti].Counts[tj]++;
        }

        /// <summary>
        /// Adds one for every parsed address across To, CC and BCC. A mail to two people plus one
        /// CC adds three counts.
        /// </summary>
        private static void CountRecipient(ref Dictionary<string, int> recipients, MailDescriptor m)
        {
            foreach (string t in m.Recipients)
            {
                foreach (string tt in ParseDistributionGroupString(t))
                {
                    if (recipients.ContainsKey(tt))
                    {
                        recipients[tt] += 1;
                    }
                    else
                    {
                        recipients.Add(tt, 1);
                    }
                }
            }
            foreach (string c in m.CCRecipients)
            {
                foreach (string cc in ParseDistributionGroupString(c))
                {
                    if (recipients.ContainsKey(cc))
                    {
                        recipients[cc] += 1;
                    }
                    else
                    {
                        recipients.Add(cc, 1);
                    }
                }
            }
            foreach (string b in m.BCCRecipients)
            {
                foreach (string bb in ParseDistributionGroupString(b))
                {
                    if (recipients.ContainsKey(bb))
                    {
                        recipients[bb] += 1;
                    }
                    else
                    {
                        recipients.Add(bb, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Keys the count by the first parsed sender address only.
        /// </summary>
        private static void CountSender(ref Dictionary<string, int> senders, MailDescriptor m)
        {
            string src = GetFrom(m.Sender);
            if (senders.ContainsKey(src))
            {
                senders[src] += 1;
            }
            else
            {
                senders.Add(src, 1);
            }
        }

        /// <summary>
        /// Collects every sender and recipient address and builds one entry per distinct address,
        /// each with a zeroed count row as long as the entry list. For example, sender "A" and
        /// recipients "b;c" give three entries, each with int[3].
        /// </summary>
        private static List<MailFlowEntry> CreateMailFlowDictionary(List<MailDescriptor> ms)
        {
            List<string> uss = new List<string>();
            // Grouping by sender string visits each distinct sender once.
            ms.GroupBy((m) => m.Sender).Select((d) => d.First()).ToList().ForEach((s) => uss.Add(GetFrom(s.Sender)));
            // Arrays group by reference, so separately allocated equal lists are each visited. The
            // distinct step below removes the repeats.
            ms.GroupBy((m) => m.Recipients).Select((d) => d.First()).ToList().ForEach((rs) => Array.ForEach(rs.Recipients, (r) => uss.AddRange(ParseDistributionGroupString(r))));
            ms.GroupBy((m) => m.CCRecipients).Select((d) => d.First()).ToList().ForEach((rs) => Array.ForEach(rs.CCRecipients, (r) => uss.AddRange(ParseDistributionGroupString(r))));
            ms.GroupBy((m) => m.BCCRecipients).Select((d) => d.First()).ToList().ForEach((rs) => Array.ForEach(rs.BCCRecipients, (r) => uss.AddRange(ParseDistributionGroupString(r))));
            //
            List<string> cus = uss.GroupBy((u) => u).Select((d) => d.First()).ToList();
            List<MailFlowEntry> mf = new List<MailFlowEntry>();
            // Emails are stored lower-cased and trimmed, which is the form UpdateMailFlowCD
            // searches for.
            cus.ForEach((u) => mf.Add(new MailFlowEntry() { Email = u.ToLower().Trim(), Counts = new int[cus.Count] }));
            return mf;
        }

    }
}
