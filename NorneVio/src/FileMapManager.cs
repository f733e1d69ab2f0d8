using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MessagesPCL;
using prot3g;
using Newtonsoft.Json;

namespace NorneVio
{
    /// <summary>
    /// Keeps a circle's file maps, this device's own (SYS.{device}.FMAP.CR for the circle,
    /// SYS.{device}.FMAP.CH.{topic} per topic) and the peers' copies, and one global map of all
    /// their records by FmapID. A sync uploads this device's new files, its file maps and the
    /// system files (shared settings, MPF, NTF, PVM) through host.CloudFS, downloads what peers
    /// added and hands each download to host.FireEvents.
    /// Cloud names are paths relative to the circle folder with '/' separators; a recorded file
    /// is stored in the cloud in its topic folder under its CloudFileName.
    /// </summary>
    public class FileMapManager
    {
        static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        const string SHARED_SETTINGS_FILE_PREFIX = SharedSettingManager.SHARED_SETTINGS_FILE_NAME;
        const string MD5_CACHE_FILE_NAME = "FileMapManager.md5.json";
        const int FMAP_FORMAT_REVISION = 1;
        const int SYNC_SOON_DELAY_MS = 2000;

        readonly FendaDorHost m_host;
        readonly object m_lock = new object();
        readonly object m_syncLock = new object();
        /// <summary>
        /// FMAP file name -> map, own and peers'.
        /// </summary>
        readonly Dictionary<string, FileMap> m_fmaps = new Dictionary<string, FileMap>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// FmapID -> record, over every loaded map.
        /// </summary>
        readonly Dictionary<string, FileRecord> m_globalFmap = new Dictionary<string, FileRecord>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// File name -> MD5 of the version this device last wrote, uploaded or downloaded; tells
        /// a local change of a file every device may write (shared settings, MPF, NTF) from a
        /// peer's change.
        /// </summary>
        Dictionary<string, string> m_md5Cache = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
        int m_syncPending = 0;
        bool m_broadcastAfterSync = false;

        /// <summary>
        /// FmapIDs whose download failed; the download monitor stops on them and takes them out.
        /// </summary>
        public ConcurrentDictionary<string, bool> m_FailedDownloads = new ConcurrentDictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// True once the maps on disk are loaded.
        /// </summary>
        public bool IsReady { get; private set; }

