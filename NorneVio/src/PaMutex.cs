/*
 * Gives named, in-process mutual exclusion through a static, case-insensitive dictionary that maps
 * each mutex name to a lock record, guarded by one shared monitor. Constructing a PaMutex polls
 * that dictionary until it can claim the name or the wait runs out, and it never throws on
 * timeout; the caller reads OwnsMutex to learn the result. A thread that already holds the name
 * gets a reentrant instance that shares the outer record. Dispose reports long or heavily
 * contended holds and, for the outermost holder, removes the entry so waiters can claim it;
 * ResetMutex drops an entry by force.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;
using System.Linq.Expressions;
using System.Collections.Concurrent;
using System.Timers;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;
using MessagesPCL;

namespace NorneVio
{
	public class PaMutex : IDisposable
	{
		private bool disposed = false;
		//
        public string MutexNameLegal = string.Empty; // stands for "mutual exclusion" mutex
        /// <summary>
        /// Set once at the end of the constructor; it stays false on timeout or if the constructor
        /// catches an exception.
        /// </summary>
        private bool m_OwnsMutex = false;
        private bool m_reentrantMutex = false;
        /// <summary>
        /// Set only when this instance created the dictionary entry. Dispose compares it by
        /// reference, so it never removes a record it did not create.
        /// </summary>
        private PaMutexLockInfo m_lockInfo = null;
        public TimeSpan TimeToWait = new TimeSpan();
        /// <summary>
        /// Taken when construction starts, so the hold time that Dispose reports includes any time
        /// spent waiting.
        /// </summary>
        DateTime MutexLifetimeStart = DateTime.MinValue;

        // #2439 these constants control the logging when (presumably) a mutex is being waited on for an extended period of time
        // and we issue a log noting the problem, rather than spam the logging directory each time we waited on a mutex for 
        // a few milliseconds.
        const long THRESHOLD_NUM_CYCLES_BLOCKED = 4;
        /// <summary>
        /// Dispose logs a hold when more than 4 blocked poll cycles were counted, or when the hold
        /// lasted over 500 ms and anything was blocked at all.
        /// </summary>
        const long THRESHOLD_MS_BLOCKED = 500;

        static IPALog m_log = null;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger(Assembly.GetExecutingAssembly().GetName().Name);

                return m_log;
            }
        } //  log

        public bool OwnsMutex
        {
            get
            {
                return (m_OwnsMutex);
            }
        } // OwnsMutex

        /// <summary>
        /// True only for an instance that acquired the name by finding its own thread already
        /// holding it.
        /// </summary>
        public bool ThreadAlreadyOwnedMutex()
        {
            return m_reentrantMutex && m_OwnsMutex;
        } // ThreadAlreadyOwnedMutex()

        /// <summary>
        /// Sometimes we want to reset what we think our Locks dict THINKS has a mutex. 
        /// We want that thought deleted so we can aquire the actual mutex. This method causes
        /// the script DELETE THIS ENTRY!
        /// </summary>
        /// <param name="mutexName"></param>
        public static void ResetMutex(string mutexName)
        {
            try
            {
                bool removed = false;
                lock(lockForLocks)
                {
                    // Removes the entry whoever holds it. The holder still believes it owns the
                    // name, and another thread can now acquire it at the same time.
                    removed = Locks.Remove(mutexName);
                }
                if (removed)
                {
                    log.WarnFormat("{0} reset the mutex for {1}", new StackFrame().GetMethod().Name, mutexName);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => mutexName, false));
            }

        }

        public PaMutex(string mutexName, TimeSpan timeToWait, bool DevLogIfTimesOut = true)
        {
            try
            {
                MutexLifetimeStart = DateTime.UtcNow;
                TimeToWait = timeToWait;
                MutexNameLegal = mutexName;
                DateTime waitStart = DateTime.UtcNow;
                string holderCallStack = string.Empty;
                bool gotIt = false;
                int cycles = 0;

                // Each pass checks the dictionary under the monitor, then sleeps 25 ms outside it
                // so the holder can release. The timeout is checked only after a sleep, so a zero
                // timeToWait still makes one attempt and one 25 ms sleep before giving up.
                while (true)
                {
                    lock (lockForLocks)
                    {
                        PaMutexLockInfo info = null;
                        if (Locks.TryGetValue(MutexNameLegal, out info))
                        {
                            // Matching is by managed thread id, so reentrancy works only on the
                            // same thread, and no new entry or record is made.
                            if (info.LockThreadId == Thread.CurrentThread.ManagedThreadId)
                            {
                                // the same thread already holds this mutex
                                m_reentrantMutex = true;
                                gotIt = true;
                            }
                            else
                            {
                                holderCallStack = info.LockObtainerCallStack;
                                // Every waiter increments this once per poll cycle, so it counts
                                // cycles rather than distinct callers: one waiter blocked for 150
                                // ms adds about 6.
                                Interlocked.Increment(ref info.LocksBlocked);
                            }
                        }
                        else
                        {
                            info = new PaMutexLockInfo();
                            info.LockObtainedDateTimeUtc = DateTime.UtcNow;
                            info.LockThreadId = Thread.CurrentThread.ManagedThreadId;
                            // The holder's stack is saved so that timed-out waiters and
                            // GetBlockerInfo can report who holds the name.
                            info.LockObtainerCallStack = Environment.StackTrace;
                            Locks[MutexNameLegal] = info;
                            m_lockInfo = info;
                            gotIt = true;
                        }
                    }

                    if (gotIt)
                        break;

                    Thread.Sleep(25);
                    cycles++;
                    // With 25 ms sleeps, every 20 cycles comes to about every 500 ms of waiting.
                    if (cycles % 20 == 0)
                    {
                        log.DebugFormat("{0}-{1} waiting for mutex grab, {2} ms so far. Calling method ==>{3}<==",
                            GetType().Name, MutexNameLegal,
                            StringExtension.ToInt32(DateTime.UtcNow.Subtract(waitStart).TotalMilliseconds),
                            EH.GetCallingMethodName(2));
                    }

                    if (DateTime.UtcNow.Subtract(waitStart) >= timeToWait)
                        break;
                }

                // Callers must check OwnsMutex. An instance that timed out can still be disposed
                // without touching another holder's entry.
                m_OwnsMutex = gotIt;
                if (!m_OwnsMutex && DevLogIfTimesOut)
                {
                    string attemptStack = ExceptionExtensions.FullStack();
                    log.ErrorFormat("A mutex attempt failed =>{0}<=  WaitTime: {1}\r\nLock attempted by: {2}\r\n\r\nLock holder stack: {3}\r\n\r\n",
                        MutexNameLegal, timeToWait, attemptStack, holderCallStack);
                }
            }
            catch (Exception ex)
            {
                EH.StdLog("An unexpected exception happened", log, PALogLevel.Error, ex, true, null,
                    ReflectionHelper.PrintNameVal(() => MutexNameLegal, false),
                    ReflectionHelper.PrintNameVal(() => timeToWait, false));
            }
        } // PaMutex()

        /// <summary>
        /// The finalizer passes false, which skips both the report and the removal, so a name is
        /// freed only by an explicit Dispose or by ResetMutex.
        /// </summary>
        ~PaMutex()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            try
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                        if (m_OwnsMutex)
                        {
                            lock (lockForLocks)
                            {
                                // Names containing these markers are left out of the contention
                                // report only; they are still released below.
                                if (!StringExtension.ContainsInsensitive(MutexNameLegal, "BGSYNC") && !StringExtension.ContainsInsensitive(MutexNameLegal, "FMMFileSyncRoutine"))
                                {
                                    long msHeld = StringExtension.ToInt64(DateTime.UtcNow.Subtract(MutexLifetimeStart).TotalMilliseconds);
                                    string msHeldText = string.Format("{0}", msHeld);
                                    // For a reentrant instance this reads the outer holder's
                                    // record, so its counts cover the whole outer hold.
                                    PaMutexLockInfo info = Locks[MutexNameLegal];
                                    bool heldTooLong = msHeld > THRESHOLD_MS_BLOCKED && info.LocksBlocked > 0;
                                    if (info.LocksBlocked > THRESHOLD_NUM_CYCLES_BLOCKED || heldTooLong)
                                    {
                                        log.InfoFormat("#2439 PaMutex {0} blocked {1} caller cycles, it locked for {2} ms POSSIBLY NEED TO INVESTIGATE!!\r\n{3}",
                                            MutexNameLegal, info.LocksBlocked, msHeldText, Environment.StackTrace);
                                    }
                                }
                            }
                        }

                        GC.SuppressFinalize(this);

                        // Only the outermost acquisition removes the entry, so nested disposals
                        // leave the outer holder owning the name; an entry that another holder
                        // took after a reset stays.
                        if (m_OwnsMutex && !m_reentrantMutex)
                        {
                            lock (lockForLocks)
                            {
                                if (Locks.TryGetValue(MutexNameLegal, out PaMutexLockInfo held) && held == m_lockInfo)
                                    Locks.Remove(MutexNameLegal);
                                else
                                    log.InfoFormat("Dispose - Locks did not hold this entry for {0}", MutexNameLegal);
                            }
                        }
                    }
                    disposed = true;
                }
            }
            catch (Exception ex)
            {
                EH.StdLog("Disposing PaMutex", log, PALogLevel.Error, ex, true, null, ReflectionHelper.PrintNameVal(() => MutexNameLegal, false));
            }
        } // Dispose()

        public override string ToString()
        {
            return MutexNameLegal;
        }

        /// <summary>
        /// Returns an empty string when no entry exists for the name.
        /// </summary>
        internal string GetBlockerInfo()
        {
            string ret = string.Empty;
            try
            {
                lock (lockForLocks)
                {
                    PaMutexLockInfo info = null;
                    if (Locks.TryGetValue(MutexNameLegal, out info))
                    {
                        ret = string.Format("MutexName:{0} LockholderThreadId:{1} Blocked:{2}\r\nBlockLockObtained:{3}\r\nBlockerCallStack:{4}",
                            MutexNameLegal, info.LockThreadId, info.LocksBlocked, info.LockObtainedDateTimeUtc, info.LockObtainerCallStack);
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return ret;
        } // GetBlockerInfo()

        static object lockForLocks = new object();
        /// <summary>
        /// Keys compare by current culture, ignoring case, so names that differ only in letter case
        /// share one lock.
        /// </summary>
        static Dictionary<string, PaMutexLockInfo> Locks = new Dictionary<string, PaMutexLockInfo>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Ready-made wait times for the constructor: 500 ms and 5 seconds.
        /// </summary>
        public static TimeSpan VeryShortMutexWait = new TimeSpan(0, 0, 0, 0, 500);
        public static TimeSpan FiveSecondMutexWait = new TimeSpan(0, 0, 0, 5, 0);

	} // end of PaMutex


	/// <summary>
	/// One record per held name, shared by the outermost holder and any reentrant instances on its
	/// thread.
	/// </summary>
	public class PaMutexLockInfo
	{
		public int    LockThreadId = 0;
        public string LockObtainerCallStack = string.Empty;
        /// <summary>
        /// A public field, so waiters can pass it by reference to Interlocked.Increment.
        /// </summary>
        public long   LocksBlocked = 0;
        public DateTime LockObtainedDateTimeUtc = DateTime.MinValue;
    } // PaMutexLockInfo

} // end of namespace
