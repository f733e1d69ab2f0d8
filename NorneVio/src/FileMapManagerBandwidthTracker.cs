/*
 * Keeps the latest download progress for each file-map ID in one shared instance and turns it into
 * percentages and readable size strings. MonitorFileDownloadProgress starts a background task that
 * polls a temporary download file every three seconds. That task pushes the file's current length
 * into the shared store through ReportDownloadProgress, and GetPercentDoneForFile and
 * GetFriendlyProgressInfo then read it. Every access to the progress dictionary takes a lock on
 * it, because polling tasks write while other callers read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;


namespace NorneVio
{
    public class FileMapManagerBandwidthTracker
    {
        static IPALog m_log;
        static FileMapManagerBandwidthTracker _instance;

        static IPALog log
        {
            get
            {
                if (m_log == null)
                {
                    m_log = Logging.GetClassLogger("BandwidthTracker");
                }

                return m_log;
            }
        }

        /// <summary>
        /// The static constructor builds the only instance, so Instance is never null once the type
        /// is touched.
        /// </summary>
        static FileMapManagerBandwidthTracker()
        {
            m_log = null;
            _instance = new FileMapManagerBandwidthTracker();
        }

        public static FileMapManagerBandwidthTracker Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Keyed by file-map ID and compared case-insensitively under the current culture; each
        /// value is a snapshot, not a running total.
        /// </summary>
        Dictionary<string, FileDownloadProgress> m_downloadProgress = new Dictionary<string, FileDownloadProgress>(StringComparer.CurrentCultureIgnoreCase);

        private FileMapManagerBandwidthTracker()
        {
            try
            {
            }
            catch (Exception ee)
            {
                EH.StdLogException(log, ee);
            }
        }

        public void ReportDownloadProgress(string fmapID, string localFilename, long totalSize, long dlSoFar)
        {

            lock (m_downloadProgress)
            {
                // Each report replaces the previous snapshot for that ID rather than updating it
                // in place.
                m_downloadProgress[fmapID] = new FileDownloadProgress()
                {
                    LastUpdateTime = DateTime.UtcNow,
                    LocalFileName = localFilename,
                    DownloadTotalSize = totalSize,
                    DownloadedSoFar = dlSoFar
                };
            }


        }

        internal int GetPercentDoneForFile(FileSyncStatus syncInfo)
        {
            int retPercent = 0;

            lock (m_downloadProgress)
            {
                FileDownloadProgress fdp = null;
                // CurrentDownloadFmapID must not be null, since Dictionary.TryGetValue throws on a
                // null key. For example, 512 of 2048 bytes gives 25, while an unknown ID or a zero
                // total gives 0.
                if (m_downloadProgress.TryGetValue(syncInfo.CurrentDownloadFmapID, out fdp))
                {
                    retPercent = fdp.DownloadTotalSize.GetPercentDoneInt(fdp.DownloadedSoFar);
                }
            }

            return retPercent;
        }

        internal string GetFriendlyProgressInfo(FileSyncStatus syncInfo)
        {
            string ret = string.Empty;

            lock (m_downloadProgress)
            {
                FileDownloadProgress fdp = null;
                if (m_downloadProgress.TryGetValue(syncInfo.CurrentDownloadFmapID, out fdp))
                {
                    // The result stays empty until some bytes are recorded; 1572864 of 3145728
                    // bytes reads " (1.5 MB of 3.0 MB)".
                    if (fdp.DownloadedSoFar > 0)
                    {
                        ret = string.Format(" ({0} of {1})", fdp.DownloadedSoFar.GetFriendly(), fdp.DownloadTotalSize.GetFriendly());
                    }
                }
            }

            return ret;
        }

        public static void MonitorFileDownloadProgress(string tmpFile, string fmapID, string circleID)
        {
            // Without an ID no progress could be keyed, so no task is started.
            if (fmapID.IsNullEmpty()) return;

            log.DebugFormat("{0} is about to spawn task for {1}",new StackFrame().GetMethod().Name, tmpFile );

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    FendaDorHost pah = ClientShared.Instance.GetFendadorHostByID(circleID, true);
                    // A null host makes fileRec null as well, so the check below also guarantees
                    // pah is non-null inside the loop.
                    FileRecord fileRec = pah?.GetGlobalFileRecordFromFMAP(fmapID);

                    if (fileRec == null)
                    {
                        log.WarnFormat("{0} could not get fileRec or host for circleID:{1} fmapid:{2}  hostNull:{3}  fileRecNull:{4}" ,new StackFrame().GetMethod().Name, circleID, fmapID, pah == null, fileRec == null);
                        return;
                    }

                    log.DebugFormat("{0} taskspawn for {1} tempfile => {2}",new StackFrame().GetMethod().Name, fileRec.FileNameWithRevisionNumber(), tmpFile);


                    //////////////////////////////////////////////////////////////////////////////////////////////
                    long total = fileRec.FileSize;
                    string filename = fileRec.FileName;
                    // below is how many seconds we want to run for.
                    float totalSecondsToRun = 20f;          // static, never changes
                    bool foundTmpFile = false;
                    DateTime starttime = DateTime.UtcNow;
                    int cyclesStalled = 0;
                    long lastLength = 0;
                    int cycleCount = 0;
                    float floatFrac = .333333333333333f;
                    float floatThird = (floatFrac * totalSecondsToRun);
                    // 20 times the float third is about 6.67, which truncates to 6, so progress is
                    // logged every sixth poll, roughly every 18 seconds.
                    int logEveryNthCycle = (int)floatThird;
                    //////////////////////////////////////////////////////////////////////////////////////////////

                    while (true)
                    {
                        // An entry in the failed-downloads map for this ID stops monitoring, and
                        // that entry is removed as the loop exits.
                        if (pah.FileMapManager.m_FailedDownloads.ContainsKey(fmapID))
                        {
                            bool brv = false;
                            pah.FileMapManager.m_FailedDownloads.TryRemove(fmapID, out brv);
                            break;
                        }

                        FileInfo fi = new FileInfo(tmpFile);
                        cycleCount++;

                        if (fi.Exists)
                        {
                            foundTmpFile = true;

                            
                            if (cycleCount % logEveryNthCycle == 0)
                            {
                                int pdone = total.GetPercentDoneInt(fi.Length);
                                log.Info(string.Format("DLFILEMON filelen:{0} ({1}) {2}% done ==> '{3}' ------ {4}", fi.Length.GetFriendly(), fi.Length,pdone,filename,tmpFile));
                            }

                            // The first poll compares against 0, so an empty temp file counts as
                            // stalled from the start.
                            if (lastLength == fi.Length)
                            {
                                ++cyclesStalled;
                            }
                            else
                            {
                                // reset our newbie variable
                                cyclesStalled = 0;
                            }

                            // 41 consecutive polls with an unchanged length, about two minutes at
                            // three seconds each, end monitoring.
                            if (cyclesStalled > 40)
                            {
                                log.WarnFormat("{0} waited too darn long for file d/l to make progress. Abandoning: {1} ------ {2}", new StackFrame().GetMethod().Name, filename,tmpFile);
                                break;
                            }

                            Instance.ReportDownloadProgress(fmapID, filename, total, fi.Length);

                            lastLength = fi.Length;
                        }
                        else
                        {
                            // Once the temp file has been seen, its disappearance is taken as the
                            // download finishing.
                            if (foundTmpFile)
                            {
                                log.DebugFormat("{0} our work is done here for '{1}'", new StackFrame().GetMethod().Name, filename);
                                break;
                            }

                            // The file may already sit at its final local path, in which case
                            // monitoring ends without ever seeing the temp file.
                            if ( File.Exists(fileRec.GetLocalFullPath(pah))) 
                            {
                                log.DebugFormat("{0} our work is done here for '{1}'", new StackFrame().GetMethod().Name, filename);
                                break;  // we found the file
                            }


                            //we did not. Just abandon this thread
                            TimeSpan sp = DateTime.UtcNow.Subtract(starttime);
                            // This timeout applies only while the temp file has never appeared;
                            // after it appears, the stall counter governs instead.
                            if (sp.TotalSeconds > 60) // if 1 minutes has passed without seeing the temp file, abandon
                            {
                                log.WarnFormat("{0} never did find temp file. Maybe download completed before monitor was able to start. Abandoning: {1}  ---- {2}",new StackFrame().GetMethod().Name, filename,tmpFile);
                                break;
                            }
                        }

                        // The loop polls every three seconds, and a false result from SleepSafe
                        // ends it early.
                        if (!ClientShared.SleepSafe(3 * 1000))
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the task is logged with the temp file name and ends
                    // monitoring for that file.
                    EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => tmpFile, false));
                }
            });
        }

        public void Shutdown()
        {
            try
            {
            }
            catch (Exception ee)
            {
                EH.StdLogException(log, ee);
            }
        }
    }

    /// <summary>
    /// Holds one progress snapshot per file-map ID and is replaced wholesale on each report;
    /// LastUpdateTime is stamped in UTC by the reporter.
    /// </summary>
    public class FileDownloadProgress
    {
        public string LocalFileName = string.Empty;
        public long DownloadedSoFar = 0;
        public long DownloadTotalSize = 0;
        public DateTime LastUpdateTime = DateTime.UtcNow;
    }
}
