/*
 * Writes a term-to-count map as a two-column comma-separated text file, with a header row followed
 * by one row per entry in the dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MailIndexer
{
  /// <summary>
  /// Logic class for all stats tabs under App Settings and catalog stats
  /// </summary>
  public class  StatsLogic
  {
    /// <summary>
    /// Exports given term score report into a CSV file
    /// If file exists it will be overwritten
    /// </summary>
    /// <param name="path">Path to file (file extension is optional)</param>
    /// <param name="report">The term report to export</param>
    public void WriteTermScoreReportToCsv(string path, IDictionary<string, long> report)
    {
      // FileMode.Create truncates an existing file, and FileShare.None blocks other openers while
      // writing. The path is used exactly as given, with no extension added.
      using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
      {
        //Wrap file stream in writer
        var writer = new StreamWriter(stream);

        //Assign headers
        writer.WriteLine("Term, Times Seen");

        //Serialize the results
        writer.Write(string.Join(System.Environment.NewLine, report.Select(a => a.Key + ", " + a.Value)));

        // Ends the last row with a newline. For example, {mail:3, pst:1} gives a header row, then
        // "mail, 3" and "pst, 1". An empty report gives the header followed by a blank line.
        writer.WriteLine();

        writer.Flush();
        writer.Close();
      }
    }
  }
}