        public FileMapManager(FendaDorHost host)
        {
            m_host = host;
            try
            {
                LoadMD5Cache();
                foreach (var fmapPath in GetLocalSysFiles().Where(qry => PaFileTypeUtil.GetPaFileType(qry) == PaFileType.SysFmap))
                {
                    UpdateGlobalFmapSingleFile(fmapPath);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            IsReady = true;
        }

        /// <summary>
        /// Adds the file to this device's map of the topic (an empty channelID is the circle),
        /// or updates its record when the file changed, and puts the file where the record says,
        /// encrypted with the topic key unless optionalDoNotEncryptOutbound. Returns the FmapID,
        /// or empty on error.
        /// </summary>
        public string RecordPrivateFile(string channelID, string fullPath, bool fullFeatureAttachment, bool userCircleAttachment, bool revisionable, bool localStoreAsCloudName, bool optionalDoNotEncryptOutbound)
        {
            string ret = string.Empty;
            try
            {
                lock (m_lock)
                {
                    var fmap = GetMyFileMap(channelID);
                    ret = fmap.AddOrUpdate(this, channelID, fullPath, fullFeatureAttachment, userCircleAttachment, revisionable, localStoreAsCloudName, !optionalDoNotEncryptOutbound);
                    if (ret.NotNullEmpty())
                    {
                        var fileRec = fmap.GetEntryById(ret);
                        // Not uploaded means new or changed, so the stored copy is renewed.
                        if (fileRec != null && !fileRec.Uploaded)
                        {
                            if (!StoreCircleFile(fileRec, fullPath))
                            {
                                log.ErrorFormat("{0} could not store {1} for FmapID {2}", EH.MethodName("RecordPrivateFile"), fullPath, ret);
                                ret = string.Empty;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret = string.Empty;
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => channelID, false), ReflectionHelper.PrintNameVal(() => fullPath, false));
            }
            return ret;
        }

        /// <summary>
        /// Schedules a sync a moment from now; requests made before it starts share it. With
        /// broadcastSyncNowToCircle the peers are told to sync once it is done.
        /// </summary>
        public void DoFileSyncSoon(string reason, bool broadcastSyncNowToCircle)
        {
            log.InfoFormat("{0} reason:'{1}' broadcast:{2}", EH.MethodName("DoFileSyncSoon"), reason, broadcastSyncNowToCircle);
            if (broadcastSyncNowToCircle)
                m_broadcastAfterSync = true;
            if (Interlocked.Exchange(ref m_syncPending, 1) == 1)
                return;
            Task.Factory.StartNew(() =>
            {
                var notShuttingDown = ClientShared.SleepSafe(SYNC_SOON_DELAY_MS);
                Interlocked.Exchange(ref m_syncPending, 0);
                if (notShuttingDown)
                    SyncNow();
            });
        }

        /// <summary>
        /// One full sync, on the calling thread; syncs do not overlap. Order: this device's new
        /// files, then the system files (shared settings first, then the file maps, so peers
        /// never get a map entry whose file is not up yet), then the peers' files that are not
        /// user attachments, then the user attachments up to the always-replicate threshold;
        /// larger ones come on demand (EnsureFileAvailableLocally).
        /// </summary>
        public void SyncNow()
        {
            lock (m_syncLock)
            {
                try
                {
                    var status = new FileSyncStatus { SyncState = FileSyncState.FILE_SYNC_STATE_SYNC_IN_PROGRESS };
                    ReportSyncStatus(status);

                    var remote = GetRemoteFiles();
                    UploadOwnRecordedFiles();
                    SyncSysFiles(remote);

                    long threshold = GetAlwaysReplicateThreshold();
                    var nonUserFiles = GetPeerFilesToDownload(remote, qry => !qry.UserCircleAttachment);
                    var userFiles = GetPeerFilesToDownload(remote, qry => qry.UserCircleAttachment && qry.FileSize <= threshold);
                    status.PeerFileCountTotal = nonUserFiles.Count + userFiles.Count;
                    status.PeerBytesTotal = nonUserFiles.Sum(qry => qry.FileSize) + userFiles.Sum(qry => qry.FileSize);
                    status.SyncState |= FileSyncState.FILE_SYNC_STATE_PEER_FMAP_COMPLETE;
                    ReportSyncStatus(status);

                    DownloadPeerFiles(nonUserFiles, status);
                    status.SyncState |= FileSyncState.FILE_SYNC_STATE_NON_USER_ATTACHMENT_COMPLETE;
                    ReportSyncStatus(status);

                    DownloadPeerFiles(userFiles, status);
                    status.SyncState = (status.SyncState | FileSyncState.FILE_SYNC_STATE_ALL_COMPLETE) & ~FileSyncState.FILE_SYNC_STATE_SYNC_IN_PROGRESS;
                    ReportSyncStatus(status);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => m_host.AppID, false));
                }
            }
            if (m_broadcastAfterSync)
            {
                m_broadcastAfterSync = false;
                m_host.BroadcastFileSyncNow();
            }
        }

        public FileRecord GetFileRecordByFmapId(string fmapID)
        {
            FileRecord ret = null;
            if (fmapID.IsNullEmpty())
                return ret;
            lock (m_lock)
            {
                m_globalFmap.TryGetValue(fmapID, out ret);
            }
            return ret;
        }

        /// <summary>
        /// A record outside any revision chain (empty BaseRevisionID) is always the latest;
        /// otherwise it is unless a record of its chain has a higher revision number.
        /// </summary>
        public bool IsLatestRevision(FileRecord rec)
        {
            if (rec.BaseRevisionID.IsNullEmpty())
                return true;
            lock (m_lock)
            {
                return !m_globalFmap.Values.Any(qry => qry.BaseRevisionID.EqualsInsensitive(rec.BaseRevisionID) && qry.RevisionNumber > rec.RevisionNumber);
            }
        }

        public bool IsFileDeleted(FileRecord rec)
        {
            return rec.Missing;
        }

        /// <summary>
        /// Saves the map and brings the global map up to date with it.
        /// </summary>
        public void SaveToDiskUpdateGlobal(FileMap fmap)
        {
            lock (m_lock)
            {
                fmap.SaveToDiskUpdateCache(this);
            }
        }

        public void StoreMD5Cache(string fileName, string md5)
        {
            lock (m_lock)
            {
                m_md5Cache[fileName] = md5;
                SaveMD5Cache();
            }
        }

        /// <summary>
        /// Replaces the global map's records of that FMAP with its current ones, and the store's
        /// FMAP rows with them. This device's maps are taken from memory once loaded, the peers'
        /// maps are read from disk.
        /// </summary>
        public void UpdateGlobalFmapSingleFile(string fmapPath)
        {
            try
            {
                var fmapFileName = Path.GetFileName(fmapPath);
                List<FileRecord> fileRecs;
                lock (m_lock)
                {
                    FileMap fmap = null;
                    if (!(IsOwnedByThisDevice(fmapFileName) && m_fmaps.TryGetValue(fmapFileName, out fmap)))
                    {
                        fmap = LoadFileMap(fmapPath);
                    }
                    if (fmap == null)
                        return;

                    var ownerID = PaConverters.GetOwnerIdFromFmapFullPathOrFilename(fmapFileName);
                    foreach (var stale in m_globalFmap.Values.Where(qry => qry.OwningFileMapFileName.EqualsInsensitive(fmapFileName)).ToList())
                    {
                        m_globalFmap.Remove(stale.FmapID);
                    }
                    foreach (var fileRec in fmap.Files.Values)
                    {
                        fileRec.OwnerID = ownerID;
                        fileRec.OwningFileMapFileName = fmapFileName;
                        m_globalFmap[fileRec.FmapID] = fileRec;
                    }
                    m_fmaps[fmapFileName] = fmap;
                    fileRecs = fmap.Files.Values.ToList();
                }
                m_host.PaSql.PaSqlFmap.SyncFileRecordsForFmap(fmapFileName, fileRecs);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fmapPath, false));
            }
        }

