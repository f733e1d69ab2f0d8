/*
 * Async contract for a remote file store that is set up through Initialize and ended through
 * Shutdown. It lists, downloads, uploads, renames and deletes files, and has lease-based download
 * and upload calls. Downloads and lease calls report through dtoResult, while uploads, renames and
 * deletes report a bool.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MessagesPCL
{
    public interface IRemoteFileSystem
    {
        /// <summary>
        /// customerToken defaults to an empty string and callEnsureSASKeys defaults to true, so a
        /// caller who passes only the six required values gets both defaults.
        /// </summary>
        Task Initialize(string appFolder, string deviceID, string circleID, string publicKey, string circlePublicKey, string customerID, string customerToken = "", bool callEnsureSASKeys = true);
        void Shutdown();

        Task<List<FileDetails>> GetFileList(string prefixFilter);
        /// <summary>
        /// Takes a CancellationTokenSource rather than a token, and an fmap ID used for download
        /// progress tracking.
        /// </summary>
        Task<dtoResult> DownloadFileWithCancelSupport(string remoteFileName, string fmapIDForDownloadProgressTracking, System.Threading.CancellationTokenSource cancelTokenSource);
        Task<Boolean> UploadFile(string sourceFileName, string remoteFileName, System.Threading.CancellationTokenSource cancelTokenSource);
        Task<Boolean> RenameFile(string remoteFromFileName, string remoteToFileName);
        Task<Boolean> DeleteFile(string fileName);

        Task<dtoResult> GetLease(string remoteFileName);
        Task<dtoResult> ReleaseLease(string remoteFileName);
        Task<dtoResult> DownloadFileWithLease(string remoteFileName);
        Task<dtoResult> UploadFileWithLease(string sourceFileName, string remoteFileName);
        /// <summary>
        /// Apart from Shutdown, CancelActiveDownloads and ProvisionAzureNewCircle are the only
        /// members that do not return a Task.
        /// </summary>
        void               CancelActiveDownloads();
        dtoResult          ProvisionAzureNewCircle(string settingsFile, IPAWebService createOrJoinCloudService);
    }
}
