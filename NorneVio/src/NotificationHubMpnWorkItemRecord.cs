/*
 * Describes a mobile push notification work item: the notification ID and sync flag from the base
 * record plus a device ID list, with a ToString for logs.
 */
using System;
using System.Collections.Generic;

namespace NorneVio
{
  [Serializable]
  public class NotificationHubMpnWorkItemRecord : NotificationHubBaseRecord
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

    public List<string> DeviceIDs { get; set; } // hold devices that need notification in serial order

    public override string ToString()
    {
      var ret = string.Empty;
      try
      {
        ret = string.Format("mobile push notification work item {0} needsCloudUpSync:{1}",
          psnhubr_NotificationID, psnhubr_NeedsCloudUpSync);
      }
      catch (Exception ex)
      {
        // On a formatting error the exception is logged and an empty string is returned.
        EH.StdLogException(log, ex);
      }
      return ret;
    }
  }
}
