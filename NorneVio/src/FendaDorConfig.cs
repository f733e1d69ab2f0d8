/*
 * Keeps client-side file paths and persisted circle settings, each circle keyed by an app ID.
 * BaseFolder works out a per-app data root under the user's local application data. DataFile,
 * FendaDorFolder and UserScratchPad build paths beneath that root, and the key properties read
 * files stored there. The host must call LoadSettings, or assign Settings, before the circle
 * helpers run, because each of them dereferences Settings. Those helpers read or edit Settings
 * inside a PaMutex on ClientSettings.MOD_SETTINGS_MUTEX, and most of them log failures instead of
 * rethrowing them.
 */
using prot3g;
using MessagesPCL;
using System;
using Newtonsoft.Json;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using UtilitiesLib;
using System.Diagnostics;
using System.Reflection;

namespace NorneVio
{
    public class FendaDorConfig
    {
        /// <summary>
        /// The logger is created on first use and cached in m_log, so later reads reuse the same
        /// instance.
        /// </summary>
        private static IPALog log
        {
            get
            {
                if (m_log == null)
                {
                    m_log = Logging.GetClassLogger("");
                }
                return m_log;
            }
        }
        private static IPALog m_log = null;

        // Keep a collection of incompatible app IDs, so we can suppress future error messages about get-share-info failing
        // for these apps ids.
        private static Dictionary<string, string> m_IncompatibleCircles = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// The path is recomputed on every read, and EnsureFolderExists runs each time. Every
        /// DataFile or FendaDorFolder call therefore touches the disk.
        /// </summary>
        public static string BaseFolder
        {
            get
            {
                try
                {
                    string baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    // A fallback is needed because the special folder can come back empty. For
                    // example, on Linux the root becomes "/home/<user>/.local/share/" before the
                    // app folder is appended.
                    if(String.IsNullOrEmpty(baseFolder))
                    {
                        bool isOSX = RuntimeInformation.IsOSPlatform(OSPlatform.OSX);
                        bool isLinux = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
                        if (isOSX)
                        {
                            baseFolder = "/Users/" + Environment.UserName + "/.local/share/";
                        }
                        else if (isLinux)
                        {
                            baseFolder = "/home/" + Environment.UserName + "/.local/share/";
                        }
                        else
                        {
                            // Only this last branch creates its base folder directly. The macOS
                            // and Linux paths rely on EnsureFolderExists below for the combined
                            // folder.
                            baseFolder = "C:\\Circle";
                            if (!Directory.Exists(baseFolder))
                            {
                                Directory.CreateDirectory(baseFolder);
                            }
                        }
                    }

                    // If we are going to try to split circles install base across different directories IOS containers, then 
                    // we will need to make ClientShared.Instance.LocalAppStorageFolder return path to the very base of the App IDs.
                    var appFolder = "fendador";
                    // A host app can supply its own folder name under the base folder. Otherwise
                    // every install shares the "fendador" folder.
                    if(ClientShared.Instance.ApplicationSpecific != null)
                    {
                        appFolder = ClientShared.Instance.ApplicationSpecific.GetAppFolder();
                    }
                    string privFolder = Path.Combine(baseFolder, appFolder);
                    // A failed ensure is only logged. The path is still returned, so callers may
                    // receive a folder that does not exist.
                    if(!Paths.EnsureFolderExists(privFolder))
                        log.Error("Unable to create folder: " + privFolder);
                    return privFolder;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                    // The exception is logged and then rethrown, so any path helper built on
                    // BaseFolder propagates the failure to its caller.
                    throw;
                }
            }
        }
        public class WebServer
        {
            /// <summary>
            /// This is a public, mutable static with a default of 1024, so any code can change it
            /// at runtime.
            /// </summary>
            public static int KbPerMinuteThrottle = 1024;
        }
        public static string DataFile(string fileName)
        {
            return Path.Combine(BaseFolder, fileName);
        }
        /// <summary>
        /// The path is made relative to the host's AppID folder. Resolving that folder also ensures
        /// it exists.
        /// </summary>
        public static string FendaDorRelativeFilePath(FendaDorHost host, string fullPath)
        {
            string fendaDorFolder = FendaDorFolder(host.AppID);
            return UsefulFunctions.GetRelativePath(fullPath, fendaDorFolder);
        }
        public static string FendaDorFolder(string appID)
        {
            // Each circle gets its own subfolder named by its app ID under BaseFolder. Calling
            // this method has the side effect of ensuring the folder exists.
            string folder = Path.Combine(BaseFolder, appID);
            Paths.EnsureFolderExists(folder);
            return folder;
        }

        public static string UserScratchPad(string appID)
        {
            string fendaDorFolder = FendaDorFolder(appID);
            // The ".usp" suffix is appended after Combine, so the file sits inside the app folder.
            // For example, app "abc" and profile "dev1" give "<BaseFolder>/abc/dev1.usp".
            return Path.Combine(fendaDorFolder, DeviceProfileID) + ".usp";
        }