        /// <summary>
        /// A peer's map came down: its records join the global map.
        /// </summary>
        public void SysFmapArrived(string fullPath)
        {
            UpdateGlobalFmapSingleFile(fullPath);
        }

        /// <summary>
        /// New shared settings may bring topics (and keys) whose files were not synced yet.
        /// </summary>
        public void SysSharedSettingsArrived(string fullPath)
        {
            DoFileSyncSoon("shared settings arrived " + Path.GetFileName(fullPath), false);
        }

        /// <summary>
        /// A peer's FileSyncNow starts a sync here; this device's own is ignored.
        /// </summary>
        public void HandleIncomingMessage(MessageWithUserID msg)
        {
            if (msg.MsgType == (int)MessageTypes.FileSyncNow && !FendaDorConfig.DeviceProfileID.EqualsInsensitive(msg.UserID))
            {
                DoFileSyncSoon("FileSyncNow from " + msg.UserID, false);
            }
        }

        /// <summary>
        /// Downloads the record's file to its local path and fires the host's file events.
        /// A failure is noted in m_FailedDownloads.
        /// </summary>
        internal bool DownloadFileRecord(FileRecord fileRec)
        {
            var localPath = fileRec.GetLocalFullPath(m_host);
            var ret = DownloadToLocal(GetRemoteNameForRecord(fileRec), localPath, fileRec.FmapID);
            if (ret)
            {
                m_host.FireEvents(localPath, fileRec.FmapID);
            }
            else
            {
                m_FailedDownloads[fileRec.FmapID] = true;
            }
            return ret;
        }

        FileMap GetMyFileMap(string topicID)
        {
            var fmapPath = PaConverters.GetMyFmapPathForTopicID(topicID, m_host);
            var fmapFileName = Path.GetFileName(fmapPath);
            lock (m_lock)
            {
                FileMap fmap;
                if (!m_fmaps.TryGetValue(fmapFileName, out fmap))
                {
                    fmap = LoadFileMap(fmapPath) ?? new FileMap { PathOnDisk = fmapPath, FormatRevision = FMAP_FORMAT_REVISION };
                    m_fmaps[fmapFileName] = fmap;
                }
                return fmap;
            }
        }

