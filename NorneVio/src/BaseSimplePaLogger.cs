/*
 * Shared core of the loggers. Each call tags the message with its thread, records it in static
 * capped queues, and, when its level reaches the process-wide user level, writes it to the console
 * and queues a UDP line. Because the queues and the level are static, every derived instance reads
 * and writes one history, and SetLevel on any instance changes filtering for all. Readers take
 * array snapshots under the lock that also guards trimming. The GetMost... methods turn a snapshot
 * into newest-first text capped near a character count.
 */
namespace NorneVio
{
    using System;
    using System.Collections.Concurrent;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Keeps three process-wide capped queues (all entries, warnings, errors) that every logger
    /// instance shares, and sends entries at or above the user level over UDP.
    /// </summary>
    public abstract class BaseSimplePaLogger : IPALog
    {
        /// <summary>
        /// Fills the logger field of every UDP line and selects the format through
        /// GetUdpFormatStringAdjusted.
        /// </summary>
        public string LoggerName = string.Empty;
        /// <summary>
        /// Reports failures that happen inside logging itself.
        /// </summary>
        private static IPALog m_log = null;
        /// <summary>
        /// The trim loop runs before each enqueue while Count exceeds the cap. Starting from 1000
        /// entries, nothing is removed and the queue grows to 1001. From then on, each entry drops
        /// one old entry, so the queue stays at 1001.
        /// </summary>
        const int MAX_ERROR_WARN_QUEUE_SIZE = 1000;

        const int MAX_ALL_LOG_QUEUE_SIZE = 5000;

        /// <summary>
        /// Holds every buffered entry. Warnings and errors are also copied into their own queues.
        /// </summary>
        private static ConcurrentQueue<DateString> recentLog = new ConcurrentQueue<DateString>();

        private static ConcurrentQueue<DateString> recentWarnings = new ConcurrentQueue<DateString>();
        private static ConcurrentQueue<DateString> recentErrors = new ConcurrentQueue<DateString>();

        /// <summary>
        /// An entry passes when its numeric level is not below this value. Changing it affects
        /// every logger instance.
        /// </summary>
        public static int m_paUserDesiredLogLevel = PALogLevel.Info;
        /// <summary>
        /// The first value formatted into each UDP line; its default text stays until something
        /// assigns it.
        /// </summary>
        public static string DeviceInfoText = "Dev please implement DeviceName getter in derived class static ctor";

        private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }

        public DateString[] Activity
        {
            get
            {
                // The extra lock pairs the snapshot with trimming and enqueueing, which happen
                // under the same lock.
                lock (recentLog)
                {
                    // Returns a copy, so later logging does not change the returned array.
                    return recentLog.ToArray();
                }
            }
        }

        public DateString[] Warnings
        {
            get
            {
                lock (recentWarnings)
                {
                    return recentWarnings.ToArray();
                }
            }
        }

        public DateString[] Errors
        {
            get
            {
                lock (recentErrors)
                {
                    return recentErrors.ToArray();
                }
            }
        }

        public virtual IPALog GetSubLogger(string logID)
        {
            // Returns null unless a derived class overrides it; GetLogger below behaves the same
            // way.
            return null;
        }

        public virtual string Suffix()
        {
            // Appended to every message, so a derived class can add context to each line.
            return "";
        }

