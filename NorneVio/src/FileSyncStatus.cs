using System;

namespace NorneVio
{
    /// <summary>
    /// Stages of a file sync; a status carries every stage reached so far.
    /// </summary>
    [Flags]
    public enum FileSyncState
    {
        /// <summary>A sync is running.</summary>
        FILE_SYNC_STATE_SYNC_IN_PROGRESS = 1,
        /// <summary>The peers' file maps are in, so the peer counters are known.</summary>
        FILE_SYNC_STATE_PEER_FMAP_COMPLETE = 2,
        /// <summary>The system files and the peers' files that are not user attachments are in.</summary>
        FILE_SYNC_STATE_NON_USER_ATTACHMENT_COMPLETE = 4,
        /// <summary>Everything the sync replicates is in.</summary>
        FILE_SYNC_STATE_ALL_COMPLETE = 8,
    }

    /// <summary>
    /// Snapshot of one file sync: its stages, the peers' files it downloads (count and bytes,
    /// total and done) and the download under way.
    /// </summary>
    public class FileSyncStatus
    {
        public FileSyncState SyncState { get; set; }
        public int PeerFileCountTotal { get; set; }
        public int PeerFileCountDownloaded { get; set; }
        public long PeerBytesTotal { get; set; }
        public long PeerBytesDownloaded { get; set; }
        public string CurrentDownloadFmapID { get; set; } = string.Empty;
        public string CurrentDownloadFileName { get; set; } = string.Empty;
        public long CurrentDownloadFileSize { get; set; }

        internal FileSyncStatus Copy()
        {
            return (FileSyncStatus)MemberwiseClone();
        }
    }
}
