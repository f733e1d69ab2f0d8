using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using MessagesPCL;
using Newtonsoft.Json;
using prot3g;

namespace NorneVio
{
    /// <summary>
    /// The host's own part: identity, keys, folders, sub-managers, events and the wiring that
    /// starts them.
    /// </summary>
    public partial class FendaDorHost
    {
        private static IPALog m_log = null;
        private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger("FendaDorHost"); return m_log; } }

        /// <summary>
        /// Milliseconds a sender waits so that the local store has saved what it just sent.
        /// </summary>
        public const int SLEEP_MS_WAITING_FOR_PASQL = 500;

        /// <summary>
        /// While false, real-time messages are dropped ("/togglepubsub").
        /// </summary>
        public static bool PubSubEnabled = true;

        public string AppID { get; set; }
        public string CustomerID { get; set; }
        private readonly string m_customerToken;
        private string m_masterID;
        internal string m_appFolder;

        public SharedSettingManager SoMgr { get; set; }
        public PeerCache PeerCache { get; set; }
        public PaSqlHost PaSql { get; set; }
        public FileMapManager FileMapManager { get; set; }
        public NotificationHub NotificationHub { get; set; }
        public PaGroupMgr PaGroupCache { get; set; }
        public IPAWebService WebService { get; set; }
        public IRemoteFileSystem CloudFS { get; set; }
        internal IMessagePushPop m_msgPusher;
        internal UnreadTracker m_unread;
        internal ActionThrottler m_broadcastAESKeyNotFound;
        internal bool m_HasCompletedPvmSyncEver;
        internal DateTime m_LastBroadcastFileSyncNow = DateTime.MinValue;

        public event EventHandler<NewMessageEventArgs> OnNewMessage;
        public event EventHandler<NewMessagesEventArgs> OnNewMessages;
        public event EventHandler<FileUpdatedEventArgs> FileUpdated;
        public event EventHandler<CircleMemberStatusChangedEventArgs> CircleMemberStatusChanged;
        public event EventHandler<SystemInfoMessageEventArgs> OnSystemInternalInfoMessage;
        public event EventHandler OnFirstEverPvmSyncCompleted;
        /// <summary>
        /// Set by the app to take external objects pulled from the auth queue; true completes the
        /// object's lock, false hands it back.
        /// </summary>
        public Func<string, ExternalObject, bool> OnExternalObject;

        /// <summary>
        /// A host for one circle; keys missing on disk (a circle this device creates) are made
        /// here. Start() connects it.
        /// </summary>
        public FendaDorHost(string appID, string customerID, string customerToken, string masterProfileID)
        {
            AppID = appID.ToLower();
            CustomerID = customerID;
            m_customerToken = customerToken;
            m_masterID = masterProfileID;
            m_appFolder = FendaDorConfig.FendaDorFolder(AppID);
            m_HasCompletedPvmSyncEver = GetHasCompletedPvmSyncEver(true);
            EnsureCircleKeys();
            WebService = ClientShared.Instance.m_webService.Clone();
            CloudFS = new AzureBlobFileSystem();
            m_msgPusher = new BlobMessagePushPop();
            PaSql = new PaSqlHost(this);
            SoMgr = new SharedSettingManager(this);
            PeerCache = new PeerCache(this);
            PaGroupCache = new PaGroupMgr(this);
            FileMapManager = new FileMapManager(this);
            NotificationHub = new NotificationHub(this);
            m_unread = new UnreadTracker(this);
        }

        /// <summary>
        /// Loads the circle's settings, connects storage and the real-time channel, publishes this
        /// device's public key and starts file sync.
        /// </summary>
        internal void Start()
        {
            CloudFS.Initialize(m_appFolder, FendaDorConfig.DeviceProfileID, AppID, FendaDorConfig.PublicKey, CirclePublicKey, CustomerID, m_customerToken, true).Wait();
            m_msgPusher.Initialize(m_appFolder, FendaDorConfig.DeviceProfileID, AppID);
            m_msgPusher.SetNewCloudRealTimeMessageCallback(NewCloudRealTimeMessageCallback);
            MasterProfileSettings.GetMasterProfileSettingsForThisDevice(this, GetMasterID());
            NotificationHub.LoadOnDiskNTF();
            ReplicateUserFile("User.pub");
            EnsureChannelAESFiles();
            FileMapManager.SyncNow();
        }

        /// <summary>
        /// One pass of the client's periodic work for this circle.
        /// </summary>
        internal void DoPeriodicWork()
        {
            m_msgPusher.CheckForNewMessage();
            QueuedCloudUpdateJob.ProcessQueuedJobs(this);
            ProcessVerificationRequestsAndExternalObjectRequests();
            EnsureChannelAESFiles();
            TestForMissingAESKeysBroadcastIfNeeded();
            FileMapManager.DoFileSyncSoon("periodic", false);
        }

        internal void Shutdown()
        {
            m_msgPusher.Shutdown();
            CloudFS.Shutdown();
        }

        private string CircleKeyFile(string name)
        {
            return Path.Combine(m_appFolder, name);
        }

        /// <summary>
        /// circle.aes holds the circle's AES key and IV (32 + 16 bytes), circle.pvk the circle's
        /// RSA key pair as XML; both protected with ProtectDataType. A circle joined from an
        /// invite gets both from the inviter.
        /// </summary>
        private void EnsureCircleKeys()
        {
            var protector = (IProtectData)Activator.CreateInstance(ClientShared.Instance.ProtectDataType);
            if (!File.Exists(CircleKeyFile("circle.aes")) && !IsJoinedFromInvite())
            {
                File.WriteAllBytes(CircleKeyFile("circle.aes"), protector.Protect(RandomNumberGenerator.GetBytes(48)));
            }
            if (!File.Exists(CircleKeyFile("circle.pvk")) && !IsJoinedFromInvite())
            {
                using (var rsa = RSA.Create(2048))
                {
                    File.WriteAllBytes(CircleKeyFile("circle.pvk"), protector.Protect(Encoding.UTF8.GetBytes(rsa.ToXmlString(true))));
                }
            }
        }

        private bool IsJoinedFromInvite()
        {
            return FendaDorConfig.GetCircleConfigFromAppID(AppID)?.DeviceInRejoinMode == true;
        }

        /// <summary>
        /// The circle's RSA key pair as XML, or null when this device has none.
        /// </summary>
        public string CirclePrivateKey
        {
            get
            {
                lock ("circle.pvk")
                {
                    string path = CircleKeyFile("circle.pvk");
                    if (!File.Exists(path))
                        return null;
                    var protector = (IProtectData)Activator.CreateInstance(ClientShared.Instance.ProtectDataType);
                    return Encoding.UTF8.GetString(protector.Unprotect(File.ReadAllBytes(path)));
                }
            }
        }

        public string CirclePublicKey
        {
            get
            {
                string pair = CirclePrivateKey;
                if (pair == null)
                    return string.Empty;
                using (var rsa = RSA.Create())
                {
                    rsa.FromXmlString(pair);
                    return rsa.ToXmlString(false);
                }
            }
        }

        /// <summary>
        /// This user's master profile ID in the circle: the one given, else the one in the circle's
        /// configuration, else a new one.
        /// </summary>
        public string GetMasterID()
        {
            if (m_masterID.IsNullEmpty())
            {
                m_masterID = FendaDorConfig.GetCircleConfigFromAppID(AppID)?.MasterID;
                if (m_masterID.IsNullEmpty())
                    m_masterID = Guid.NewGuid().ToString().ToLower();
            }
            return m_masterID;
        }

        public MasterProfileSettings MasterProfile()
        {
            return PeerCache.GetMasterProfileCurrentUser();
        }

        public AppSettings Settings
        {
            get { return SoMgr.CircleSettingsContainer.CircleSettings; }
        }

        public TopicMergedSettings GetMergedTopicByID(string topicID)
        {
            TopicPublicSettings topic;
            if (topicID == null || !SoMgr.CircleSettingsContainer.Channels.TryGetValue(topicID, out topic))
                return null;
            return TopicMergedSettings.GetTopicMergedSettingsOptimized(topic, this);
        }

        public string GetChannelOrCircleFolder(string topicID)
        {
            return PaConverters.GetTopicOrCircleFolder(this, topicID);
        }

        public string GetPublicCircleTempFolder()
        {
            return GetPublicCircleTempFolder(m_appFolder);
        }

        public static string GetPublicCircleTempFolder(string appFolder)
        {
            string folder = Path.Combine(appFolder, "temp");
            Paths.EnsureFolderExists(folder);
            return folder;
        }

        /// <summary>
        /// Hands the joining device the circle keys: the AES key wrapped with the device's public
        /// key, the circle key pair encrypted with the circle key. Queues marking the invite
        /// complete, which then survives going offline.
        /// </summary>
        internal bool ProcessAuthValidated(ref RequestAuthVerification rav, dtoInvite invite)
        {
            var protector = (IProtectData)Activator.CreateInstance(ClientShared.Instance.ProtectDataType);
            byte[] circleKey = protector.Unprotect(File.ReadAllBytes(CircleKeyFile("circle.aes")));
            var complete = new dtoCompleteVerifyAuthCode
            {
                ravID = rav.ID,
                profileID = rav.DeviceProfileID,
                inviteID = rav.InviteID,
                lockToken = rav.LockToken,
                successful = true,
                circleAES = EncryptionCore.EncryptRSA(rav.PublicKey, circleKey),
                circlePrivateKey = FendaDorEncryption.EncryptAESStringToBase64(this, string.Empty, CirclePrivateKey),
                HistoricalMPFID = invite.MasterID,
            };
            var result = JsonConvert.DeserializeObject<dtoResult>(WebService.DoWebStuff(AppID, JsonConvert.SerializeObject(complete)));
            if (result == null || !result.Result)
            {
                log.WarnFormat("{0} completing verification of invite {1} failed: {2}", EH.MethodName(), rav.InviteID, result?.MessageText);
                return false;
            }
            QueuedCloudUpdateJob.AddJob(new QueuedCloudUpdateJob(QueuedCloudUpdateJobType.QCUJT_MarkInviteCompleted, AppID) { Data1 = invite.InviteID });
            QueuedCloudUpdateJob.ProcessQueuedJobs(this);
            rav = null;
            return true;
        }

        /// <summary>
        /// Hands an unfinished verification back to the queue; nothing happens for null.
        /// </summary>
        internal void AbandonSafe(RequestAuthVerification rav)
        {
            if (rav == null)
                return;
            try
            {
                WebService.AbandonVerification(rav.InviteID, rav.LockToken);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => rav.InviteID, false));
            }
        }
    }
}
