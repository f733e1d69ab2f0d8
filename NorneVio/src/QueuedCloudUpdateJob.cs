/*
 * Keeps a persisted queue of cloud updates so they can run later, for example when there was no
 * connection when they were fired. AddJob appends a job, prunes old completed ones and saves the
 * settings under the settings mutex. ProcessQueuedJobs takes the unfinished jobs whose CircleID
 * matches a host's AppID, runs each, and either marks it completed or raises its retry count,
 * saving after each one. Execution knows one job type, marking an invite complete; jobs of any
 * other type, and invites no longer found, count as done so they are not retried.
 */
using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace NorneVio
{
    [Serializable()]
    public class QueuedCloudUpdateJob
    {
        static IPALog m_log = null;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger();
                return m_log;
            }
        }

        /// <summary>
        /// Private, but marked for JSON so a reloaded job keeps its type.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        private QueuedCloudUpdateJobType JobType = QueuedCloudUpdateJobType.QCUJT_Unknown;
        /// <summary>
        /// Set at construction and measured by GroomOldQueuedJobs to decide a completed job's age.
        /// </summary>
        public DateTime DateCreatedUTC = DateTime.MinValue;
        public string CircleID = string.Empty;
        public int JobRetryCount = 0;
        public bool Completed = false;
        /// <summary>
        /// For QCUJT_MarkInviteCompleted this holds the invite ID to look up, compared without
        /// regard to case.
        /// </summary>
        public string Data1 = string.Empty;
        public object Object1 = null;          // to pass ANY object in for future propnames
        // ctor for new jobs
        public QueuedCloudUpdateJob(QueuedCloudUpdateJobType jobType, string circleID)
        {
            this.JobType = jobType;
            this.DateCreatedUTC = G.TimeFix.UtcNow;
            this.CircleID = circleID;
        }

        public static bool AddJob(QueuedCloudUpdateJob job)
        {
            bool bRet = false;

            try
            {
                // Add, groom and save run under one mutex so other holders of MOD_SETTINGS_MUTEX
                // do not see or save a half-updated list; any exception is logged and false is
                // returned.
                using (new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    FendaDorConfig.Settings.QueuedCloudUpdates.Add(job);
                    
                    GroomOldQueuedJobs();
                    
                    FendaDorConfig.Settings.Save();
                    bRet = true;
                }
                
            }
            catch(Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => job));
            }
            return bRet;
        }

        /// <summary>
        /// We create these QCUJ objects to insure a cloud update gets executed if there is no internet when it was fired.
        /// Completed jobs older than MAX_COMPLETED_JOB_AGE_DAYS are removed.
        /// </summary>
        private static void GroomOldQueuedJobs()
        {
            // Walks backwards so RemoveAt(i) does not shift items still to be visited; with
            // MAX_COMPLETED_JOB_AGE_DAYS at 5, a completed job created 6 days ago (6 > 5) is
            // removed, one created 4 days ago stays, and an unfinished job stays at any age.
            for (int i = FendaDorConfig.Settings.QueuedCloudUpdates.Count - 1; i >= 0; i--)
            {
                QueuedCloudUpdateJob job = FendaDorConfig.Settings.QueuedCloudUpdates[i];
                if (job.Completed)
                {
                    if (G.TimeFix.UtcNow.Subtract(job.DateCreatedUTC).TotalDays > MAX_COMPLETED_JOB_AGE_DAYS)
                    {
                        log.InfoFormat("{0} Grooming old job: {1}", new StackFrame().GetMethod().Name, job);
                        FendaDorConfig.Settings.QueuedCloudUpdates.RemoveAt(i);
                    }
                }
            }

        }

        public override string ToString()
        {
            string ret = string.Empty;
            try
            {
                ret = string.Format("QueuedCloudUpdateJobType:{0} Completed {1} DateCreatedUTC {2} Data1 {3}", StringEnum.GetStringValue(JobType),
                    this.Completed,
                    this.DateCreatedUTC.ToString(),
                    this.Data1);
            }catch(Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return ret;
        }

        internal static void ProcessQueuedJobs(FendaDorHost host)
        {
            // we should get all queued jobs for this connection, try to execute
            try
            {
                // Matching jobs are copied under the mutex and then executed outside it, so the
                // lock is not held during cloud calls; the list holds the same job instances as
                // the settings, so marking them and saving updates the stored queue.
                List<QueuedCloudUpdateJob> pendingJobs = new List<QueuedCloudUpdateJob>();
                using (new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    pendingJobs = FendaDorConfig.Settings.QueuedCloudUpdates.Where(qry => qry.CircleID.EqualsInsensitive(host.AppID) && !qry.Completed).ToList();
                }

                foreach (QueuedCloudUpdateJob job in pendingJobs)
                {
                    bool bSuccess = ExecuteQueuedJob(job, host);
                    using (new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                    {
                        // if success, mark completed
                        // if failures, inc retry count
                        if (bSuccess)
                        {
                            job.Completed = true;
                            log.InfoFormat("{0} marked job complete: {1}", new StackFrame().GetMethod().Name, job);
                        }
                        else
                        {
                            job.JobRetryCount++;
                            log.InfoFormat("{0} incremented JobRetryCount for: {1}", new StackFrame().GetMethod().Name, job);
                        }
                        // save again and again
                        FendaDorConfig.Settings.Save();
                    }
                }
            }catch(Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => host.AppID));
            }
        }

        static bool ExecuteQueuedJob(QueuedCloudUpdateJob job, FendaDorHost host)
        {
            bool bRet = false;

            // JobType is private, but this static method of the same class can still read it.
            if (job.JobType == QueuedCloudUpdateJobType.QCUJT_MarkInviteCompleted)
            {
                dtoInvite matchingInvite = host.SoMgr.CircleSettingsContainer.InviteRegistry.Where(qry => qry.InviteID.EqualsInsensitive(job.Data1) && !qry.Completed).FirstOrDefault();
                if (matchingInvite == null)
                {
                    log.WarnFormat("{0} could not find invite ID {1}", new StackFrame().GetMethod().Name, job.Data1);
                    // A missing or already-completed invite counts as done, so the job is marked
                    // completed and not retried.
                    bRet = true;        // job gone
                }
                else { 
                    // Only a successful cloud update completes the job; false leaves it pending,
                    // and the caller raises JobRetryCount.
                    if (host.SoMgr.SCU_MarkInviteCompleteCloudUpdate(matchingInvite))
                        bRet = true;            // job successful, mark complete in the job queue
                }
            }
            else
            {
                EH.StdLog("Unknown job type", log, PALogLevel.Error, null, true, 30, ReflectionHelper.PrintNameVal(() => job.JobType));
                // Unknown types also return true, so they are marked completed rather than retried
                // on every run.
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Public, static and mutable, so changing it alters the grooming threshold for every later
        /// AddJob call.
        /// </summary>
        public static int MAX_COMPLETED_JOB_AGE_DAYS = 5;

    } // class
} // namespace
