using System.Diagnostics;

namespace NorneVio
{
    /// <summary>
    /// Labelled stopwatch: ElapsedMs logs a step as a warning when it took longer than the
    /// threshold since the timer started, and at debug level otherwise.
    /// </summary>
    public class ElapsedTimer
    {
        private static IPALog m_log; private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger("ElapsedTimer"); return m_log; } }
        private readonly string m_name;
        private readonly Stopwatch m_watch = Stopwatch.StartNew();

        public ElapsedTimer(string name)
        {
            m_name = name;
        }

        public void ElapsedMs(string step, int warnThresholdMs)
        {
            long ms = m_watch.ElapsedMilliseconds;
            string text = string.Format("{0} {1} took {2} ms", m_name, step, ms);
            if (ms > warnThresholdMs)
                log?.Warn(text);
            else
                log?.Debug(text);
        }

        public void ElapsedMs(int warnThresholdMs, string fmt, params object[] args)
        {
            ElapsedMs(string.Format(fmt, args), warnThresholdMs);
        }
    }
}
