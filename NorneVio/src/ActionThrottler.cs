using System;
using System.Threading;

namespace NorneVio
{
    /// <summary>
    /// Coalesces requests: ActionRequested fires once minSeconds after the latest request, but no
    /// later than maxSeconds after the first one of a burst; an immediate request fires at once.
    /// </summary>
    public class ActionThrottler
    {
        private static IPALog log { get { return Logging.GetClassLogger("ActionThrottler"); } }
        private readonly object m_lock = new object();
        private readonly string m_name;
        private readonly TimeSpan m_min;
        private readonly TimeSpan m_max;
        private readonly Timer m_timer;
        private DateTime m_firstRequestUtc = DateTime.MinValue;

        public event EventHandler ActionRequested;

        public ActionThrottler(string name, int minSeconds, int maxSeconds)
        {
            m_name = name;
            m_min = TimeSpan.FromSeconds(minSeconds);
            m_max = TimeSpan.FromSeconds(maxSeconds);
            m_timer = new Timer(_ => Fire(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public void RequestAction(bool immediate)
        {
            lock (m_lock)
            {
                DateTime now = DateTime.UtcNow;
                if (m_firstRequestUtc == DateTime.MinValue)
                    m_firstRequestUtc = now;
                TimeSpan due = immediate ? TimeSpan.Zero : m_min;
                TimeSpan untilMax = m_firstRequestUtc + m_max - now;
                if (untilMax < due)
                    due = untilMax < TimeSpan.Zero ? TimeSpan.Zero : untilMax;
                m_timer.Change(due, Timeout.InfiniteTimeSpan);
            }
        }

        private void Fire()
        {
            lock (m_lock)
            {
                m_firstRequestUtc = DateTime.MinValue;
            }
            try
            {
                ActionRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, m_name);
            }
        }
    }

    /// <summary>
    /// Told the ID of a topic it asked FendaDorHost.TopicCreate to make.
    /// </summary>
    public interface ICircleManipulator
    {
        void NewChannelCreated(string topicID);
    }

    /// <summary>
    /// The per-circle host, as NewFendaDorFoundEventArgs hands it on.
    /// </summary>
    public interface IFendaDorHost
    {
    }

    /// <summary>
    /// Startup steps reported by StartupEventArgs.
    /// </summary>
    public enum StartupEvents
    {
    }
}
