/*
 * Maps remote file operations onto block blobs in one container. The container's SAS URI is read
 * from a JSON file in the app folder, or fetched once from the web service and written there.
 * Initialize must run before the blob methods because they all go through m_container, which
 * Initialize sets when callEnsureSASKeys is true, and ProvisionAzureNewCircle sets it for a newly
 * created circle. Each download goes to a new local file and registers its
 * CancellationTokenSource, so Shutdown can cancel every transfer still running. Leases are tracked
 * by remote name from GetLease to ReleaseLease, which lets DownloadFileWithLease and
 * UploadFileWithLease bracket one edit of a blob.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MessagesPCL;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;

namespace NorneVio
{
    /// <summary>
    /// IRemoteFileSystem over the circle's blob container, reached through the SAS in
    /// CircleSAS-2.json of the circle folder. Downloads land in a new file under the circle
    /// folder's "download" folder, whose path comes back in StringData1.
    /// </summary>
    public class AzureBlobFileSystem : IRemoteFileSystem
    {
        /// <summary>
        /// The class logger is created on first use rather than when the type loads.
        /// </summary>
        private static IPALog m_log; private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger("AzureBlobFileSystem"); return m_log; } }

        public const string SAS_FILE_NAME = "CircleSAS-2.json";
        /// <summary>
        /// A lease taken by GetLease lapses on the service after this span. Nothing here renews it,
        /// so a download and its upload under lease have to finish within 60 seconds.
        /// </summary>
        static readonly TimeSpan LEASE_TIME = TimeSpan.FromSeconds(60);

        string m_appFolder;
        string m_deviceID;
        string m_circleID;
        string m_publicKey;
        string m_circlePublicKey;
        string m_customerID;
        string m_customerToken;
        CloudBlobContainer m_container;
        /// <summary>
        /// Remote name to lease ID. The comparer ignores case, so "a.txt" and "A.txt" share one
        /// entry. It is concurrent because async calls for different files can overlap.
        /// </summary>
        readonly ConcurrentDictionary<string, string> m_leases = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Used as a concurrent set of running downloads; only the keys matter.
        /// </summary>
        readonly ConcurrentDictionary<CancellationTokenSource, bool> m_activeDownloads = new ConcurrentDictionary<CancellationTokenSource, bool>();

        /// <summary>
        /// The container of the circle whose CircleSAS-2.json is in appFolder.
        /// </summary>
        public static CloudBlobContainer GetContainer(string appFolder)
        {
            // Throws when the file is missing or StorageSAS is not an absolute URI. The SAS
            // carried in that URI is what authorizes every later blob call.
            var sas = JsonConvert.DeserializeObject<CircleSAS>(File.ReadAllText(Path.Combine(appFolder, SAS_FILE_NAME)));
            return new CloudBlobContainer(new Uri(sas.StorageSAS));
        }

        /// <summary>
        /// Always completes synchronously. When callEnsureSASKeys is false, m_container stays null
        /// until ProvisionAzureNewCircle sets it, and the blob methods need it set before they run.
        /// </summary>
        public Task Initialize(string appFolder, string deviceID, string circleID, string publicKey, string circlePublicKey, string customerID, string customerToken = "", bool callEnsureSASKeys = true)
        {
            m_appFolder = appFolder;
            m_deviceID = deviceID;
            m_circleID = circleID;
            m_publicKey = publicKey;
            m_circlePublicKey = circlePublicKey;
            m_customerID = customerID;
            m_customerToken = customerToken;
            if (callEnsureSASKeys)
            {
                // Must run before GetContainer, which reads the file this call may create.
                EnsureSASKeys();
                m_container = GetContainer(appFolder);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A device that joined the circle has no CircleSAS-2.json yet: the web service hands the
        /// circle's SAS to a device of the circle.
        /// </summary>
        void EnsureSASKeys()
        {
            var sasFile = Path.Combine(m_appFolder, SAS_FILE_NAME);
            // An existing file is used as it stands, without asking the service again.
            if (File.Exists(sasFile))
                return;
            // Asks for read and write access through the two true arguments. The answer is
            // deserialized and then serialized again with indentation, so the stored file has
            // CircleSAS's shape rather than the raw response text.
            var sas = JsonConvert.DeserializeObject<CircleSAS>(ClientShared.Instance.m_webService.JoinCircle(m_circleID, m_deviceID, true, true, m_customerID));
            File.WriteAllText(sasFile, JsonConvert.SerializeObject(sas, Formatting.Indented));
        }

        public void Shutdown()
        {
            // Only downloads are cancelled; uploads and held leases are left alone.
            CancelActiveDownloads();
        }

        public dtoResult ProvisionAzureNewCircle(string settingsFile, IPAWebService createOrJoinCloudService)
        {
            var ret = new dtoResult();
            try
            {
                // The service creates the circle under the given IDs and keys and answers with the
                // SAS as JSON.
                var json = createOrJoinCloudService.CreateCircleWithID(m_deviceID, m_circleID, m_publicKey, m_circlePublicKey, m_customerID, m_customerToken);
                var sas = JsonConvert.DeserializeObject<CircleSAS>(json);
                // The settings folder may not exist yet; CreateDirectory does nothing when it
                // already does.
                Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
                File.WriteAllText(settingsFile, JsonConvert.SerializeObject(sas, Formatting.Indented));
                // The container is built from the SAS in memory rather than by rereading the file.
                // If an earlier step throws, m_container keeps its previous value.
                m_container = new CloudBlobContainer(new Uri(sas.StorageSAS));
                ret.Succeeded();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => m_circleID, false));
                // Every failure, including the file write, comes back in the dtoResult instead of
                // being thrown.
                ret.Failed(string.Format("Unable to provision the circle's storage: {0}", ex.Message));
            }
            return ret;
        }

        public async Task<List<FileDetails>> GetFileList(string prefixFilter)
        {
            var ret = new List<FileDetails>();
            BlobContinuationToken token = null;
            do
            {
                // The true argument asks for a flat listing, so blobs under virtual folders come
                // back with their full names. Segments are fetched until the continuation token is
                // null.
                var segment = await m_container.ListBlobsSegmentedAsync(prefixFilter, true, BlobListingDetails.None, null, token, null, null);
                // The typed foreach casts each result to CloudBlockBlob, so a page or append blob
                // under the prefix would throw InvalidCastException out of this method.
                foreach (CloudBlockBlob blob in segment.Results)
                {
                    // A null MD5 or ETag becomes an empty string, so callers can compare values
                    // without null checks.
                    ret.Add(new FileDetails
                    {
                        FileName = blob.Name,
                        LastWriteUTC = blob.Properties.LastModified.Value.UtcDateTime,
                        FileSize = blob.Properties.Length,
                        ContentMD5 = blob.Properties.ContentMD5 ?? string.Empty,
                        ETag = blob.Properties.ETag ?? string.Empty
                    });
                }
                token = segment.ContinuationToken;
            } while (token != null);
            return ret;
        }

        string NewDownloadFileName()
        {
            var folder = Path.Combine(m_appFolder, "download");
            Directory.CreateDirectory(folder);
            // Produces a 32-digit hex GUID with no extension, so concurrent downloads never share
            // a file. The file is left for the caller after a successful download.
            return Path.Combine(folder, Guid.NewGuid().ToString("N"));
        }

        public async Task<dtoResult> DownloadFileWithCancelSupport(string remoteFileName, string fmapIDForDownloadProgressTracking, CancellationTokenSource cancelTokenSource)
        {
            var ret = new dtoResult();
            var localFile = NewDownloadFileName();
            // Registered before the first await, so a CancelActiveDownloads call during the
            // transfer reaches this token.
            m_activeDownloads[cancelTokenSource] = true;
            FileMapManagerBandwidthTracker.MonitorFileDownloadProgress(localFile, fmapIDForDownloadProgressTracking, m_circleID);
            try
            {
                // FileMode.Create overwrites the file. A cancellation surfaces as an exception and
                // lands in the catch below as a failed result.
                await m_container.GetBlockBlobReference(remoteFileName).DownloadToFileAsync(localFile, FileMode.Create, null, null, null, cancelTokenSource.Token);
                ret.StringData1 = localFile;
                ret.Succeeded();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => remoteFileName, false));
                // Removes the partial file. File.Delete does not throw when the file was never
                // created.
                File.Delete(localFile);
                ret.Failed(string.Format("Unable to download '{0}': {1}", remoteFileName, ex.Message));
            }
            finally
            {
                // Unregisters the token on both success and failure. The token source itself
                // belongs to the caller and is not disposed here.
                m_activeDownloads.TryRemove(cancelTokenSource, out _);
            }
            return ret;
        }

        public async Task<bool> UploadFile(string sourceFileName, string remoteFileName, CancellationTokenSource cancelTokenSource)
        {
            try
            {
                // Overwrites the blob without a lease condition, so a blob leased by another
                // holder rejects the write and the method returns false.
                await m_container.GetBlockBlobReference(remoteFileName).UploadFromFileAsync(sourceFileName, null, null, null, cancelTokenSource.Token);
                return true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => remoteFileName, false));
                return false;
            }
        }

        public async Task<bool> RenameFile(string remoteFromFileName, string remoteToFileName)
        {
            try
            {
                // Blob storage has no rename, so this is a server-side copy followed by deleting
                // the source.
                var from = m_container.GetBlockBlobReference(remoteFromFileName);
                var to = m_container.GetBlockBlobReference(remoteToFileName);
                await to.StartCopyAsync(from);
                // Every 200 ms, FetchAttributesAsync refreshes CopyState until the copy leaves
                // Pending.
                while (to.CopyState.Status == CopyStatus.Pending)
                {
                    await Task.Delay(200);
                    await to.FetchAttributesAsync();
                }
                // A failed or aborted copy returns false and leaves the source in place.
                if (to.CopyState.Status != CopyStatus.Success)
                    return false;
                // The source is deleted only after a successful copy. If this delete throws, both
                // blobs exist and the result is false.
                await from.DeleteAsync();
                return true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => remoteFromFileName, false), ReflectionHelper.PrintNameVal(() => remoteToFileName, false));
                return false;
            }
        }

        public async Task<bool> DeleteFile(string fileName)
        {
            try
            {
                // DeleteIfExistsAsync returns false for a missing blob, so false covers both "not
                // there" and an error.
                return await m_container.GetBlockBlobReference(fileName).DeleteIfExistsAsync();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fileName, false));
                return false;
            }
        }

        /// <summary>
        /// The lease ID comes back in StringData1 and is kept here for ReleaseLease and
        /// UploadFileWithLease.
        /// </summary>
        public async Task<dtoResult> GetLease(string remoteFileName)
        {
            var ret = new dtoResult();
            try
            {
                // No proposed ID is passed, so the service chooses one. A blob already leased
                // makes this throw, which gives a failed result.
                var leaseID = await m_container.GetBlockBlobReference(remoteFileName).AcquireLeaseAsync(LEASE_TIME, null);
                // Replaces any earlier ID kept for the same name.
                m_leases[remoteFileName] = leaseID;
                ret.StringData1 = leaseID;
                ret.Succeeded();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => remoteFileName, false));
                ret.Failed(string.Format("Unable to lease '{0}': {1}", remoteFileName, ex.Message));
            }
            return ret;
        }

        public async Task<dtoResult> ReleaseLease(string remoteFileName)
        {
            var ret = new dtoResult();
            try
            {
                string leaseID;
                // When no lease is known, this succeeds without calling the service. The entry is
                // removed before the release call, so if the release fails the lease is forgotten
                // here and lapses on the service after LEASE_TIME.
                if (m_leases.TryRemove(remoteFileName, out leaseID))
                {
                    await m_container.GetBlockBlobReference(remoteFileName).ReleaseLeaseAsync(AccessCondition.GenerateLeaseCondition(leaseID));
                }
                ret.Succeeded();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => remoteFileName, false));
                ret.Failed(string.Format("Unable to release the lease on '{0}': {1}", remoteFileName, ex.Message));
            }
            return ret;
        }

        /// <summary>
        /// Takes the lease and downloads; the lease stays held for UploadFileWithLease.
        /// </summary>
        public async Task<dtoResult> DownloadFileWithLease(string remoteFileName)
        {
            var ret = await GetLease(remoteFileName);
            if (!ret.Result)
                return ret;
            // This token source is still registered by DownloadFileWithCancelSupport, so
            // CancelActiveDownloads can stop this download too.
            var download = await DownloadFileWithCancelSupport(remoteFileName, string.Empty, new CancellationTokenSource());
            // StringData1 holds the local path and StringData2 the lease ID.
            download.StringData2 = ret.StringData1;
            if (!download.Result)
                await ReleaseLease(remoteFileName);
            return download;
        }

        /// <summary>
        /// Uploads under the lease held on the file and then releases it.
        /// </summary>
        public async Task<dtoResult> UploadFileWithLease(string sourceFileName, string remoteFileName)
        {
            var ret = new dtoResult();
            try
            {
                string leaseID;
                // The ID is read but not removed; ReleaseLease below removes it.
                m_leases.TryGetValue(remoteFileName, out leaseID);
                await m_container.GetBlockBlobReference(remoteFileName).UploadFromFileAsync(sourceFileName, AccessCondition.GenerateLeaseCondition(leaseID), null, null);
                ret.Succeeded();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => remoteFileName, false));
                ret.Failed(string.Format("Unable to upload '{0}' under its lease: {1}", remoteFileName, ex.Message));
            }
            // Runs after both success and failure, so on this side a lease never outlives one
            // upload attempt.
            await ReleaseLease(remoteFileName);
            return ret;
        }

        public void CancelActiveDownloads()
        {
            // Enumerating the keys of a ConcurrentDictionary tolerates downloads removing
            // themselves at the same moment. Entries are removed by each download's finally, not
            // here.
            foreach (var cts in m_activeDownloads.Keys)
            {
                cts.Cancel();
            }
        }
    }
}
