using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using MessagesPCL;
using Newtonsoft.Json;
using prot3g;

namespace NorneVio
{
    /// <summary>
    /// The process-wide client. The platform app sets the handlers and ProtectDataType, calls
    /// FendaDorConfig.LoadSettings(), then Start(); Shutdown() ends the periodic work.
    /// </summary>
    public class ClientShared
    {
        private static IPALog m_log; private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger("ClientShared"); return m_log; } }

        /// <summary>
        /// Seconds between two passes of the periodic work.
        /// </summary>
        public static int PeriodicWorkSeconds = 5;

        public static ClientShared Instance { get; } = new ClientShared();
        public static DateTime ClientStarted { get; private set; } = DateTime.UtcNow;
        public static bool ShuttingDown { get; private set; }

        private static readonly ManualResetEventSlim m_shutdownSignal = new ManualResetEventSlim(false);
        private readonly ConcurrentDictionary<string, FendaDorHost> m_hosts = new ConcurrentDictionary<string, FendaDorHost>(StringComparer.OrdinalIgnoreCase);
        private readonly PendingInviteProcessor m_pendingInvites = new PendingInviteProcessor();
        private readonly TempFileManager m_tempFiles = new TempFileManager();
        private Thread m_periodicWork;

        public IApplicationSpecific ApplicationSpecific { get; set; }
        public IPlatformSpecificHandler PlatformSpecificHandler { get; set; }
        /// <summary>
        /// The platform's IProtectData implementation; it needs a public parameterless constructor.
        /// </summary>
        public Type ProtectDataType { get; set; }
        public ImageRelated ImageRelated { get; set; } = new ImageRelated();
        public UdpTextSender UdpSenderSingleton { get; set; } = new UdpTextSender();
        public IPAWebService m_webService;

        public EventHandler OnInviteRequestChanged;
        public EventHandler<ReleaseChannelChangedEventArgs> OnReleaseChannelUpdated;

        /// <summary>
        /// Sleeps unless shutdown starts first; false means the client is shutting down.
        /// </summary>
        public static bool SleepSafe(int milliseconds)
        {
            return !m_shutdownSignal.Wait(milliseconds) && !ShuttingDown;
        }

        /// <summary>
        /// Makes sure the device has a profile ID and an RSA key pair, connects the web service,
        /// loads the circles of the settings and starts the periodic work.
        /// </summary>
        public void Start()
        {
            ShuttingDown = false;
            m_shutdownSignal.Reset();
            ClientStarted = DateTime.UtcNow;
            var settings = FendaDorConfig.Settings;
            using (new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
            {
                if (settings.DeviceProfileID.IsNullEmpty())
                {
                    settings.DeviceProfileID = Guid.NewGuid().ToString().ToLower();
                    settings.Save();
                }
            }
            Logging.AppLogger?.SetLevel(settings.PaConfiguredLogLevel);
            EnsureDeviceKeyPair();
            m_webService = new CircleSupportWebService();
            m_webService.SetURI(settings.CloudWebServiceUri_v3);
            LoadCirclesFromConfiguration(false);
            m_periodicWork = new Thread(PeriodicWork) { IsBackground = true, Name = "ClientShared.PeriodicWork" };
            m_periodicWork.Start();
        }

        public void Shutdown()
        {
            ShuttingDown = true;
            m_shutdownSignal.Set();
            m_periodicWork?.Join();
            foreach (var host in GetFendaDorHosts())
            {
                host.Shutdown();
            }
            m_hosts.Clear();
        }

        /// <summary>
        /// User.pub holds the public key as XML in clear; User.pvk the key pair, protected with
        /// ProtectDataType.
        /// </summary>
        private void EnsureDeviceKeyPair()
        {
            if (FendaDorConfig.PrivateKey != null && FendaDorConfig.PublicKey.NotNullEmpty())
                return;
            using (var rsa = RSA.Create(2048))
            {
                var protector = (IProtectData)Activator.CreateInstance(ProtectDataType);
                File.WriteAllBytes(FendaDorConfig.DataFile("User.pvk"), protector.Protect(Encoding.UTF8.GetBytes(rsa.ToXmlString(true))));
                File.WriteAllText(FendaDorConfig.DataFile("User.pub"), rsa.ToXmlString(false));
            }
        }

        private void PeriodicWork()
        {
            while (SleepSafe(PeriodicWorkSeconds * 1000))
            {
                try
                {
                    m_pendingInvites.CheckPendingJobs();
                    foreach (var host in GetFendaDorHosts())
                    {
                        host.DoPeriodicWork();
                    }
                    m_tempFiles.CleanupTempFiles();
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Creates and starts a host for each enabled circle of the settings that has none yet, so
        /// a reload after a join picks up the new circle.
        /// </summary>
        public void LoadCirclesFromConfiguration(bool reload)
        {
            List<ClientCircleConfig> circles;
            using (new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
            {
                circles = FendaDorConfig.Settings.ClientCircleInfo_z4.Where(c => !c.CircleDisabled).ToList();
            }
            foreach (var circle in circles)
            {
                if (!m_hosts.ContainsKey(circle.CircleID))
                {
                    var host = new FendaDorHost(circle.CircleID, circle.CustomerID, string.Empty, circle.MasterID);
                    if (m_hosts.TryAdd(circle.CircleID, host))
                        host.Start();
                }
            }
        }

        /// <summary>
        /// A host for a circle. With addToConfiguration the circle is recorded in the settings and
        /// the host is registered and started; without, it is a bare host, e.g. to provision the
        /// circle's storage.
        /// </summary>
        public FendaDorHost CreateNewHost(string customerID, string customerToken, string circleID, bool addToConfiguration, string masterProfileID)
        {
            var host = new FendaDorHost(circleID, customerID, customerToken, masterProfileID);
            if (addToConfiguration)
            {
                using (new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    if (FendaDorConfig.Settings.ClientCircleInfo_z4.All(c => !c.CircleID.EqualsInsensitive(circleID)))
                    {
                        FendaDorConfig.Settings.ClientCircleInfo_z4.Add(new ClientCircleConfig
                        {
                            CircleID = circleID,
                            CustomerID = customerID,
                            MasterID = host.GetMasterID(),
                            DateCircleCreatedJoinedUTC = G.TimeFix.UtcNow,
                            DateLastAccessed = G.TimeFix.UtcNow,
                        });
                        FendaDorConfig.Settings.Save();
                    }
                }
                m_hosts[circleID] = host;
                host.Start();
            }
            return host;
        }

        public FendaDorHost GetFendadorHostByID(string appID, bool logIfMissing = false)
        {
            FendaDorHost host = null;
            if (appID != null && !m_hosts.TryGetValue(appID, out host) && logIfMissing)
            {
                log?.WarnFormat("{0} has no host for {1}", EH.MethodName(), appID);
            }
            return host;
        }

        public List<FendaDorHost> GetFendaDorHosts()
        {
            return m_hosts.Values.ToList();
        }

        public void RemoveHost(string appID)
        {
            FendaDorHost host;
            if (m_hosts.TryRemove(appID, out host))
            {
                host.Shutdown();
            }
        }

        /// <summary>
        /// Asks the web service whether the token was issued for the customer.
        /// </summary>
        public dtoResult CheckCustomerAuthToken(string customerID, string customerToken)
        {
            var request = new dtoCheckCustomerAuthToken { customerID = customerID, customerAuthToken = customerToken };
            string response = m_webService.DoWebStuff(string.Empty, JsonConvert.SerializeObject(request));
            return JsonConvert.DeserializeObject<dtoResult>(response) ?? new dtoResult();
        }

        public MasterProfileSettings GetRecentMasterProfileSettings()
        {
            return FendaDorConfig.Settings.MostRecentMasterProfileSettings ?? MasterProfileSettings.GetBlank();
        }

        /// <summary>
        /// The app's temp folder under the base folder, created if missing.
        /// </summary>
        public static string GetAppPublicTempFolder()
        {
            string folder = Path.Combine(FendaDorConfig.BaseFolder, "temp");
            Paths.EnsureFolderExists(folder);
            return folder;
        }
    }

    /// <summary>
    /// The host app's hook for where its data lives: the folder name under the user's local
    /// application data.
    /// </summary>
    public interface IApplicationSpecific
    {
        string GetAppFolder();
    }

    /// <summary>
    /// Services of the platform app: images, toasts, audio, external viewers and device facts.
    /// </summary>
    public interface IPlatformSpecificHandler
    {
        string EnhanceMarkup(string markup);
        void EnsureImageThumbnailExists(string imageFileName);
        List<string> FilesToDelete();
        string GetAvatarPathForMasterProfile(MasterProfileSettings mpf);
        string GetDeviceIdentifierOfSomeSort();
        string GetFilePathForThumbnail(byte[] imageBytes, bool create);
        string GetMD5ImagePath(string masterProfileID, FendaDorHost host);
        DevicePlatform GetPlatform();
        string GetThumbnailPlatformPathForImageFile(string imageFileName, bool thumbnail);
        void MsgAffectedByAddUpdate(string msgID);
        bool OpenExternalFileWithViewer(string fullPath, out string error);
        bool PaPttPlayRecording(string audioPath);
        void ShowToastNotification(PaQueryResultEntry entry);
    }
}
