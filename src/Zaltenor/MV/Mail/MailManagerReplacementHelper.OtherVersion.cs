/*
 * Gathers mail headers from mail files into a caller-supplied collection and returns how many were
 * added. Both public overloads build a CollectList from links or plain paths, guarded by a static
 * busy flag. They then hand off to the private CollectHeaders. For each path, it reads either the
 * listed entries or every message of the folder named after the path's marker, and wraps each one
 * through MessageToMailHeader.Wrap.
 */
using System;
using System.Collections.Generic;
using Zaltenor.Mail;
using Zaltenor.Toys;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST;
using MailDex.Lib.Util;
using System.IO;
using App.Localization;

namespace Zaltenor.MV.Mail
{
  /// <summary>
  /// MailManager replacement helper
  /// Used to parse and load MS EML, MSG, OST, PST files
  /// </summary>
  public static class MailManagerReplacementHelper
  {
    /// <summary>
    /// busy flag
    /// </summary>
    private static bool _flagBusy;

    #region Private Methods
    
    /// <summary>
    /// Collect headers
    /// </summary>
    private static long CollectHeaders(CollectList ctt, ICollection<MailHeader> to)
    {
      // Counts one per header added to the collection.
      long result = 0L;
      foreach (CollectPath cp in ctt)
      {
        Tuple<String, String> pp = ParsePath(cp.Path);
        // When entries are listed, only those messages are read. Otherwise the whole folder is
        // enumerated.
        if (cp.Entries != null && cp.Entries.GetLength(0) > 0)
        {
          foreach (String entry in cp.Entries)
          {
            Message pstd = MailReaderManager.Instance.ReadMessage(pp.Item1, entry);
            to.Add(MessageToMailHeader.Wrap(pstd, cp.Path));
            result++;
          }
        }
        else
        {
          Folder pstf = MailReaderManager.Instance.GetFolder(pp.Item1, pp.Item2);
          foreach (Message pstm in MailReaderManager.Instance.ReadMessages(pp.Item1, pstf, true))
          {
            to.Add(MessageToMailHeader.Wrap(pstm, pp.Item1));
            result++;
          }
        }
      }
      return result;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Code allows to find all needed headers in file path collection
    /// </summary>
    public static long CollectHeaders(IEnumerable<MailLink> links, ICollection<MailHeader> to)
    {
      long result = 0L;
      // A second call made while a collection is running throws instead of waiting.
      if (_flagBusy)
      {
        throw new WarningException(Zaltenor.Mail.Localizer.MailManager_WarningBusy);
      }
      _flagBusy = true;
      try
      {
        CollectList ctt = new CollectList();
        foreach (MailLink ml in links)
        {
          ctt.Add(ml);
        }
        result = CollectHeaders(ctt, to);
      }
      finally
      {
        // Cleared in finally, so a failed read does not leave later calls rejected.
        _flagBusy = false;
      }
      return result;
    }

    /// <summary>
    /// Code allows to find all needed headers in file path collection
    /// </summary>
    /// <param name="paths">paths to seach</param>
    public static long CollectHeaders(IEnumerable<String> paths, ICollection<MailHeader> to)
    {
      long result = 0L;
      if (_flagBusy)
      {
        throw new WarningException(Zaltenor.Mail.Localizer.MailManager_WarningBusy);
      }
      _flagBusy = true;
      try
      {
        CollectList ctt = new CollectList();
        foreach (String path in paths)
        {
          ctt.Add(path);
        }
        result = CollectHeaders(ctt, to);
      }
      finally
      {
        _flagBusy = false;
      }
      return result;
    }

    /// <summary>
    /// Splits a path into the file part and the folder part found between two markers. The skip of
    /// 2 after the first marker's index sets where the folder part starts. For example, with length
    /// 30, the first marker at 10 and the second at 20, the file part is characters 0–9 and the
    /// folder part is the 8 characters from index 12. Without a later marker, the folder part runs
    /// to the end.
    /// </summary>
    private static Tuple<String, String> ParsePath(String fullName)
    {
      Int32 istart = fullName.IndexOf(Localizer.MailManager_IsQuery);
      Int32 ifinish = fullName.IndexOf(Localizer.MailManager_DoubledQuery);
      Int32 ilength = (ifinish > 0 ? ifinish : fullName.Length) - (istart + 2);

      String r1 = fullName.Substring(0, (istart > 0 ? istart : fullName.Length));
      // A first marker absent, or at index 0, leaves the whole string as the file part and uses
      // the StringTable value as the folder part.
      String r2 = (istart > 0 ? fullName.Substring(istart + 2, ilength) : StringTable.CachedString572());

      return new Tuple<String, String>(r1, r2);
    }

    #endregion
  }
}