        /// <summary>
        /// The dictionary is used as a set keyed by app ID, and matching ignores case under the
        /// current culture. So "ABC" and "abc" count as one entry.
        /// </summary>
        public static bool IsIncompatibleCircle(string appId)
        {
            return m_IncompatibleCircles.ContainsKey(appId);
        }

        public static void ReportIncompatibleCircle(string appId)
        {
            // The indexer assignment overwrites any existing entry, so reporting the same app ID
            // twice does not throw.
            m_IncompatibleCircles[appId] = appId;
        }

        public static string DeviceProfileID
        {
            get
            {
                // When no settings are loaded, this returns an empty string rather than null.
                // Reading Settings here also triggers its missing-settings error log.
                string deviceProfileId = string.Empty;
                if (Settings != null)
                    deviceProfileId = Settings.DeviceProfileID;
                return deviceProfileId;
            }
        }

        /// <summary>
        /// A host that runs without ClientSettings can set this to false to silence the error log
        /// in the Settings getter.
        /// </summary>
        public static bool ClientSettingsRequired = true;
        public static ClientSettings m_settings = null;
        public static ClientSettings Settings
        {
            get
            {
                // A missing settings object is only logged, with the current stack trace, and null
                // is still returned. Callers that dereference Settings will then throw.
                if ((m_settings == null) && (ClientSettingsRequired))
                {
                    log.ErrorFormat("Host client app must load ClientSettings:\r\n\r\n{0}", Environment.StackTrace);
                }
                return m_settings;
            }

            set
            {
                m_settings = value;
            }
        }

        static public void LoadSettings()
        {
            // This replaces m_settings outright with whatever LoadJsonObject returns. It does not
            // take the settings mutex that the circle helpers use.
            using (var mlog = MethodLoggerX.Log("LoadSettings-ClientSettings"))
                m_settings = BasePersistedJson.LoadJsonObject<ClientSettings>();
        }

        public static string PublicKey
        {
            get
            {
                // Reads are serialized on the string literal. A missing file yields an empty
                // string here, whereas PrivateKey returns null.
                lock ("User.pub")
                {
                    var path = DataFile("User.pub");
                    if (!System.IO.File.Exists(path))
                        return "";

                    return System.IO.File.ReadAllText(path);
                }
            }
        }

        public static string PrivateKey
        {
            get
            {
                lock ("User.pvk")
                {
                    var path = FendaDorConfig.DataFile("User.pvk");
                    if (!System.IO.File.Exists(path))
                        return null;

                    // The file holds protected bytes. They are unprotected with a new instance of
                    // ClientShared.Instance.ProtectDataType and then decoded as UTF-8.
                    var bytesProtected = System.IO.File.ReadAllBytes(path);
                    // ProtectDataType must have a parameterless constructor and implement
                    // IProtectData. Otherwise CreateInstance or the cast throws out of this
                    // getter.
                    MessagesPCL.IProtectData protectData = (IProtectData)Activator.CreateInstance(ClientShared.Instance.ProtectDataType);
                    var bytesUnprotected = protectData.Unprotect(bytesProtected);
                    return System.Text.Encoding.UTF8.GetString(bytesUnprotected);
                }
            }
        }

        public static bool RemoveCircle(string appID)
        {
            // The method returns true only when a matching circle entry was found, removed and
            // saved. A null Settings or any other exception is logged and yields false.
            var removedCompleted = false;
            try
            {
                using (var cs = new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    // RemoveAll drops every entry whose CircleID matches regardless of case,
                    // including duplicates. RemoveHost runs whether or not an entry was found, so
                    // the host handler is removed either way.
                    var foundAppCircle = Settings.ClientCircleInfo_z4.Where(qry => qry.CircleID.EqualsInsensitive(appID)).FirstOrDefault();
                    if (foundAppCircle != null)
                    {
                        // The client wants us to delete the app ID. 
                        int deleted = Settings.ClientCircleInfo_z4.RemoveAll(q => q.CircleID.EqualsInsensitive(appID));
                        Settings.Save();
                        log.InfoFormat("{0} removed {1} circle entries from ClientSettings", new StackFrame().GetMethod().Name, deleted);
                        removedCompleted = true;
                    }
                    else
                    {
                        log.WarnFormat("Client got circle removed event but GUID was not found - {0}", appID);
                    }

                    // Remove from handler collection
                    ClientShared.Instance.RemoveHost(appID);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => appID, false));
            }
            return removedCompleted;
        }

