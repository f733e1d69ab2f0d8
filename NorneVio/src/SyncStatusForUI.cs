/*
 * Turns a FileSyncStatus into flat display fields. Its flags decide which groups of fields are
 * filled, and its byte and file counts become remaining totals and friendly size text.
 */
using Newtonsoft.Json;
using System.Reflection;
using System.Linq.Expressions;
using MessagesPCL;
using NorneVio;

namespace NorneVio
{
    public class SyncStatusForUI
    {
        private static readonly IPALog log = Logging.GetClassLogger(Assembly.GetCallingAssembly().GetName().Name);
        public bool SSJS_SyncInProgress = false;
        public bool SSJS_StatsAvailable = false;
        public int SSJS_PercentDone = 0;
        public string SSJS_CurrentFile = string.Empty;
        public string SSJS_CurrentFileSize = string.Empty;
        public string SSJS_FileCountRemaining = string.Empty;
        public string SSJS_FileBytesRemaining = string.Empty;

        public string SSJS_TotalSize = string.Empty;

        public static SyncStatusForUI GetSyncStatusForUI(FileSyncStatus status)
        {
            SyncStatusForUI ss = new SyncStatusForUI();
            // Counts as in progress whenever the all-complete flag is absent, whatever other flags
            // are set.
            ss.SSJS_SyncInProgress = (!status.SyncState.HasFlag(FileSyncState.FILE_SYNC_STATE_ALL_COMPLETE));
            ss.SSJS_StatsAvailable = status.SyncState.HasFlag(FileSyncState.FILE_SYNC_STATE_PEER_FMAP_COMPLETE);
            // Until the peer file map is complete, the size and count fields stay empty strings
            // and the percentage stays 0.
            if (ss.SSJS_StatsAvailable)
            {
                // Remaining values are total minus downloaded: for 1000 bytes total with 250
                // downloaded, 750 is passed to GetFriendly.
                ss.SSJS_FileBytesRemaining = (status.PeerBytesTotal - status.PeerBytesDownloaded).GetFriendly(); // NumberExtension  
                ss.SSJS_FileCountRemaining = (status.PeerFileCountTotal - status.PeerFileCountDownloaded).ToString();
                ss.SSJS_TotalSize = status.PeerBytesTotal.GetFriendly();
                ss.SSJS_PercentDone = NumberExtension.PercentDone(status.PeerBytesTotal, status.PeerBytesDownloaded);
            }

            if (status.SyncState.HasFlag(FileSyncState.FILE_SYNC_STATE_ALL_COMPLETE))
            {
                ss.SSJS_SyncInProgress = false;
            }
            // The current file is filled only when the in-progress flag is set, independent of
            // whether stats are available.
            if (status.SyncState.HasFlag(FileSyncState.FILE_SYNC_STATE_SYNC_IN_PROGRESS))
            {
                ss.SSJS_CurrentFile = status.CurrentDownloadFileName;
                ss.SSJS_CurrentFileSize = NumberExtension.GetFriendly(status.CurrentDownloadFileSize);
            }
            return ss;
        } // GetSyncStatusForUI()
    } // SyncStatusForUI
} // namespace
