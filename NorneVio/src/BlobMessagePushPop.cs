/*
 * Uses blob listing as a message bus. PushObject writes a JSON blob, and CheckForNewMessage lists
 * the prefix, skips names at or before the start marker and names already seen, then downloads
 * each remaining blob and hands the object name and JSON to the callback. Initialize must run
 * first, because it sets both the container and the start marker. GetLastAccessTimes reads the
 * same listing to derive each sender's latest activity.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MessagesPCL;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;

namespace NorneVio
{
    /// <summary>
    /// IMessagePushPop over the circle's own blob container: each pushed object is one blob under
    /// "rtm/", named by its UTC ticks so names sort by time, with the object name and the sender
    /// in its metadata. CheckForNewMessage hands every message pushed since Initialize to the
    /// callback once, the device's own included.
    /// </summary>
    public class BlobMessagePushPop : IMessagePushPop
    {
        private static IPALog m_log; private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger("BlobMessagePushPop"); return m_log; } }

        public const string MESSAGE_PREFIX = "rtm/";
        const string META_OBJNAME = "objname";
        const string META_SENDER = "sender";

        string m_userID;
        string m_since;
        CloudBlobContainer m_container;
        NewMessage m_callback;
        SyncRelated.SyncPriority m_priority = SyncRelated.SyncPriority.Foreground;
        /// <summary>
        /// Remembers every message name already delivered, so repeated checks never hand a message
        /// over twice.
        /// </summary>
        readonly HashSet<string> m_handled = new HashSet<string>();

        public bool Online { get; set; }

        public void Initialize(string appFolder, string userID, string circleID)
        {
            m_userID = userID;
            m_container = AzureBlobFileSystem.GetContainer(appFolder);
            // D19 zero-pads the ticks to 19 digits, so ordinal comparison follows numeric order.
            // For example, the 18-digit value 638000000000000000 becomes "0638000000000000000". A
            // message pushed in the same tick compares greater because its name adds "-" and a
            // GUID.
            m_since = MESSAGE_PREFIX + DateTime.UtcNow.Ticks.ToString("D19");
        }

        public void Shutdown()
        {
            // Later checks still list and download, but nothing is delivered.
            m_callback = null;
            Online = false;
        }

        public async Task PushObject(string objName, object serializableObject)
        {
            // The GUID suffix keeps two pushes in the same tick distinct.
            var blob = m_container.GetBlockBlobReference(MESSAGE_PREFIX + DateTime.UtcNow.Ticks.ToString("D19") + "-" + Guid.NewGuid().ToString("N"));
            // Metadata is set before the upload, so it is stored along with the blob.
            blob.Metadata[META_OBJNAME] = objName;
            blob.Metadata[META_SENDER] = m_userID;
            await blob.UploadTextAsync(JsonConvert.SerializeObject(serializableObject));
        }

        public void OnNewSubscriptionClientMessage(object obj)
        {
            CheckForNewMessage();
        }

        public void SetNewCloudRealTimeMessageCallback(NewMessage callback)
        {
            m_callback = callback;
        }

        public void SetPriority(SyncRelated.SyncPriority priority)
        {
            m_priority = priority;
        }

        async Task<List<CloudBlockBlob>> ListMessages(TimeSpan timeout)
        {
            var ret = new List<CloudBlockBlob>();
            // The limit applies to each listing request, so a listing that spans several pages can
            // take longer in total.
            var options = new BlobRequestOptions { MaximumExecutionTime = timeout };
            BlobContinuationToken token = null;
            do
            {
                // Metadata has to be requested in the listing, since the object name and sender
                // are read from it.
                var segment = await m_container.ListBlobsSegmentedAsync(MESSAGE_PREFIX, true, BlobListingDetails.Metadata, null, token, options, null);
                foreach (CloudBlockBlob blob in segment.Results)
                {
                    ret.Add(blob);
                }
                token = segment.ContinuationToken;
            } while (token != null);
            return ret;
        }

        /// <summary>
        /// False when nothing new came or the container could not be read; Online tells which.
        /// </summary>
        public bool CheckForNewMessage()
        {
            var found = false;
            try
            {
                var seconds = m_priority == SyncRelated.SyncPriority.Background ? SyncRelated.BACKGROUND_POPMSG_TIMEOUT_IN_SEC : SyncRelated.FOREGROUND_POPMSG_TIMEOUT_IN_SEC;
                foreach (var blob in ListMessages(TimeSpan.FromSeconds(seconds)).GetAwaiter().GetResult())
                {
                    // An ordinal comparison at or below the marker skips messages from before
                    // Initialize.
                    if (string.CompareOrdinal(blob.Name, m_since) <= 0)
                        continue;
                    // Locked because checks can overlap. A name is recorded before its download,
                    // so if the download throws, that message is not offered again and the rest of
                    // this pass stops.
                    lock (m_handled)
                    {
                        if (!m_handled.Add(blob.Name))
                            continue;
                    }
                    var json = blob.DownloadTextAsync().GetAwaiter().GetResult();
                    found = true;
                    // The metadata indexer throws when objname is absent; the catch below then
                    // sets Online to false.
                    m_callback?.Invoke(blob.Metadata[META_OBJNAME], json);
                }
                // Set only after a complete pass over the listing.
                Online = true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => m_userID, false));
                Online = false;
            }
            return found;
        }

        /// <summary>
        /// Sender ID to the time of its latest message.
        /// </summary>
        public async Task<Dictionary<string, DateTime>> GetLastAccessTimes(int iTimeout = 15000)
        {
            var ret = new Dictionary<string, DateTime>();
            foreach (var blob in await ListMessages(TimeSpan.FromMilliseconds(iTimeout)))
            {
                string sender;
                if (!blob.Metadata.TryGetValue(META_SENDER, out sender))
                    continue;
                // Uses the service's write time, not the ticks in the blob name.
                var time = blob.Properties.LastModified.Value.UtcDateTime;
                DateTime seen;
                // Keeps the latest time per sender across all of that sender's messages.
                if (!ret.TryGetValue(sender, out seen) || seen < time)
                    ret[sender] = time;
            }
            return ret;
        }
    }
}
