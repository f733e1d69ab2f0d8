using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NorneVio
{
  /// <summary>
  /// Per-circle notification processing (host.NotificationHub). Decides for each incoming message
  /// whether the current user should be notified and records it in the process-wide store, and
  /// keeps the circle's shared dismissal file SYS.mpf.NTF in step with the local dismissals.
  /// </summary>
  public class NotificationHub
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
    /// The message types that NotificationHubLocalDb builds a notification text for.
    /// </summary>
    static readonly List<MessageTypes> NotificationWorthyMessageTypes = new List<MessageTypes>()
    {
      MessageTypes.MarkupText,
      MessageTypes.Question,
      MessageTypes.Answer,
      MessageTypes.QuestionComment,
      MessageTypes.AnswerComment,
      MessageTypes.QandAFileMessage,
      MessageTypes.QuestionAnswer,
      MessageTypes.ImageBase64,
    };

    static readonly char[] KEYWORD_SEPARATORS = new char[] { ',', ';', '\r', '\n' };

    FendaDorHost m_host;

    public NotificationHub(FendaDorHost host)
    {
      m_host = host;
    }

    /// <summary>
    /// Messages from this device or from another device of the current user, messages already
    /// dismissed, and types without a notification text are skipped. The rest is checked against
    /// the user's notification settings for the topic (or the global ones): an empty keyword list
    /// matches nothing, MATCH_ALL_ACTIVITY matches everything but QandA messages, which go only to
    /// the stakeholders NotificationHubQandA finds, and otherwise the message text must contain one
    /// of the keywords.
    /// </summary>
    public void HandleIncomingMessage(MessageWithUserID msg)
    {
      try
      {
        if (!NotificationWorthyMessageTypes.Contains((MessageTypes)msg.MsgType)) return;
        if (msg.UserID.EqualsInsensitive(FendaDorConfig.DeviceProfileID)) return;

        var me = m_host.PeerCache.GetMasterProfileCurrentUser();
        if (me == null) return;
        var source = m_host.PeerCache.GetMasterProfileForDeviceID(msg.UserID);
        if (source != null && source.MasterProfileID.EqualsInsensitive(me.MasterProfileID)) return;

        var localDb = NotificationHubGlobal.Instance.LocalDb;
        if (msg.MsgID == null || localDb.LocalDismissals.ContainsKey(msg.MsgID)) return;

        var notifyNeeded = false;
        var keywords = GetKeywordMatch(me, msg.ChannelID);
        if (keywords == NotificationSettingsForContext.NOTIF_SETTINGS_MATCH_ALL_ACTIVITY)
        {
          notifyNeeded = true;
          if (msg.IsQandA_NotifWorthy())
          {
            var qanda = new NotificationHubQandA(msg, m_host);
            qanda.DecideIfNotifyNeededAllActivity(msg, me.MasterProfileID, ref notifyNeeded);
          }
        }
        else if (keywords.NotNullEmpty())
        {
          var text = msg.MarkupText.NullSafeToString();
          notifyNeeded = keywords.Split(KEYWORD_SEPARATORS, StringSplitOptions.RemoveEmptyEntries)
            .Select(kw => kw.Trim())
            .Any(kw => kw.Length > 0 && text.ContainsInsensitive(kw));
        }

        if (notifyNeeded)
        {
          using (new PaMutex(NotificationHubGlobal.NOTIF_HUB_MUTEX, PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
          {
            localDb.RecordNotification(msg, m_host, source != null ? source.MasterProfileID : string.Empty);
          }
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg, false));
      }
    }

    /// <summary>
    /// The topic's own settings win; without them the global context applies, and without those
    /// the defaults (all activity). Mobile devices use the mobile keyword list.
    /// </summary>
    static string GetKeywordMatch(MasterProfileSettings me, string topicID)
    {
      var context = NotificationSettingsForContext.NOTIF_SETTINGS_GLOBAL_CONTEXT;
      if (topicID.NotNullEmpty() && me.NotificationSettings != null && me.NotificationSettings.ContainsKey(topicID))
      {
        context = topicID;
      }
      var settings = me.GetNotificationSettingForContext(context);

      var platform = DeviceProfileInfo.GetDevicePlatform();
      if (platform == DevicePlatform.PLATFORM_IOS || platform == DevicePlatform.PLATFORM_ANDROID)
        return settings.MobileKeywordMatch;

      return settings.ComputerKeywordMatch;
    }

    /// <summary>
    /// Called when this circle's SYS.mpf.NTF file arrives. Dismissals found in it that this device
    /// does not have yet are recorded locally (already up to date with the cloud) and their toasts
    /// hidden; the store is then saved, which also writes back this device's own pending ones.
    /// </summary>
    public void LoadOnDiskNTF()
    {
      try
      {
        using (new PaMutex(NotificationHubGlobal.NOTIF_HUB_MUTEX, PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
        {
          var path = NotificationHubSharedDb.GetMasterProfileNTFFilePath(m_host, m_host.GetMasterID());
          var sharedDb = ReadSharedDb(path);
          var localDb = NotificationHubGlobal.Instance.LocalDb;

          var added = 0;
          foreach (var shared in sharedDb.AllEntries.Values)
          {
            if (!localDb.LocalDismissals.ContainsKey(shared.psnhubr_NotificationID))
            {
              localDb.LocalDismissals[shared.psnhubr_NotificationID] = new NotificationHubDismissalRecord()
              {
                psnhubr_NotificationID = shared.psnhubr_NotificationID,
                psnhubr_SourceCreateDateUTC = shared.psnhubr_SourceCreateDateUTC,
                psnhubr_NeedsCloudUpSync = false,
                psnhubr_AppID = m_host.AppID
              };
              NotificationHubGlobal.Instance.HideToast(shared.psnhubr_NotificationID);
              added++;
            }
          }
          log.InfoFormat("{0} {1} has {2} dismissals, {3} new for this device", EH.MethodName("LoadOnDiskNTF"), Path.GetFileName(path), sharedDb.AllEntries.Count, added);

          var pending = localDb.LocalDismissals.Values.Any(rec => rec.psnhubr_NeedsCloudUpSync && rec.psnhubr_AppID.EqualsInsensitive(m_host.AppID));
          if (added > 0 || pending)
          {
            NotificationHubGlobal.Instance.PersistToDisk();
          }
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex);
      }
    }

    /// <summary>
    /// Merges this circle's dismissals that still need cloud up-sync into the SYS.mpf.NTF file
    /// (read fresh, so dismissals from other devices are kept), saves it, records it for file sync
    /// and clears their flags. The caller saves the local store.
    /// </summary>
    internal void SaveDismissalsToNTF()
    {
      try
      {
        using (new PaMutex(NotificationHubGlobal.NOTIF_HUB_MUTEX, PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
        {
          var pending = NotificationHubGlobal.Instance.LocalDb.LocalDismissals.Values.Where(rec => rec.psnhubr_NeedsCloudUpSync && rec.psnhubr_AppID.EqualsInsensitive(m_host.AppID)).ToList();
          if (pending.Count == 0) return;

          var path = NotificationHubSharedDb.GetMasterProfileNTFFilePath(m_host, m_host.GetMasterID());
          var sharedDb = ReadSharedDb(path);
          foreach (var rec in pending)
          {
            if (!sharedDb.AllEntries.ContainsKey(rec.psnhubr_NotificationID))
            {
              sharedDb.AllEntries[rec.psnhubr_NotificationID] = new NotificationHubDismissalRecord()
              {
                psnhubr_NotificationID = rec.psnhubr_NotificationID,
                psnhubr_SourceCreateDateUTC = rec.psnhubr_SourceCreateDateUTC,
                psnhubr_NeedsCloudUpSync = false,
                psnhubr_AppID = rec.psnhubr_AppID
              };
            }
          }
          sharedDb.GroomOldEntries();
          if (sharedDb.Save())
          {
            m_host.RecordPrivateFile(string.Empty, path, false, false, false, false);
            foreach (var rec in pending)
            {
              rec.psnhubr_NeedsCloudUpSync = false;
            }
          }
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex);
      }
    }

    /// <summary>
    /// A missing or unreadable file gives an empty db bound to the path.
    /// </summary>
    static NotificationHubSharedDb ReadSharedDb(string path)
    {
      NotificationHubSharedDb sharedDb = null;
      try
      {
        if (File.Exists(path))
        {
          sharedDb = JsonConvert.DeserializeObject<NotificationHubSharedDb>(File.ReadAllText(path));
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => path, false));
      }
      if (sharedDb == null) sharedDb = new NotificationHubSharedDb();
      sharedDb.SetJsonFilePath(path);
      return sharedDb;
    }
  }
}
