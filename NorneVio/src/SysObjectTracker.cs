/*
 * Keeps a per-application record, saved as JSON on local disk, of how far each tracked object has
 * been read and indexed. The record holds two dictionaries: one for reading new events and one for
 * the Lucene index. The host constructor loads the file, or starts an empty record when the file
 * is missing or unreadable. It clears the Lucene dictionary when the index version has gone up or
 * the circle settings ask for a rebuild. It then binds the record to its file so later Save calls
 * write back to the same place. Reads and most writes go through a named PaMutex so that access to
 * the record happens one call at a time.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using NorneVio;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;

namespace NorneVio
{
    public class SysObjectTrackerLocalDb : BasePersistedJson
    {
        /// <summary>
        /// Combined with the host by GetLocalSysFilePathStatic to give the single tracker file per
        /// host.
        /// </summary>
        const string SYSOBJECTTRACKER_FILE_NAME = "sysobjtracker.stat";

        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger();
                return m_log;
            }
        }
        static IPALog m_log = null;

        // increment this every time you change how you index
        // this forces a rebuild of the lucene index
        // store this number along with the sysobject tracker info locally
        public static int SysObjectLuceneIndexVersionCurrent = 16;
        /// <summary>
        /// Keys compare case-insensitively under the current culture, so two paths that differ only
        /// in case share one entry.
        /// </summary>
        public ConcurrentDictionary<string, SysObjectTrackerInfo> PvmReadIndexInfo = new ConcurrentDictionary<string, SysObjectTrackerInfo>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Emptied on an index version change, on the RebuildPaIndex setting, or by ClearAll, which
        /// makes every object count as not yet indexed.
        /// </summary>
        public ConcurrentDictionary<string, SysObjectTrackerInfo> PvmLuceneProcessedIndex = new ConcurrentDictionary<string, SysObjectTrackerInfo>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// A JSON file without this field keeps the initializer value 1 after deserialization, so
        /// it compares as older than the current version and the Lucene dictionary is cleared.
        /// </summary>
        public int SysObjectLuceneProcessedVersionStored = 1;

        public SysObjectTrackerLocalDb() { }
        public static string GetFilePath(FendaDorHost host)
        {
            return PaConverters.GetLocalSysFilePathStatic(SYSOBJECTTRACKER_FILE_NAME, host);
        }
    }

    public class SysObjectTrackerInfo
    {
        /// <summary>
        /// GetPvmReadIndex returns this value, and an unknown key also gives 0, so a new entry
        /// reads the same as never processed.
        /// </summary>
        public int HighestIndexProcessed = 0;
        public bool HasBeenProcessed = false;
        public DateTime LastModTimeUTC = DateTime.MinValue;
        public SysObjectTrackerInfo() { }
    }

    public class SysObjectTrackerHost
    {
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger();
                return m_log;
            }
        }
        static IPALog m_log = null;
        public SysObjectTrackerLocalDb SysObjectTrackerDb = null;
        FendaDorHost Host = null;
        /// <summary>
        /// The name is static and built in the constructor as "{AppID}-SysObjectTrackerHost" (AppID
        /// "c1" gives "c1-SysObjectTrackerHost"), so every instance uses the name set by the most
        /// recent construction.
        /// </summary>
        static string m_InstanceMutexName = string.Empty;

        /// <summary>
        /// Any exception in setup is logged and swallowed, so callers get an object even when
        /// loading failed part way.
        /// </summary>
        public SysObjectTrackerHost(FendaDorHost host)
        {
            try
            {
                Host = host;
                m_InstanceMutexName = string.Format("{0}-{1}", Host.AppID, this.GetType().Name);
                string file = SysObjectTrackerLocalDb.GetFilePath(Host);

                SysObjectTrackerDb = new SysObjectTrackerLocalDb();

                 // if the file exists, deserialize into SysObjectTrackerDb
                if (File.Exists(file))
                {
                    // if it doesn't deserialize, start with a new SysObjectTrackerDb
                    this.AttemptDeserialize(file);
                    // check to see if index needs re-building because it's a new version
                    // process
                    if (SysObjectTrackerLocalDb.SysObjectLuceneIndexVersionCurrent > SysObjectTrackerDb.SysObjectLuceneProcessedVersionStored)
                    {
                        // Example: stored version 15 and current 16 clear the Lucene dictionary
                        // and set the stored version to 16; the new number reaches disk only on
                        // the next Save.
                        log.InfoFormat("{0} IMPORTANT index version has changed from {1} to {2}, index will be rebuilt.",
                            new System.Diagnostics.StackFrame().GetMethod().Name,
                            SysObjectTrackerDb.SysObjectLuceneProcessedVersionStored,
                            SysObjectTrackerLocalDb.SysObjectLuceneIndexVersionCurrent);
                        SysObjectTrackerDb.PvmLuceneProcessedIndex.Clear();

                        SysObjectTrackerDb.SysObjectLuceneProcessedVersionStored = SysObjectTrackerLocalDb.SysObjectLuceneIndexVersionCurrent;
                    }
                    // Runs only when a file already existed, so a first run never consumes the
                    // RebuildPaIndex flag here.
                    SeeIfIndexNeedsRebuild();
                }
                // Set after deserialization because AttemptDeserialize replaces SysObjectTrackerDb
                // with a new object that has no path yet.
                SysObjectTrackerDb.SetJsonFilePath(file);
            }
            catch (Exception ex)
            {
                // The null-conditional keeps the logging step working when host itself was null
                // and caused the exception.
                string appID = host?.AppID;
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => appID, false));
            }
        }

        /// <summary>
        /// Holds the settings mutex across the read, the flag reset and the config save, so the
        /// flag is cleared once and the rebuild runs once. Only the in-memory dictionary is cleared
        /// here; the tracker file changes on its next Save.
        /// </summary>
        private void SeeIfIndexNeedsRebuild()
        {
            try
            {
                using (PaMutex settingsMutex = new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
                {
                    MessagesPCL.ClientCircleConfig settings = FendaDorConfig.GetCircleConfigFromAppID(Host.AppID);
                    if (null != settings)
                    {
                        if (settings.RebuildPaIndex)
                        {
                            SysObjectTrackerDb.PvmLuceneProcessedIndex.Clear();
                            settings.RebuildPaIndex = false;
                            FendaDorConfig.Settings.Save();
                            log.InfoFormat("{0} needs index rebuild circle:{1}",
                                new System.Diagnostics.StackFrame().GetMethod().Name, Host.AppID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        /// <summary>
        /// Whether the read fails, the JSON is bad or deserialization gives null, the method always
        /// leaves SysObjectTrackerDb as a usable object.
        /// </summary>
        private void AttemptDeserialize(string jsonPath)
        {
            string json = string.Empty;
            try
            {
                json = File.ReadAllText(jsonPath);
                SysObjectTrackerDb = Newtonsoft.Json.JsonConvert.DeserializeObject<SysObjectTrackerLocalDb>(json);
            }
            catch (Exception ex)
            {
                EH.StdLog("SysObjectTrackerDb deser failed - investigate why this is happening. Saw it on iPhone bad deser. Starting new SysObjectTrackerDb",
                    log, PALogLevel.Error, ex, true, null, ReflectionHelper.PrintNameVal(() => jsonPath, false));
            }
            if (SysObjectTrackerDb == null)
                SysObjectTrackerDb = new SysObjectTrackerLocalDb();
        }

        /// <summary>
        /// Returns null for an unknown key. Otherwise it returns the stored object itself, so
        /// changes a caller makes to it appear in the next Save.
        /// </summary>
        public SysObjectTrackerInfo GetSysObjectTrackerInfo(string uniqueKeyForIndexing, PvmTrackerType trackerType)
        {
            SysObjectTrackerInfo t = null;
            using (PaMutex sysobjMutex = new PaMutex(m_InstanceMutexName,
                    PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
            {
                var dict = GetDictionary(trackerType);
                dict.TryGetValue(uniqueKeyForIndexing, out t);
            }
            return t;
        }
        public int GetPvmReadIndex(string pvmFullPath, PvmTrackerType tracker)
        {
            int ret = 0;
            SysObjectTrackerInfo t = null;
            using (PaMutex sysobjMutex = new PaMutex(m_InstanceMutexName,
                    PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
            {
                var dict = GetDictionary(tracker);

                if (dict.TryGetValue(pvmFullPath, out t))
                {
                    ret = t.HighestIndexProcessed;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true only when both the dictionary update and the file save succeed; any
        /// exception is logged and gives false.
        /// </summary>
        public bool RecordPvmReadIndex(string pvmFullPath, int newHighestIndexRead, DateTime lastModUTC, PvmTrackerType tracker)
        {
            bool ret = false;
            SysObjectTrackerInfo t;
            try
            {
                var dict = GetDictionary(tracker);

                // use sysobject mutex to enforce serial reads and writes to sysobject tracker db
                // e.g. to avoid case where write is happening but read occurs which ends up causing a deadlock
                // between a read lock and the write lock for this file
                using (PaMutex sysobjMutex = new PaMutex(m_InstanceMutexName,
                    PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
                {
                    if (dict.TryGetValue(pvmFullPath, out t))
                    {
                        // A lower index is only logged at error level; the code below still writes
                        // it, so the stored position can move backward.
                        if (t.HighestIndexProcessed > newHighestIndexRead)
                        {
                            long oldIndex = t.HighestIndexProcessed;
                            // new value is lower than old value, which shouldn't happen
                            // produce some warning
                            EH.StdLog("Attempting to record a new lower index, should not happen",
                                log, PALogLevel.Error, null, true, 5,
                                ReflectionHelper.PrintNameVal(() => oldIndex, false),
                                ReflectionHelper.PrintNameVal(() => newHighestIndexRead, false),
                                ReflectionHelper.PrintNameVal(() => tracker, false),
                                ReflectionHelper.PrintNameVal(() => pvmFullPath, false));
                        }
                    }
                    else
                    {
                        t = new SysObjectTrackerInfo();
                    }
                    t.LastModTimeUTC = lastModUTC;
                    t.HighestIndexProcessed = newHighestIndexRead;
                    // Needed for new entries; for an existing key it stores the same object again.
                    dict[pvmFullPath] = t;

                } // sysobjMutex
                // save any time an index hase been read, need to store which has been read....
                SysObjectTrackerDb.Save();
                // Save runs after the mutex is released, so another update can happen between the
                // write and the save.
                ret = true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex,
                    ReflectionHelper.PrintNameVal(() => newHighestIndexRead, false),
                    ReflectionHelper.PrintNameVal(() => pvmFullPath, false));
            }
            return ret;
        }

        /// <summary>
        /// Only PvmProcessedForNewEvents selects the read-index dictionary; every other tracker
        /// type selects the Lucene dictionary.
        /// </summary>
        private ConcurrentDictionary<string, SysObjectTrackerInfo> GetDictionary(PvmTrackerType tracker)
        {
            return tracker == PvmTrackerType.PvmProcessedForNewEvents
                    ? SysObjectTrackerDb.PvmReadIndexInfo
                    : SysObjectTrackerDb.PvmLuceneProcessedIndex;
        }

        /// <summary>
        /// Replaces the whole entry for the key and takes no mutex. Without saveNow the change
        /// stays in memory until some later Save writes the file.
        /// </summary>
        internal void RecordPvmTracker(string key, SysObjectTrackerInfo trackingInfo, PvmTrackerType tracker, bool saveNow = false)
        {
            try
            {
                var dict = (tracker == PvmTrackerType.PvmProcessedForNewEvents
                    ? SysObjectTrackerDb.PvmReadIndexInfo
                    : SysObjectTrackerDb.PvmLuceneProcessedIndex);
                dict[key] = trackingInfo;
                if (saveNow)
                    SysObjectTrackerDb.Save();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex,
                    ReflectionHelper.PrintNameVal(() => saveNow, false),
                    ReflectionHelper.PrintNameVal(() => key, false));
            }
        }

        /// <summary>
        /// Clears and saves while holding the mutex, so no read or record call sees a half-cleared
        /// state.
        /// </summary>
        internal void ClearAll(PvmTrackerType trackerType)
        {
            try
            {
                using (PaMutex sysobjMutex = new PaMutex(m_InstanceMutexName,
                        PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
                {
                    var dict = (trackerType == PvmTrackerType.PvmProcessedForNewEvents
                        ? SysObjectTrackerDb.PvmReadIndexInfo
                        : SysObjectTrackerDb.PvmLuceneProcessedIndex);
                    dict.Clear();
                    SysObjectTrackerDb.Save();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => trackerType, false));
            }
        }
    }
}
