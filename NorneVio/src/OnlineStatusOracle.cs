/*
 * Singleton that records the outcomes of network calls and guesses whether the device is online.
 * Callers report each call through NetCallReportSuccess, and IsDeviceLikelyOnline reads the newest
 * samples first. The checks run in order: too few samples means online, and a successful latest
 * call means online. After a long-standing failure, exactly one caller is granted a retry.
 * Otherwise the decision goes by the success rate of the last ten calls. Only the retry stamp is
 * guarded by the lock.
 */
using System;
using System.Linq;

namespace NorneVio
{
    public class OnlineStatusOracle
    {
        static IPALog m_log = null;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger(string.Empty);

                return m_log;
            }
        }

        const int MAX_STATS_TO_REMEMBER = 30;
        /// <summary>
        /// Both the age of the latest failure and the time since the last granted retry must exceed
        /// this many seconds before a retry is allowed.
        /// </summary>
        const int MAX_SECONDS_BEFORE_RETRYING_NETCALL = 180;

        FixedSizedQueue<OnlineStat> m_statsQueue = new FixedSizedQueue<OnlineStat>(MAX_STATS_TO_REMEMBER);
        object m_lock = new object();
        /// <summary>
        /// MinValue means no retry has been granted yet, so the first check against it always
        /// counts as long ago.
        /// </summary>
        DateTime m_PeriodicAttemptCallStartedUTC = DateTime.MinValue;

        private static OnlineStatusOracle _instance;

        public static OnlineStatusOracle Instance
        {
            get
            {
                return _instance;
            }
        }

        static OnlineStatusOracle()
        {
            _instance = new OnlineStatusOracle();
        }

        private OnlineStatusOracle()
        {

        }

        public void NetCallReportSuccess(bool success)
        {
            try
            {
                if (success == false)
                    log.Info(EH.MethodName("NetCallReportSuccess") + " received FAIL report from " + EH.GetCallingMethodNames(2, 4));
                
                // Entries are stamped with the same clock that IsDeviceLikelyOnline later
                // subtracts from.
                m_statsQueue.Enqueue(new OnlineStat() { NetCallSuccess = success, NetCallDateTimeUtc = G.TimeFix.UtcNow });
            }
            catch (System.Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        public bool IsDeviceLikelyOnline()
        {
            bool isDeviceLikelyOnline = false;
            try
            {
                var contents = m_statsQueue.GetContents().OrderByDescending(s => s.NetCallDateTimeUtc);

                // 30/3 is 10, so with nine or fewer samples the device is assumed online.
                if (contents.Count() < MAX_STATS_TO_REMEMBER/3)
                {
                    isDeviceLikelyOnline = true;
                }
                else
                {
                    if (contents.First().NetCallSuccess)
                    {
                        isDeviceLikelyOnline = true;
                    }
                    else
                    {
                        DateTime netCallStarted = DateTime.MinValue;

                        lock (m_lock)
                        {
                            netCallStarted = m_PeriodicAttemptCallStartedUTC;
                        }

                        // Example: with the last failure 200 s ago and no retry within 180 s, both
                        // values exceed 180 and a retry is considered.
                        double secsSinceLastNetonline = G.TimeFix.UtcNow.Subtract(contents.First().NetCallDateTimeUtc).TotalSeconds;
                        double secsSinceLastrunningNetonline = G.TimeFix.UtcNow.Subtract(netCallStarted).TotalSeconds;
                        if (secsSinceLastNetonline > MAX_SECONDS_BEFORE_RETRYING_NETCALL && secsSinceLastrunningNetonline > MAX_SECONDS_BEFORE_RETRYING_NETCALL)
                        {
                            //we attempted to connect a long time ago, assume we have connection to start the process off again
                            log.Info($"It has been {secsSinceLastNetonline} seconds since trying netcall, so time to try again");

                            lock (m_lock)
                            {
                                // Only the caller that still sees the start it read starts the retry.
                                isDeviceLikelyOnline = m_PeriodicAttemptCallStartedUTC == netCallStarted;
                                if (isDeviceLikelyOnline) m_PeriodicAttemptCallStartedUTC = G.TimeFix.UtcNow;
                            }
                        }
                        else
                        {
                            // At least ten samples exist here, so Take(10) yields exactly ten
                            // entries.
                            int num = contents.Take(10).Where(qry => qry.NetCallSuccess == true).Count();

                            // With 6 successes this gives 60 and counts as online; with 5 it gives
                            // 50, which is not above the threshold.
                            float ratioOfCallWithSuccesses = num / 10.0f * 100.0f;

                            if (ratioOfCallWithSuccesses > 50.0f)
                            {
                                //net is OK
                                isDeviceLikelyOnline = true;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                EH.StdLogException(log, ex);
            }

            // Any exception leaves the result false, so a failed check is reported as offline.
            if (!isDeviceLikelyOnline)
                EH.StdLog("Decided we are probably not online", log, PALogLevel.Info, null, false, 3);

            return isDeviceLikelyOnline;
        }
    }

    public class OnlineStat
    {
        /// <summary>
        /// These defaults describe a successful call at MinValue until both properties are set.
        /// </summary>
        public bool NetCallSuccess { get; set; } = true;
        public DateTime NetCallDateTimeUtc { get; set; } = DateTime.MinValue;
    }


}