        static FileMap LoadFileMap(string fmapPath)
        {
            FileMap ret = null;
            if (!File.Exists(fmapPath))
                return ret;
            string json;
            using (new PaMutex(fmapPath, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
            {
                json = File.ReadAllText(fmapPath);
            }
            ret = JsonConvert.DeserializeObject<FileMap>(json);
            if (ret != null)
                ret.PathOnDisk = fmapPath;
            return ret;
        }

        /// <summary>
        /// Encrypted records get an encrypted copy, made through a temp file so a source that is
        /// already at the record's path is read before it is replaced; others get a plain copy.
        /// </summary>
        bool StoreCircleFile(FileRecord fileRec, string sourcePath)
        {
            var circleFile = fileRec.GetLocalFullPath(m_host);
            Paths.EnsureFolderExistsForFile(circleFile);
            if (fileRec.Encrypted)
            {
                var tempFile = m_host.GetCircleInternalTempFileName();
                Paths.EnsureFolderExistsForFile(tempFile);
                if (!FendaDorEncryption.EncryptAESFileToFileEasyOnMemory(m_host, fileRec.TopicID, sourcePath, tempFile))
                    return false;
                var ret = Paths.SafeCopy(tempFile, circleFile, true);
                Paths.SafeDelete(tempFile);
                return ret;
            }
            if (Path.GetFullPath(sourcePath).EqualsInsensitive(Path.GetFullPath(circleFile)))
                return true;
            return Paths.SafeCopy(sourcePath, circleFile, true);
        }

        static string GetRemoteNameForRecord(FileRecord fileRec)
        {
            return fileRec.TopicID.IsNullEmpty() ? fileRec.CloudFileName : "channels/" + fileRec.TopicID + "/" + fileRec.CloudFileName;
        }

        string GetLocalPathForRemoteName(string remoteName)
        {
            return Path.Combine(m_host.GetAppFolder(), remoteName.Replace('/', Path.DirectorySeparatorChar));
        }

        string GetRemoteNameForLocalPath(string localPath)
        {
            return Path.GetRelativePath(m_host.GetAppFolder(), localPath).Replace(Path.DirectorySeparatorChar, '/');
        }

        /// <summary>
        /// File maps, PVM, MPF and NTF files and the shared settings files.
        /// </summary>
        static bool IsSyncedSysFile(string fileName)
        {
            return PaFileTypeUtil.GetPaFileType(fileName) != PaFileType.Other || fileName.StartsWith(SHARED_SETTINGS_FILE_PREFIX, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Only this device writes its own file maps and PVM files.
        /// </summary>
        static bool IsOwnedByThisDevice(string fileName)
        {
            return FendaDorConfig.DeviceProfileID.EqualsInsensitive(GetWritingDeviceID(fileName));
        }

        /// <summary>
        /// The device that alone writes the file (from the name of a file map or PVM file), or
        /// empty for files every device may write.
        /// </summary>
        static string GetWritingDeviceID(string fileName)
        {
            var fileType = PaFileTypeUtil.GetPaFileType(fileName);
            if (fileType == PaFileType.SysFmap)
                return PaConverters.GetOwnerIdFromFmapFullPathOrFilename(fileName);
            if (fileType == PaFileType.Pvm)
                return PaConverters.GetDeviceProfileIdFromPvmPath(fileName);
            return string.Empty;
        }

        /// <summary>
        /// The synced system files on disk: the circle folder's and each topic folder's PVM files
        /// and the files of their SysFiles folders.
        /// </summary>
        List<string> GetLocalSysFiles()
        {
            var ret = new List<string>();
            var appFolder = m_host.GetAppFolder();
            var folders = new List<string> { appFolder };
            var channelsFolder = Path.Combine(appFolder, "channels");
            if (Directory.Exists(channelsFolder))
                folders.AddRange(Directory.GetDirectories(channelsFolder));
            foreach (var folder in folders)
            {
                if (Directory.Exists(folder))
                    ret.AddRange(Directory.GetFiles(folder).Where(qry => PaFileTypeUtil.GetPaFileType(qry) == PaFileType.Pvm));
                var sysFolder = Path.Combine(folder, "SysFiles");
                if (Directory.Exists(sysFolder))
                    ret.AddRange(Directory.GetFiles(sysFolder));
            }
            return ret.Where(qry => IsSyncedSysFile(Path.GetFileName(qry))).ToList();
        }

        Dictionary<string, FileDetails> GetRemoteFiles()
        {
            var ret = new Dictionary<string, FileDetails>(StringComparer.OrdinalIgnoreCase);
            foreach (var fd in m_host.CloudFS.GetFileList(string.Empty).GetAwaiter().GetResult())
            {
                ret[fd.FileName] = fd;
            }
            return ret;
        }

        /// <summary>
        /// Uploads the files of this device's maps that are not up yet and saves each map that
        /// changed; the maps themselves go up with the system files.
        /// </summary>
        void UploadOwnRecordedFiles()
        {
            List<FileMap> ownMaps;
            lock (m_lock)
            {
                ownMaps = m_fmaps.Where(qry => IsOwnedByThisDevice(qry.Key)).Select(qry => qry.Value).ToList();
            }
            foreach (var fmap in ownMaps)
            {
                List<FileRecord> toUpload;
                lock (m_lock)
                {
                    toUpload = fmap.Files.Values.Where(qry => !qry.Uploaded && !IsFileDeleted(qry)).ToList();
                }
                var changed = false;
                foreach (var fileRec in toUpload)
                {
                    var localPath = fileRec.GetLocalFullPath(m_host);
                    if (!File.Exists(localPath))
                    {
                        log.WarnFormat("{0} file of FmapID {1} not found: {2}", EH.MethodName("UploadOwnRecordedFiles"), fileRec.FmapID, localPath);
                        continue;
                    }
                    if (Upload(localPath, GetRemoteNameForRecord(fileRec)))
                    {
                        fileRec.Uploaded = true;
                        fileRec.UploadTimeUtc = G.TimeFix.UtcNow;
                        changed = true;
                    }
                }
                if (changed)
                {
                    SaveToDiskUpdateGlobal(fmap);
                }
            }
        }

        /// <summary>
        /// System files travel encrypted with their topic's key (the circle's for the circle's
        /// files) and are kept in clear here; a file this device has no key for yet waits. Each
        /// file whose encrypted form differs from the cloud's: this device's own go up, the other
        /// devices' come down, and a file every device writes goes up when it changed here since
        /// this device last wrote or transferred it (or the cloud lacks it) and comes down
        /// otherwise, unless this device is not (or no longer) a member of the file's topic, as
        /// for a live message. Downloads go to host.FireEvents.
        /// </summary>
        void SyncSysFiles(Dictionary<string, FileDetails> remote)
        {
            var names = new HashSet<string>(GetLocalSysFiles().Select(GetRemoteNameForLocalPath), StringComparer.OrdinalIgnoreCase);
            names.UnionWith(remote.Keys.Where(qry => IsSyncedSysFile(Path.GetFileName(qry))));

            // Shared settings first, so topics and their keys are known before the maps and
            // messages of those topics arrive; then the maps.
            foreach (var remoteName in names.OrderBy(qry => Path.GetFileName(qry).StartsWith(SHARED_SETTINGS_FILE_PREFIX, StringComparison.CurrentCultureIgnoreCase) ? 0 : PaFileTypeUtil.GetPaFileType(qry) == PaFileType.SysFmap ? 1 : 2).ToList())
            {
                string sealedPath = null;
                try
                {
                    var fileName = Path.GetFileName(remoteName);
                    var localPath = GetLocalPathForRemoteName(remoteName);
                    var topicID = PaConverters.GetTopicIDFromFullPathUsingTopicsSubfolderName(localPath);
                    var localExists = File.Exists(localPath);
                    if (localExists)
                    {
                        sealedPath = SealSysFile(localPath, topicID);
                        if (sealedPath == null)
                            continue;
                    }
                    var localMD5 = localExists ? HashCrc32.GetAzureMD5(sealedPath) : string.Empty;
                    FileDetails fd;
                    remote.TryGetValue(remoteName, out fd);

                    if (localExists && fd != null && localMD5 == fd.ContentMD5)
                    {
                        RememberMD5(fileName, localMD5);
                        continue;
                    }

                    bool upload;
                    var writingDeviceID = GetWritingDeviceID(fileName);
                    if (writingDeviceID.NotNullEmpty())
                    {
                        upload = localExists && writingDeviceID.EqualsInsensitive(FendaDorConfig.DeviceProfileID);
                    }
                    else
                    {
                        string lastMD5;
                        bool known;
                        lock (m_lock)
                        {
                            known = m_md5Cache.TryGetValue(fileName, out lastMD5);
                        }
                        upload = localExists && (fd == null || (known && lastMD5 != localMD5));
                    }

                    if (upload)
                    {
                        UploadSysFile(sealedPath, localPath, remoteName);
                    }
                    else if (fd != null && m_host.SoMgr.IsCurrentMemberOfTopic(topicID))
                    {
                        if (DownloadToLocal(remoteName, localPath, string.Empty, topicID))
                        {
                            RememberMD5(fileName, fd.ContentMD5);
                            m_host.FireEvents(localPath, string.Empty);
                        }
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => remoteName, false));
                }
                finally
                {
                    if (sealedPath != null)
                        Paths.SafeDelete(sealedPath);
                }
            }
        }

        /// <summary>
        /// An encrypted copy taken under the file's mutex, so writers are not held up by the
        /// upload and the cloud gets one consistent version; null where this device has no key
        /// for the file's topic.
        /// </summary>
        string SealSysFile(string localPath, string topicID)
        {
            var job = new UploadFmapJob { FmapFullPath = localPath, TempCopyFmapFullPath = m_host.GetCircleInternalTempFileName() };
            Paths.EnsureFolderExistsForFile(job.TempCopyFmapFullPath);
            bool sealedCopy;
            using (new PaMutex(job.FmapFullPath, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
            {
                sealedCopy = FendaDorEncryption.EncryptAESFileToFileEasyOnMemory(m_host, topicID, job.FmapFullPath, job.TempCopyFmapFullPath);
            }
            if (sealedCopy)
                return job.TempCopyFmapFullPath;
            Paths.SafeDelete(job.TempCopyFmapFullPath);
            return null;
        }

        void UploadSysFile(string sealedPath, string localPath, string remoteName)
        {
            var md5 = HashCrc32.GetAzureMD5(sealedPath);
            if (Upload(sealedPath, remoteName))
            {
                RememberMD5(Path.GetFileName(localPath), md5);
            }
        }

        void RememberMD5(string fileName, string md5)
        {
            lock (m_lock)
            {
                string current;
                if (!(m_md5Cache.TryGetValue(fileName, out current) && current == md5))
                    StoreMD5Cache(fileName, md5);
            }
        }

        bool Upload(string localPath, string remoteName)
        {
            bool ret;
            using (var cts = new CancellationTokenSource())
            {
                ret = m_host.CloudFS.UploadFile(localPath, remoteName, cts).GetAwaiter().GetResult();
            }
            if (!ret)
                log.WarnFormat("{0} failed for {1} -> {2}", EH.MethodName("Upload"), localPath, remoteName);
            return ret;
        }

        /// <summary>
        /// CloudFS downloads into a file of its own (StringData1), which is then copied to
        /// localPath under that file's mutex; with decryptTopicID it is decrypted with that topic's key
        /// first.
        /// </summary>
        bool DownloadToLocal(string remoteName, string localPath, string fmapID, string decryptTopicID = null)
        {
            dtoResult result;
            using (var cts = new CancellationTokenSource())
            {
                result = m_host.CloudFS.DownloadFileWithCancelSupport(remoteName, fmapID, cts).GetAwaiter().GetResult();
            }
            if (!result.Result)
            {
                log.WarnFormat("{0} failed for {1}: {2}", EH.MethodName("DownloadToLocal"), remoteName, result.MessageText);
                return false;
            }
            var ret = false;
            var downloaded = result.StringData1;
            if (decryptTopicID != null)
            {
                downloaded = result.StringData1 + ".clear";
                if (!FendaDorEncryption.DecryptAESFileToFileEasyOnMemory(m_host, decryptTopicID, result.StringData1, downloaded))
                    downloaded = null;
                Paths.SafeDelete(result.StringData1);
            }
            if (downloaded != null)
            {
                Paths.EnsureFolderExistsForFile(localPath);
                using (new PaMutex(localPath, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    ret = Paths.SafeCopy(downloaded, localPath, true);
                }
                Paths.SafeDelete(downloaded);
            }
            return ret;
        }

        /// <summary>
        /// The peers' latest, not deleted, uploaded records that match and whose file is in the
        /// cloud but missing or different here.
        /// </summary>
        List<FileRecord> GetPeerFilesToDownload(Dictionary<string, FileDetails> remote, Func<FileRecord, bool> match)
        {
            List<FileRecord> candidates;
            lock (m_lock)
            {
                candidates = m_globalFmap.Values.Where(qry => !qry.OwnerID.EqualsInsensitive(FendaDorConfig.DeviceProfileID) && qry.Uploaded && !IsFileDeleted(qry) && IsLatestRevision(qry) && match(qry)).ToList();
            }
            var ret = new List<FileRecord>();
            foreach (var fileRec in candidates)
            {
                FileDetails fd;
                if (!remote.TryGetValue(GetRemoteNameForRecord(fileRec), out fd))
                    continue;
                var localPath = fileRec.GetLocalFullPath(m_host);
                if (!File.Exists(localPath) || HashCrc32.GetAzureMD5(localPath) != fd.ContentMD5)
                    ret.Add(fileRec);
            }
            return ret;
        }

        void DownloadPeerFiles(List<FileRecord> fileRecs, FileSyncStatus status)
        {
            foreach (var fileRec in fileRecs)
            {
                status.CurrentDownloadFmapID = fileRec.FmapID;
                status.CurrentDownloadFileName = fileRec.FileName;
                status.CurrentDownloadFileSize = fileRec.FileSize;
                ReportSyncStatus(status);
                FileMapManagerBandwidthTracker.Instance.ReportDownloadProgress(fileRec.FmapID, fileRec.FileName, fileRec.FileSize, 0);
                if (DownloadFileRecord(fileRec))
                {
                    FileMapManagerBandwidthTracker.Instance.ReportDownloadProgress(fileRec.FmapID, fileRec.FileName, fileRec.FileSize, fileRec.FileSize);
                    status.PeerFileCountDownloaded++;
                    status.PeerBytesDownloaded += fileRec.FileSize;
                }
            }
            status.CurrentDownloadFmapID = string.Empty;
            status.CurrentDownloadFileName = string.Empty;
            status.CurrentDownloadFileSize = 0;
        }

        static long GetAlwaysReplicateThreshold()
        {
            long ret = 0;
            try
            {
                ret = FendaDorConfig.GetFileReplicationThresholdForAlwaysReplicateBytesSafe();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return ret;
        }

        void ReportSyncStatus(FileSyncStatus status)
        {
            m_host.OnSyncStatusUpdated(new SyncStatusEventArgs { AppID = m_host.AppID, SyncStatus = status.Copy() });
        }

        string GetMD5CachePath()
        {
            return Path.Combine(m_host.GetAppFolder(), "SysFiles", MD5_CACHE_FILE_NAME);
        }

        void LoadMD5Cache()
        {
            var path = GetMD5CachePath();
            if (!File.Exists(path))
                return;
            var loaded = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
            if (loaded != null)
                m_md5Cache = new Dictionary<string, string>(loaded, StringComparer.CurrentCultureIgnoreCase);
        }

        void SaveMD5Cache()
        {
            var path = GetMD5CachePath();
            Paths.EnsureFolderExistsForFile(path);
            File.WriteAllText(path, JsonConvert.SerializeObject(m_md5Cache, Formatting.Indented));
        }
    }
}
