using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;

namespace NorneVio
{
  // Single responsibility - enable storing any type of persisted json using an array or dictionary
  public class BaseNotificationHubDb : BasePersistedJson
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

    public DateTime LastGroomedUTC = DateTime.MinValue;

    internal virtual void GroomEntries()
    {
      // typically do nothing, subclasses should override
    }

    internal TimeSpan tsGroomLimit;

    /// <summary>
    /// Runs GroomEntries at most once every 24 hours. The first call always runs, because
    /// LastGroomedUTC starts at DateTime.MinValue.
    /// </summary>
    internal void GroomOldEntries()
    {
      try
      {
        var hours = FendaDorConfig.Settings.MAX_NOTIF_AGE_IN_DAYS * 24;

        // Set before the daily check so overrides read the current limit. For example, 30 days
        // gives 720 hours.
        tsGroomLimit = new TimeSpan(hours, 0, 0);

        // get into work only once per day
        if (DateTime.UtcNow.Subtract(LastGroomedUTC).TotalHours > 24)
        {
          GroomEntries();
          LastGroomedUTC = DateTime.UtcNow;
        }
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex);
      }
    }
  }

}
