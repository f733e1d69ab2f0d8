/*
 * Keeps the local notification store: received notifications, local dismissals and mobile push
 * work items, each in a case-insensitive dictionary keyed by message or notification ID and
 * persisted as JSON. RecordNotification builds an entry for an unseen message ID, stores it, lets
 * the base class groom old data at most once a day, saves through NotificationHubGlobal, then asks
 * the platform handler to show a toast. Dismissals and work items are added or updated by ID, and
 * each such call saves again. GroomEntries drops records of all three kinds older than the
 * configured maximum age.
 */
using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace NorneVio
{
  public class NotificationHubLocalDb : BaseNotificationHubDb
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
    /// Both limits are passed to TruncateWithMessageInMiddle: 40 for file names and 256 for message
    /// excerpts.
    /// </summary>
    const int MAX_FILENAME_LEN = 40;
    const int MAX_EXCERPT_LEN = 256;

    /// <summary>
    /// Case-insensitive keys mean IDs differing only in letter case share one slot.
    /// </summary>
    public Dictionary<string, PaQueryResultEntry> AllNotifications = new Dictionary<string, PaQueryResultEntry>(StringComparer.CurrentCultureIgnoreCase);
    public Dictionary<string, NotificationHubDismissalRecord> LocalDismissals = new Dictionary<string, NotificationHubDismissalRecord>(StringComparer.CurrentCultureIgnoreCase);
    public Dictionary<string, NotificationHubMpnWorkItemRecord> LocalMpnWorkItems = new Dictionary<string, NotificationHubMpnWorkItemRecord>(StringComparer.CurrentCultureIgnoreCase);

    public NotificationHubLocalDb()
    {
      // JsonFileName and JsonFilePath are inherited members; the file sits directly under the
      // configured base folder.
      JsonFileName = @"PSNHUBEntries2.json";
      JsonFilePath = Path.Combine(FendaDorConfig.BaseFolder, JsonFileName);
    }

    internal void RecordNotification(MessageWithUserID msg, FendaDorHost host, string mpfIDForSource)
    {
      // The timer is named after this method; the closing ElapsedMs call gets a 4000 threshold and
      // a 'took a long time' message.
      var elapsed_method = new ElapsedTimer(new StackTrace().GetFrame(0).GetMethod().Name);
      try
      {
        PaQueryResultEntry existingEntry = null;
        // A message ID already stored is logged and ignored, so a re-delivered message yields
        // neither a second entry nor a second toast.
        if (AllNotifications.TryGetValue(msg.MsgID, out existingEntry))
        {
          log.InfoFormat("{0} already has an entry for MsgID {1} notification will be discarded", new StackTrace().GetFrame(0).GetMethod().Name, msg.MsgID);
        }
        else
        {
          log.InfoFormat("{0} creating new PSNHUBE for {1}", new StackTrace().GetFrame(0).GetMethod().Name, msg.MarkupText);
          // A null result means the topic was deleted or building failed; either way no toast is
          // shown.
          var psnhubEntry = RecordEntryAndSave(msg, mpfIDForSource, host);
          if (psnhubEntry != null && ClientShared.Instance.PlatformSpecificHandler != null)
          {
            ClientShared.Instance.PlatformSpecificHandler.ShowToastNotification(psnhubEntry);
          }
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex);
      }
      elapsed_method.ElapsedMs(4000, "{0} took a long time to complete (mutex  holder)", new StackTrace().GetFrame(0).GetMethod().Name);
    }

    private PaQueryResultEntry RecordEntryAndSave(MessageWithUserID msg, string mpfIDForSource, FendaDorHost host)
    {
      var entry = new PaQueryResultEntry();
      try
      {
        // The user name is resolved first because both the special-message transform and the
        // excerpt need it; the transform takes msg by ref, so later reads see the transformed
        // message.
        var userName = PaConverters.GetUserNameForDeviceProfileID(host, msg.UserID);
        UserInterfaceShared.TransformSpecialMessageTypesForTopicChat(ref msg, userName);
        entry.paqre_AppID = host.AppID;
        entry.paqre_TopicID = msg.ChannelID;
        entry.paqre_ObjectPath = msg.ObjectPath;
        entry.paqre_Context = msg.Context;
        entry.paqre_CircleName = host.GetCircleName();
        // The topic is fetched to test its deleted flag; for a deleted topic the entry becomes
        // null and nothing is stored or saved.
        var topic = host.GetMergedTopicByID(msg.ChannelID);

        // filter deleted
        if(!(topic?.PublicSettings.IsDeleted).NullSafeToBool())
        {
          entry.paqre_ChannelName = topic?.PrivateSettings?.Name;
          entry.paqre_NotifEntryMessage = GetNotifMessageForMsgType(msg, host, userName);
          entry.paqre_PaObjectType = PaConverters.GetPaObjectTypeForMarkupTextRelatedMessage(msg);
          entry.paqre_SourceMsgID = msg.MsgID;
          entry.paqre_SourceDateUTC = msg.MsgTime;
          entry.paqre_NotifProcessedDateUTC = DateTime.UtcNow;
          entry.paqre_SourceMPFID = mpfIDForSource;

          // The key is the source message ID, the same key RecordNotification checks for
          // duplicates; grooming and the save run after each insertion.
          AllNotifications[entry.paqre_SourceMsgID] = entry;
          GroomOldEntries();
          NotificationHubGlobal.Instance.PersistToDisk();
        }
        else
          entry = null;
      }
      catch (Exception ex)
      {
        // Any failure discards the partly built entry, so the caller shows no toast.
        entry = null;
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => mpfIDForSource), ReflectionHelper.PrintNameVal(() => msg));
      }
      return entry;
    }

    private string GetNotifMessageForMsgType(MessageWithUserID msg, FendaDorHost host, string userName)
    {
      string ret = string.Empty;
      MessageTypes mt = (MessageTypes)msg.MsgType;
      // Only these types get text; any other type leaves an empty excerpt. A Question uses the
      // title from its additional JSON, a QuestionAnswer a blurb built from the host, and
      // ImageBase64 a fixed placeholder.
      if (
        mt == MessageTypes.MarkupText
        || mt == MessageTypes.QuestionComment
        || mt == MessageTypes.AnswerComment
        || mt == MessageTypes.Answer
        || mt == MessageTypes.QandAFileMessage
        ) // 100
      {
        ret = msg.MarkupText.TruncateWithMessageInMiddle(MAX_EXCERPT_LEN);
        // Text and comment types may be rewritten to name the file they refer to.
        TransformSpecialMessageTypesForNotifications(ref ret, msg, host);
      }
      else if (mt == MessageTypes.Question)
      {
        ret = QandAQuestion.ExtractQandaQuestionTitle(msg.AdditionalDataJson).NullSafeToString().TruncateWithMessageInMiddle(MAX_EXCERPT_LEN);
      }
      else if (mt == MessageTypes.QuestionAnswer)
      {
        ret = QandAQuestion.GetQuestionAnswerBlurb(host, msg).NullSafeToString().TruncateWithMessageInMiddle(MAX_EXCERPT_LEN);
      }
      else if (mt == MessageTypes.ImageBase64) // 101
      {
        ret = "[an image was added]";
        TransformSpecialMessageTypesForNotifications(ref ret, msg, host);
      }

      return ret;
    }

    static void TransformSpecialMessageTypesForNotifications(ref string ret, MessageWithUserID msg, FendaDorHost host)
    {
      // HACK hack to fix up broken files like 33928 that have qanda comment types that refer to an actual file
      try
      {
        // Notification-worthy Q&A messages keep their text unchanged.
        if (msg.IsQandA_NotifWorthy()) return;

        // Both ObjectPath and Context must be non-empty, and ObjectPath is looked up as a file map
        // ID. Example: text 'looks good' on a file named 'report.pdf' becomes Comment on
        // 'report.pdf': looks good.
        if (msg.ObjectPath.NotNullEmpty() && msg.Context.NotNullEmpty())
        {
          // HACK since mobile metadata not always updated
          var fr = host.FileMapManager.GetFileRecordByFmapId(msg.ObjectPath);

          if (fr != null)
          {
            ret = string.Format("Comment on '{0}': {1}", fr.FileName.TruncateWithMessageInMiddle(MAX_FILENAME_LEN), ret.TruncateWithMessageInMiddle(MAX_EXCERPT_LEN));
          }
          else
          {
            // With no file record the text stays as it was and only an info line is logged.
            log.InfoFormat("{0} got a message with an ObjectPath {1} but FileMap lookup failed. This may be because the file has not replicated yet.", new StackTrace().GetFrame(0).GetMethod().Name, msg.ObjectPath);
          }
        }
      }
      catch (Exception ex)
      {
        // ret is copied to a local because a ref parameter cannot be captured by the lambda passed
        // to PrintNameVal.
        string retForLog = ret;
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg), ReflectionHelper.PrintNameVal(() => retForLog));
      }
    }

    internal override void GroomEntries()
    {
      try
      {
        // tsGroomLimit is set by GroomOldEntries before it calls this. Example:
        // MAX_NOTIF_AGE_IN_DAYS of 30 gives 720 hours, so records dated before now minus 30 days
        // go.
        var dateThreshold = DateTime.UtcNow.Subtract(tsGroomLimit);

        // Matches are copied to a list first because removing keys while enumerating the
        // dictionary would throw. Notifications are aged by source message time, dismissals and
        // work items by creation date.
        var oldEntriesDictionary = AllNotifications.Where(kvp => kvp.Value.paqre_SourceDateUTC < dateThreshold).ToList();
        foreach (var oldEntry in oldEntriesDictionary)
        {
          AllNotifications.Remove(oldEntry.Key);
        }
        var oldDismissalsDictionary = LocalDismissals.Where(kvp => kvp.Value.psnhubr_SourceCreateDateUTC < dateThreshold).ToList();
        foreach (var oldEntry in oldDismissalsDictionary)
        {
          LocalDismissals.Remove(oldEntry.Key);
        }
        var oldMpnsDictionary = LocalMpnWorkItems.Where(kvp => kvp.Value.psnhubr_SourceCreateDateUTC < dateThreshold).ToList();
        foreach (var oldEntry in oldMpnsDictionary)
        {
          LocalMpnWorkItems.Remove(oldEntry.Key);
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex);
      }
    }

    public void RecordLocalDismissalAndSave(PaQueryResultEntry entry, bool needsCloudUpSync = true)
    {
      try
      {
        // An existing dismissal only gets its sync flag overwritten and keeps its creation date;
        // otherwise a new record dated by G.TimeFix.UtcNow is added under the message ID.
        NotificationHubDismissalRecord existingEntry = null;
        if (LocalDismissals.TryGetValue(entry.paqre_SourceMsgID, out existingEntry))
        {
          existingEntry.psnhubr_NeedsCloudUpSync = needsCloudUpSync;
        }
        else
        {
          LocalDismissals[entry.paqre_SourceMsgID] = new NotificationHubDismissalRecord()
          {
            psnhubr_NotificationID = entry.paqre_SourceMsgID,
            psnhubr_SourceCreateDateUTC = G.TimeFix.UtcNow,
            psnhubr_NeedsCloudUpSync = needsCloudUpSync,
            psnhubr_AppID = entry.paqre_AppID
          };
        }
        // do not need to remove this because the list is recreated when new toasts are posted
        NotificationHubGlobal.Instance.HideToast(entry.paqre_SourceMsgID);
        NotificationHubGlobal.Instance.PersistToDisk();
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => entry));
      }
    }

    public void RecordMpnWorkItemAndSave(NotificationHubMpnWorkItemRecord entry)
    {
      try
      {
        NotificationHubMpnWorkItemRecord existingEntry = null;
        // The first work item for a notification ID is kept; a later one is logged and dropped,
        // yet the save still runs.
        if (!LocalMpnWorkItems.TryGetValue(entry.psnhubr_NotificationID, out existingEntry))
        {
          LocalMpnWorkItems[entry.psnhubr_NotificationID] = entry;
        }
        else
        {
          log.WarnFormat("{0} work item already exists, not saving msgid {1}", new StackTrace().GetFrame(0).GetMethod().Name, entry.psnhubr_NotificationID);
        }
        NotificationHubGlobal.Instance.PersistToDisk();
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => entry));
      }
    }

    internal void RecordMpnWorkItemsAsCompleteAndSave(List<NotificationHubMpnWorkItemRecord> workItems)
    {
      try
      {
        foreach (var workItem in workItems)
        {
          NotificationHubMpnWorkItemRecord existingEntry;
          // Only the notification ID of each passed item is used; the stored record is the one
          // marked as needing no cloud sync, and unknown IDs are logged and skipped.
          if (LocalMpnWorkItems.TryGetValue(workItem.psnhubr_NotificationID, out existingEntry))
          {
            existingEntry.psnhubr_NeedsCloudUpSync = false;
          }
          else
          {
            log.WarnFormat("{0} unable to find mpnWorkItem {1}", new StackTrace().GetFrame(0).GetMethod().Name, workItem.psnhubr_NotificationID);
          }
        }
        NotificationHubGlobal.Instance.PersistToDisk();
      }
      catch (Exception ex)
      {
        // A null list throws inside the try and is only logged; an empty list still triggers a
        // save.
        EH.StdLogException(log, ex);
      }
    }
  }
}
