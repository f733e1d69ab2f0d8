using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MessagesPCL;
using Newtonsoft.Json;

namespace NorneVio
{
    /// <summary>
    /// Per-circle cache of the members' master profiles (host.PeerCache), read from the SYS.mpf.MPF
    /// files in the circle's SysFiles folder and kept current as those files arrive, plus a small
    /// message cache per peer device.
    /// </summary>
    public class PeerCache
    {
        private static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");

                return m_log;
            }
        }

        FendaDorHost m_host;
        readonly object m_lock = new object();
        bool m_loadedFromDisk = false;

        /// <summary>
        /// Both keyed case-insensitively: profiles by master profile ID, message caches by device
        /// profile ID.
        /// </summary>
        Dictionary<string, MasterProfileSettings> m_profiles = new Dictionary<string, MasterProfileSettings>(StringComparer.CurrentCultureIgnoreCase);
        Dictionary<string, PeerDeviceMsgCache> m_deviceMsgCaches = new Dictionary<string, PeerDeviceMsgCache>(StringComparer.CurrentCultureIgnoreCase);

        public PeerCache(FendaDorHost host)
        {
            m_host = host;
        }

        /// <summary>
        /// Null for an empty ID or a profile whose file is not (yet) on this device.
        /// </summary>
        public MasterProfileSettings GetMasterProfileByID(string mpfID)
        {
            MasterProfileSettings ret = null;
            try
            {
                if (mpfID.IsNullEmpty()) return null;

                EnsureLoadedFromDisk();
                lock (m_lock)
                {
                    m_profiles.TryGetValue(mpfID, out ret);
                }
                if (ret == null)
                {
                    // a file written after the first load without ProfileFileArrived (e.g. saved on this device)
                    var filePath = Path.Combine(PaConverters.GetSysFolderForCircleOrTopic(m_host, string.Empty), MasterProfileSettings.GetMasterProfileFileName(mpfID));
                    if (File.Exists(filePath)) ret = LoadProfileFile(filePath);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => mpfID, false));
            }
            return ret;
        }

        /// <summary>
        /// The profile whose device list holds this device (case-insensitive); if several do, the
        /// most recently written one. Null when none does.
        /// </summary>
        public MasterProfileSettings GetMasterProfileForDeviceID(string deviceProfileID)
        {
            MasterProfileSettings ret = null;
            try
            {
                if (deviceProfileID.IsNullEmpty()) return null;

                EnsureLoadedFromDisk();
                lock (m_lock)
                {
                    ret = m_profiles.Values
                        .Where(mpf => mpf.MasterProfileDeviceProfiles != null && mpf.HasDeviceID(deviceProfileID))
                        .OrderByDescending(mpf => mpf.DateLastWrittenUTC)
                        .FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => deviceProfileID, false));
            }
            return ret;
        }

        /// <summary>
        /// The profile of the user signed into this circle. On first use it is loaded, or created
        /// and saved, by MasterProfileSettings.GetMasterProfileSettingsForThisDevice, which caches it
        /// through UpdateMPF.
        /// </summary>
        public MasterProfileSettings GetMasterProfileCurrentUser()
        {
            MasterProfileSettings ret = null;
            try
            {
                var mpfID = m_host.GetMasterID();
                ret = GetMasterProfileByID(mpfID);
                if (ret == null && mpfID.NotNullEmpty())
                {
                    ret = MasterProfileSettings.GetMasterProfileSettingsForThisDevice(m_host, mpfID);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return ret;
        }

        /// <summary>
        /// Puts the profile in the cache, replacing any earlier copy with the same ID.
        /// </summary>
        public void UpdateMPF(MasterProfileSettings mpf)
        {
            if (mpf == null || mpf.MasterProfileID.IsNullEmpty())
            {
                log.WarnFormat("{0} ignored a profile without an ID", EH.MethodName("UpdateMPF"));
                return;
            }
            lock (m_lock)
            {
                m_profiles[mpf.MasterProfileID] = mpf;
            }
        }

        /// <summary>
        /// A SYS.mpf.MPF file was downloaded: (re)load it into the cache.
        /// </summary>
        public void ProfileFileArrived(string fullPath)
        {
            var mpf = LoadProfileFile(fullPath);
            if (mpf != null)
            {
                log.InfoFormat("{0} updated profile {1} from {2}", EH.MethodName("ProfileFileArrived"), mpf.MasterProfileID, Path.GetFileName(fullPath));
            }
        }

        /// <summary>
        /// A device's .pvm file was downloaded: the device (named by the file) gets its message cache
        /// and the arrival is noted there.
        /// </summary>
        public void PrivateMessageFileArrived(string fullPath)
        {
            try
            {
                var deviceProfileID = PaConverters.GetDeviceProfileIdFromPvmPath(fullPath);
                var pd = GetCreateMsgCacheForDeviceProfile(deviceProfileID);
                if (pd != null)
                {
                    pd.PvmFileArrived();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fullPath, false));
            }
        }

        /// <summary>
        /// A MasterProfileDeviceManage message sets the join status of the listed devices in the
        /// cached profiles at once, before the owner's updated profile file arrives.
        /// </summary>
        public void HandleIncomingMessage(MessageWithUserID msg)
        {
            try
            {
                if (msg.MsgType == (int)MessageTypes.MasterProfileDeviceManage && msg.AdditionalDataJson.NotNullEmpty())
                {
                    var gmm = JsonConvert.DeserializeObject<GenericMemberManage>(msg.AdditionalDataJson);
                    if (gmm != null && gmm.MemberIds != null)
                    {
                        lock (m_lock)
                        {
                            foreach (var mpf in m_profiles.Values.Where(qry => qry.MasterProfileDeviceProfiles != null))
                            {
                                foreach (var dpi in mpf.MasterProfileDeviceProfiles.Where(qry => gmm.MemberIds.Contains(qry.DeviceProfileID, StringComparer.CurrentCultureIgnoreCase)))
                                {
                                    dpi.DeviceJoinStatus = gmm.NewStatus;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg, false));
            }
        }

        /// <summary>
        /// Null only for an empty device ID.
        /// </summary>
        public PeerDeviceMsgCache GetCreateMsgCacheForDeviceProfile(string deviceProfileID)
        {
            PeerDeviceMsgCache ret = null;
            if (deviceProfileID.IsNullEmpty()) return null;

            lock (m_lock)
            {
                if (!m_deviceMsgCaches.TryGetValue(deviceProfileID, out ret))
                {
                    ret = new PeerDeviceMsgCache(deviceProfileID);
                    m_deviceMsgCaches[deviceProfileID] = ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads every SYS.*.MPF file of the circle once, so device lookups see all known members.
        /// </summary>
        void EnsureLoadedFromDisk()
        {
            // the lock is held while loading, so no lookup sees a half-filled cache
            lock (m_lock)
            {
                if (m_loadedFromDisk) return;
                m_loadedFromDisk = true;
                try
                {
                    var sysFolder = PaConverters.GetSysFolderForCircleOrTopic(m_host, string.Empty);
                    foreach (var file in Directory.EnumerateFiles(sysFolder))
                    {
                        if (PaFileTypeUtil.GetPaFileType(file) == PaFileType.MasterProfile)
                        {
                            LoadProfileFile(file);
                        }
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
        }

        /// <summary>
        /// Null when the file cannot be read or parsed; the cache then keeps its earlier copy.
        /// </summary>
        MasterProfileSettings LoadProfileFile(string fullPath)
        {
            MasterProfileSettings mpf = null;
            try
            {
                using (new PaMutex(fullPath, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    mpf = JsonConvert.DeserializeObject<MasterProfileSettings>(File.ReadAllText(fullPath));
                }
                if (mpf != null)
                {
                    mpf.SetJsonFilePath(fullPath);
                    UpdateMPF(mpf);
                }
            }
            catch (Exception ex)
            {
                mpf = null;
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fullPath, false));
            }
            return mpf;
        }
    }
}
