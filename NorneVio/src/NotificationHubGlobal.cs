using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio
{
  /// <summary>
  /// Process-wide part of the notification hub: owns the one local store (PSNHUBEntries2.json in
  /// the base folder) that every circle's NotificationHub records into, saves it and hides toasts.
  /// </summary>
  public class NotificationHubGlobal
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
    /// Held while the local store or a circle's NTF file is read or changed. PaMutex is re-entrant
    /// per thread, so code holding it may call PersistToDisk.
    /// </summary>
    public const string NOTIF_HUB_MUTEX = "NotificationHubGlobal.LocalDb";

    /// <summary>
    /// True only while PersistToDisk is writing the store, so PaQueryResultEntry.ShouldSerialize
    /// leaves out the _transient members.
    /// </summary>
    public static bool PersistToDiskMode = false;

    private static readonly object s_instanceLock = new object();
    private static NotificationHubGlobal m_instance;

    public static NotificationHubGlobal Instance
    {
      get
      {
        lock (s_instanceLock)
        {
          if (m_instance == null) m_instance = new NotificationHubGlobal();
        }
        return m_instance;
      }
    }

    public NotificationHubLocalDb LocalDb { get; private set; }

    private NotificationHubGlobal()
    {
      LocalDb = BasePersistedJson.LoadJsonObject<NotificationHubLocalDb>();
      if (LocalDb == null)
      {
        // LoadJsonObject returns null only when it failed outright; start empty, the next save writes the file
        log.WarnFormat("{0} could not load the notification store, starting empty", EH.MethodName("NotificationHubGlobal"));
        LocalDb = new NotificationHubLocalDb();
      }
    }

    /// <summary>
    /// Dismissals made on this device are first written to their circle's shared SYS.mpf.NTF
    /// file, so the user's other devices learn of them; then the local store is saved.
    /// </summary>
    public void PersistToDisk()
    {
      try
      {
        using (new PaMutex(NOTIF_HUB_MUTEX, PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
        {
          var appIDs = LocalDb.LocalDismissals.Values.Where(rec => rec.psnhubr_NeedsCloudUpSync).Select(rec => rec.psnhubr_AppID).Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
          foreach (var appID in appIDs)
          {
            var host = ClientShared.Instance.GetFendadorHostByID(appID, true);
            if (host != null && host.NotificationHub != null)
            {
              host.NotificationHub.SaveDismissalsToNTF();
            }
          }

          PersistToDiskMode = true;
          try
          {
            LocalDb.Save();
          }
          finally
          {
            PersistToDiskMode = false;
          }
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex);
      }
    }

    /// <summary>
    /// Marks the notification for this source message as dismissed, so lists built from the store
    /// no longer show it as a toast. The entry itself stays until grooming removes it.
    /// </summary>
    public void HideToast(string sourceMsgID)
    {
      try
      {
        PaQueryResultEntry entry = null;
        if (sourceMsgID.NotNullEmpty() && LocalDb.AllNotifications.TryGetValue(sourceMsgID, out entry))
        {
          entry.paqre_Dismissed_transient = true;
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => sourceMsgID));
      }
    }
  }
}
