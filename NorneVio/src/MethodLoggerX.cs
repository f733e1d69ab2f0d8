/*
 * Measures and logs how long a block of code takes. Log returns a Scope that logs "enter" with the
 * caller's member name when it is created and "leave" with the elapsed milliseconds when it is
 * disposed, both at one level. The one-argument overload uses Debug.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace NorneVio
{
    /// <summary>
    /// using (MethodLoggerX.Log(...)) logs entering and leaving a method with the time it took.
    /// </summary>
    public static class MethodLoggerX
    {
        public static IDisposable Log([CallerMemberName] string name = "")
        {
            return new Scope(name, PALogLevel.Debug);
        }

        public static IDisposable Log(int logLevel, [CallerMemberName] string name = "")
        {
            return new Scope(name, logLevel);
        }

        private class Scope : IDisposable
        {
            private readonly string m_name;
            private readonly int m_level;
            /// <summary>
            /// Starts timing when the Scope is constructed, which is before the "enter" line is
            /// written.
            /// </summary>
            private readonly Stopwatch m_watch = Stopwatch.StartNew();

            public Scope(string name, int level)
            {
                m_name = name;
                m_level = level;
                Logging.AppLogger?.LogAtLevel(typeof(MethodLoggerX), "enter " + m_name, m_level);
            }

            public void Dispose()
            {
                // If Logging.AppLogger is null, nothing is logged, but timing still runs.
                Logging.AppLogger?.LogAtLevel(typeof(MethodLoggerX), string.Format("leave {0} after {1} ms", m_name, m_watch.ElapsedMilliseconds), m_level);
            }
        }
    }
}
