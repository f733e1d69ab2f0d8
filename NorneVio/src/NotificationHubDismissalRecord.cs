/*
 * Holds a notification's dismissal and renders it for logs as a tag, the notification ID and its
 * cloud up-sync flag.
 */
using System;

namespace NorneVio
{
  [Serializable]
  public class NotificationHubDismissalRecord : NotificationHubBaseRecord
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

    public override string ToString()
    {
      var ret = string.Empty;
      try
      {
        ret = string.Format("PSNHUBDISMISSAL {0} needsCloudUpSync:{1}",
          psnhubr_NotificationID, psnhubr_NeedsCloudUpSync);
      }
      catch (Exception ex)
      {
        // A formatting failure is logged, and ToString then returns the empty string instead of
        // throwing.
        EH.StdLogException(log, ex);
      }
      return ret;
    }
  }
}