        public static void SaveSelectedCircle(string appID)
        {
            try
            {
                using (var cs = new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    // LastSelectedCircle is updated and Save is called even when no matching
                    // circle exists; only the access timestamp depends on the match.
                    Settings.LastSelectedCircle = appID;
                    var foundAppCircle = Settings.ClientCircleInfo_z4.Where(qry => qry.CircleID.EqualsInsensitive(appID)).FirstOrDefault();
                    if (foundAppCircle != null)
                    {
                        foundAppCircle.DateLastAccessed = G.TimeFix.UtcNow;
                    }
                    else
                    {
                        EH.StdLog("Failed to find circle in settings, investigate",
                            log, PALogLevel.Error,
                            null, true,
                            null, ReflectionHelper.PrintNameVal(() => appID, false));
                    }
                    Settings.Save();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => appID, false));
            }
        }

        public static ClientCircleConfig GetCircleConfigFromAppID (string appID)
        {
            ClientCircleConfig found = null;
            try
            {
                // The mutex is held only for the lookup. The not-found warning below is logged
                // after it is released.
                using (var cs = new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    // Unlike the other lookups here, this one uses EqualsInsensitiveTrim rather
                    // than EqualsInsensitive. The warning below includes the calling method name.
                    found = Settings.ClientCircleInfo_z4.Where(qry => qry.CircleID.EqualsInsensitiveTrim(appID)).FirstOrDefault();
                }
                if(found == null)
                {
                    log.WarnFormat("{0} did not find {1} calling method {2}", new StackFrame().GetMethod().Name, appID,EH.GetCallingMethodName(2));
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => appID, false));
            }
            return found;
        }

        public static DateTime GetDateLastAccessedForHost(string appID)
        {
            // DateTime.MinValue is returned both when the circle is missing and when an exception
            // is caught, so callers cannot tell these cases apart.
            DateTime lastTime = DateTime.MinValue;
            try
            {
                using (var cs = new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    var match = Settings.ClientCircleInfo_z4.Where(qry => qry.CircleID.EqualsInsensitive(appID)).FirstOrDefault();
                    if (match != null) lastTime = match.DateLastAccessed;
                    else
                    {
                        EH.StdLog("Failed to find circle in settings, investigate",
                            log, PALogLevel.Error,
                            null, true,
                            null, ReflectionHelper.PrintNameVal(() => appID, false));
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => appID, false));
            }
            return lastTime;
        }

        static public long GetFileReplicationThresholdForAlwaysReplicateBytesSafe()
        {
            long threshold = 0;
            // This method has no try/catch, so a null Settings or a mutex failure propagates to
            // the caller.
            using (var waitForMutex = new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
            {
                // The stored value is in KB and is converted to bytes. For example, 512 becomes
                // 512 * 1024 = 524288.
                threshold = FendaDorConfig.Settings.FileReplicationThresholdForAlwaysReplicateKB_v2 * 1024;
            }
            return threshold;
        }

        /// <summary>
        /// This will also remove unsent messages for that circle.
        /// So this must also delete text that is typed on client, but not yet sent for circle.
        /// </summary>
        /// <param name="appID"></param>
        public static void DeleteCircleRelatedSettings(string appID)
        {
            try
            {
                log.InfoFormat("{0} for {1}",
                    new StackFrame().GetMethod().Name,
                    appID);

                // Only removals from FileReplicationBehaviorThisDevice and InProgressText are
                // counted. The LastSelectedTopic removal is not, which is why the final log says
                // "at least".
                int totalEntriesDeleted = 0;
                using (var cs = new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    // Delete all settings in this persisted file that are related to this app ID or circle.
                    // FileReplicationBehaviorThisDeviceKey
                    foreach (KeyValuePair<string, FileReplicationDeviceInfo> item in Settings.FileReplicationBehaviorThisDevice.Where(kvp => kvp.Value.AppId.EqualsInsensitive(appID)).ToList())
                    {
                        // Matches are copied with ToList first because removing keys while
                        // enumerating the dictionary itself would throw.
                        Settings.FileReplicationBehaviorThisDevice.Remove(item.Key);
                        totalEntriesDeleted++;
                    }

                    // Remove the last chat topic for the circle
                    Settings.LastSelectedTopic.Remove(appID);

                    // Remove any partial chat messages that were typed out by the user and need saving.
                    foreach (KeyValuePair<string, string> item in Settings.InProgressText.Where(kvp => kvp.Key.ContainsInsensitive(ChatStringManipulation.GetUnsentKeyForContext(appID, "", null).ChopStringAtFirstPositionOf(" "))).ToList())
                    {
                        // A key is dropped when it contains the circle's unsent-text key (built
                        // with an empty context and chopped at the first space). This clears every
                        // draft stored for the circle.
                        Settings.InProgressText.Remove(item.Key);
                        totalEntriesDeleted++;
                    }
                    // A single Save runs after all three removals, still under the mutex, so the
                    // persisted file never holds a partial cleanup.
                    Settings.Save();
                }
                log.InfoFormat("{0} deleted at least {1} entries from client settings",
                    new StackFrame().GetMethod().Name,
                    totalEntriesDeleted);
            }
            catch(Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => appID, false));
            }
        }
        internal static string GetDefaultDeviceName()
        {
            // The device name comes entirely from the platform handler on ClientShared.Instance.
            return ClientShared.Instance.PlatformSpecificHandler.GetDeviceIdentifierOfSomeSort();
        }
    }
}
