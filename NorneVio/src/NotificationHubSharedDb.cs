using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio
{
  /// <summary>
  /// Store date in this file that must be available for all PA apps signed into a domain.
  /// This file will be read into memory by all processes, not just the UI process
  /// 
  /// Examples include which SYS notifications the app has dismissed
  /// </summary>
  public class NotificationHubSharedDb : BaseNotificationHubDb
  {
    private static IPALog m_log;
    static IPALog log
    {
      get
      {
        if (m_log == null) m_log = Logging.GetClassLogger("");

        return m_log;
      }
    }
       
    /// <summary>
    /// Keyed by notification ID, case-insensitively.
    /// </summary>
    public Dictionary<string, NotificationHubDismissalRecord> AllEntries = new Dictionary<string, NotificationHubDismissalRecord>(StringComparer.CurrentCultureIgnoreCase);

    public NotificationHubSharedDb()
    {

    }

    public static string GetMasterProfileNTFFilePath(FendaDorHost host, string masterID)
    {
      return PaConverters.GetLocalSysFilePathStatic(GetMasterProfileNTFFileName(masterID), host);
    }

    /// <summary>
    /// For example, masterID "abc" gives "SYS.abc.NTF". The full path is resolved through the
    /// host's local system folder.
    /// </summary>
    public static string GetMasterProfileNTFFileName(string masterID)
    {
      return string.Format("{0}.{1}.{2}", "SYS", masterID, "NTF");
    }

    // remove all items that are currently in the collections if they are after measured against the threshold
    // below the goal is to remove data in memory that is older than Today.Subtract(threshold)
    // typically this would be thirty days by default

    internal override void GroomEntries()
    {
      try
      {
        var dateThreshold = DateTime.UtcNow.Subtract(tsGroomLimit);

        // Dismissals are aged by their creation date. Matches are copied to a list first, because
        // removing from a Dictionary while enumerating it throws.
        var oldEntriesDictionary = AllEntries.Where(kvp => kvp.Value.psnhubr_SourceCreateDateUTC < dateThreshold).ToList();
        foreach (var oldEntry in oldEntriesDictionary)
        {
          AllEntries.Remove(oldEntry.Key);
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex);
      }
    }
  }
}
