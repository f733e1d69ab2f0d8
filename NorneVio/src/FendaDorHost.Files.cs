namespace NorneVio
{
    using MessagesPCL;
    using System;
    using System.IO;
    using System.Threading.Tasks;

    public partial class FendaDorHost
    {
        /// <summary>
        /// Raised after a peer's shared settings file came down and was loaded.
        /// </summary>
        public event EventHandler<SettingsUpdatedEventArgs> SettingsUpdated;

        /// <summary>
        /// Raised at each stage of a file sync with a snapshot of its progress.
        /// </summary>
        public event EventHandler<SyncStatusEventArgs> SyncStatusUpdated;

        internal void OnSettingsUpdated(string settingsFilePath)
        {
            SettingsUpdated?.Invoke(this, new SettingsUpdatedEventArgs { AppID = AppID, SettingsFilePath = settingsFilePath });
        }

        internal void OnSyncStatusUpdated(SyncStatusEventArgs evt)
        {
            HandlePvmEverSynced(evt);
            SyncStatusUpdated?.Invoke(this, evt);
        }

        /// <summary>
        /// True when the record's file is on disk. Otherwise it is downloaded now when
        /// waitForDownload (false and the result's message when that fails), or in the
        /// background, which returns true with StringData1 set to
        /// "FILE_NOT_ON_DISK_ONDEMAND_SYNC_INITIATED" so the caller stops there.
        /// </summary>
        internal bool EnsureFileAvailableLocally(dtoResult result, FileRecord fileRec, bool waitForDownload)
        {
            bool ret = false;
            try
            {
                if (File.Exists(fileRec.GetLocalFullPath(this)))
                {
                    ret = true;
                }
                else if (waitForDownload)
                {
                    ret = FileMapManager.DownloadFileRecord(fileRec);
                    if (!ret)
                    {
                        Logging.LogSetErrorMessage(log, result, "Unable to download the file '{0}'.", fileRec.FileName);
                    }
                }
                else
                {
                    result.StringData1 = "FILE_NOT_ON_DISK_ONDEMAND_SYNC_INITIATED";
                    result.MessageText = string.Format("The file '{0}' is being downloaded.", fileRec.FileName);
                    Task.Factory.StartNew(() =>
                    {
                        FileMapManager.DownloadFileRecord(fileRec);
                    });
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                Logging.LogExceptionSetErrorMessage(log, result, ex, "Unable to get the file: {0}", ex.Message);
            }
            return ret;
        }
    }
}