        private void LogIt(int thisLogLevel, string str)
        {
            try
            {
                // Entries from non-background threads are tagged "** UI **"; other entries carry
                // the managed thread ID.
                if (!Thread.CurrentThread.IsBackground)
                    str = string.Format("** UI ** {0} {1}", str, Suffix());
                else
                    str = string.Format("ID: {0} {1} {2}", Thread.CurrentThread.ManagedThreadId, str, Suffix());

                // The stamp uses local time. The UDP line formats it with
                // UDP_LOG_TIMESTAMP_FORMAT.
                DateString dateString = new DateString() { DatePart = DateTime.Now, StringPart = str };

                // Entries are buffered before the level check, so the history keeps INFO and above
                // even when output is filtered. DEBUG is buffered only at DEBUG level.
                EnqueueBasedOnErrorLevel(thisLogLevel, str, dateString);

                // An entry is sent only when its level is not below the user level.
                if (!(thisLogLevel < BaseSimplePaLogger.m_paUserDesiredLogLevel))
                {
                    bool Transmit = true;
                    Console.WriteLine(str);

                    if (Transmit)
                    {
                        try
                        {
                            // The arguments below fill format positions 0 to 5 in this order:
                            // device text, time, thread ID, logger name, level and message. The
                            // format string returned must use those indexes.
                            string udpFormat = UdpTextSender.GetUdpFormatStringAdjusted(this.LoggerName);
                            ClientShared.Instance.UdpSenderSingleton.QueueSendOperation(
                                string.Format(udpFormat,
                                DeviceInfoText,
                                dateString.DatePart.ToString(Logging.UDP_LOG_TIMESTAMP_FORMAT),
                                Thread.CurrentThread.ManagedThreadId,
                                this.LoggerName,
                                PALogLevel.LevelToString(thisLogLevel),
                                dateString.StringPart));
                        }
                        catch (Exception x)
                        {
                            // A failure to send is written to the console only, so that logging
                            // never calls back into itself.
                            Console.WriteLine(x);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Failures in formatting or queueing never reach the caller; they go to EH with
                // the class logger.
                EH.StdLogException(log, x);
            }
        }

        private void EnqueueBasedOnErrorLevel(int thisLogLevel, string str, DateString dateString)
        {
            try
            {
                if (BaseSimplePaLogger.m_paUserDesiredLogLevel != PALogLevel.Debug)
                    if (thisLogLevel == PALogLevel.Debug)
                        return;

                ConcurrentQueue<DateString> workList = null;

                // Only Error and Warn have their own queue. Every other level, including a custom
                // int, goes only to recentLog.
                if (thisLogLevel == PALogLevel.Error) workList = recentErrors;
                if (thisLogLevel == PALogLevel.Warn) workList = recentWarnings;

                DateString dequeuedToDiscard;

                if (workList != null)
                {
                    // Locks the queue object itself, the same lock the readers take, so a snapshot
                    // never sees a trim half done.
                    lock (workList)
                    {
                        while (workList.Count > MAX_ERROR_WARN_QUEUE_SIZE) workList.TryDequeue(out dequeuedToDiscard);
                        workList.Enqueue(dateString);
                    }
                }
                lock (recentLog)
                {
                    while (recentLog.Count > MAX_ALL_LOG_QUEUE_SIZE) recentLog.TryDequeue(out dequeuedToDiscard);
                    recentLog.Enqueue(dateString);

                }
            }
            catch (Exception x)
            {
                EH.StdLogException(log, x);
            }
        }

        public virtual void Debug(string fmt)
        {
            this.LogIt(PALogLevel.Debug, fmt);
        }

        public virtual void DebugFormat(string fmt, params object[] args)
        {
            // string.Format runs before LogIt even when the entry will be filtered out. A
            // malformed format throws FormatException to the caller because it sits outside
            // LogIt's try.
            this.LogIt(PALogLevel.Debug, string.Format(fmt, args));
        }

        public virtual void Error(string fmt)
        {
            this.LogIt(PALogLevel.Error, fmt);
        }

        public virtual void ErrorFormat(string fmt, params object[] args)
        {
            this.LogIt(PALogLevel.Error, string.Format(fmt, args));
        }

        public virtual IPALog GetLogger(string loggerName)
        {
            return null;
        }

        public virtual void Info(string fmt)
        {
            this.LogIt(PALogLevel.Info, fmt);
        }

        public virtual void InfoFormat(string fmt, params object[] args)
        {
            this.LogIt(PALogLevel.Info, string.Format(fmt, args));
        }

        public virtual void LogAtLevel(Type declaringType, string msg, int logLevel)
        {
            this.LogIt(logLevel, msg);
        }

        public virtual void SetLevel(int logLevel)
        {
            // Static, so this sets the level for every logger instance, not just this one.
            BaseSimplePaLogger.m_paUserDesiredLogLevel = logLevel;
        }

        public virtual void Warn(string fmt)
        {
            this.LogIt(PALogLevel.Warn, fmt);
        }

        public virtual void WarnFormat(string fmt, params object[] args)
        {
            this.LogIt(PALogLevel.Warn, string.Format(fmt, args));
        }

        /// <summary>
        /// logSize is a budget of characters, not a count of entries.
        /// </summary>
        public virtual string GetMoreRecentEntries(int logSize)
        {
            string result = string.Empty;
            try
            {
                DateString[] fullLogArray;
                lock (recentLog)
                {
                    fullLogArray = recentLog.ToArray();
                }
                result = GetMostRecentEntriesFromWorkList(logSize, fullLogArray);
            }
            catch (Exception x)
            {
                EH.StdLogException(log, x, ReflectionHelper.PrintNameVal(() => logSize, false));
            }
            return result;
        }

        public virtual string GetMostRecentEntriesForLogLevel(int logSize, int logLevel)
        {
            string result = string.Empty;
            try
            {
                DateString[] fullLogArray;

                switch (logLevel)
                {
                    case PALogLevel.Warn:
                        lock (recentWarnings)
                        {
                            fullLogArray = recentWarnings.ToArray();
                        }
                        break;
                    case PALogLevel.Error:
                        lock (recentErrors)
                        {
                            fullLogArray = recentErrors.ToArray();
                        }
                        break;
                    // Info, Debug and any other level read the queue of all entries.
                    default:
                        lock (recentLog)
                        {
                            fullLogArray = recentLog.ToArray();
                        }
                        break;
                }

                result = GetMostRecentEntriesFromWorkList(logSize, fullLogArray);

            }
            catch (Exception x)
            {
                EH.StdLogException(log, x, ReflectionHelper.PrintNameVal(() => logSize, false));
            }
            return result;
        }

        /// <summary>
        /// Joins entries newest first and stops once the text passes logSize characters, so the
        /// result can go one entry over the limit.
        /// </summary>
        private static string GetMostRecentEntriesFromWorkList(int logSize, DateString[] workList)
        {
            // With logSize 100 and entries of 60 characters plus a newline, the builder holds 61
            // after the first entry and keeps going, then holds 122 after the second and stops,
            // returning two entries. With logSize 0, only the newest entry comes back, and an
            // empty array gives an empty string. A negative size makes the StringBuilder
            // constructor throw, which the calling method logs before returning an empty string.
            StringBuilder b = new StringBuilder(logSize);
            for (int i = workList.Length - 1; i >= 0; i--)
            {
                b.AppendFormat("{0}" + Environment.NewLine, workList[i].ToString());
                if (b.Length > logSize)
                {
                    break;
                }
            }
            return b.ToString();
        }
    }
}
