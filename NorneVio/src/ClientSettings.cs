using System.Collections.Generic;
using MessagesPCL;

namespace NorneVio
{
    /// <summary>
    /// Device-wide settings, saved as ClientSettings.json in FendaDorConfig.BaseFolder. The
    /// version suffixes of the property names keep older files from being read into a newer
    /// meaning.
    /// </summary>
    public class ClientSettings : BasePersistedJson
    {
        /// <summary>
        /// Mutex name every writer of the settings takes before changing and saving them.
        /// </summary>
        public const string MOD_SETTINGS_MUTEX = "ClientSettings.MOD_SETTINGS_MUTEX";

        public ClientSettings()
        {
            JsonFileName = "ClientSettings.json";
            JsonFilePath = FendaDorConfig.DataFile(JsonFileName);
        }

        public string DeviceProfileID { get; set; } = string.Empty;
        public string UserID { get; set; } = string.Empty;
        /// <summary>
        /// Address of the circle web service (CircleSupport.asmx).
        /// </summary>
        public string CloudWebServiceUri_v3 { get; set; } = string.Empty;
        /// <summary>
        /// Base address of the invite web site (Invite.ashx).
        /// </summary>
        public string CloudWebsiteHost_v3 { get; set; } = string.Empty;
        public List<ClientCircleConfig> ClientCircleInfo_z4 { get; set; } = new List<ClientCircleConfig>();
        public string LastSelectedCircle { get; set; } = string.Empty;
        public Dictionary<string, string> LastSelectedTopic { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> InProgressText { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, FileReplicationDeviceInfo> FileReplicationBehaviorThisDevice { get; set; } = new Dictionary<string, FileReplicationDeviceInfo>();
        public long FileReplicationThresholdForAlwaysReplicateKB_v2 { get; set; } = 2048;
        public List<InviteRequestJob> InviteRequestJobs { get; set; } = new List<InviteRequestJob>();
        public List<QueuedCloudUpdateJob> QueuedCloudUpdates { get; set; } = new List<QueuedCloudUpdateJob>();
        public MasterProfileSettings MostRecentMasterProfileSettings { get; set; } = new MasterProfileSettings();
        public int MAX_NOTIF_AGE_IN_DAYS { get; set; } = 30;
        public string OverrideWorkingFolderForEditView { get; set; } = string.Empty;
        public int PaConfiguredLogLevel { get; set; } = PALogLevel.Info;
        public bool IsDevMode { get; set; }
        public string UserInterfaceoption8725 { get; set; } = string.Empty;
    }

    /// <summary>
    /// How files of one circle replicate to this device.
    /// </summary>
    public class FileReplicationDeviceInfo
    {
        public string AppId { get; set; }
    }
}
