/*
 * Static helpers that build and parse the local file paths used for shared settings, FMAP and
 * message files, and that map messages and query entries to a PaObjectType context. Paths start
 * from the host's app folder: circle files sit in its "SysFiles" folder, while topic files sit in
 * "channels/<topicID>/SysFiles". Parsers split file names on dots and read fixed positions: owner
 * at index 1, format version at index 2, topic at index 4. Several methods catch exceptions, log
 * them and return an empty or default value. All methods share one lazily created logger.
 */
#define NOLOGGING
using prot3g;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;

using System.Text.RegularExpressions;

using MessagesPCL;
using Newtonsoft.Json;
namespace NorneVio
{
    public class PaConverters
    {
        static IPALog m_log = null;
        /// <summary>
        /// Creates the class logger on first read and reuses it on later reads.
        /// </summary>
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }


        public static void GetMasterProfileByBlahBlahBlah()
        {
        }

        /// <summary>
        /// Builds "&lt;SHARED_SETTINGS_FILE_NAME&gt;.CH.&lt;topicID&gt;". Whether it resolves into
        /// the topic folder depends on the total count of dot-separated parts, which
        /// GetLocalSysFilePathStatic checks.
        /// </summary>
        internal static string GetTopicSharedSettingsFilePath(string topicID,  FendaDorHost host)
        {
            string fileName = String.Format("{0}.{1}.{2}", SharedSettingManager.SHARED_SETTINGS_FILE_NAME, "CH", topicID);

            return GetLocalSysFilePathStatic(fileName, host);
        }

        internal static string GetLocalSysFilePathStatic(string sysFilename, string appFolder)
        {
            string fullPath = string.Empty;
            try
            {
               
                string targetTopicID = string.Empty;

                // Only a name with exactly five dot-separated parts counts as topic-specific, with
                // the topic in the fifth part. For example, "SYS.dev.FMAP.CH.abc" gives
                // appFolder/channels/abc/SysFiles/SYS.dev.FMAP.CH.abc, while the four-part
                // "SYS.dev.FMAP.CR" gives appFolder/SysFiles/SYS.dev.FMAP.CR.
                string[] parts = Regex.Split(sysFilename, @"\.");
                if (parts.Length == 5)
                {
                    targetTopicID = parts[4];
                }
                   

                string sysFolder = appFolder;
                if (targetTopicID.Length > 0)
                {
                    sysFolder = Path.Combine(sysFolder, "channels",targetTopicID, "SysFiles");

                }

                else
                {
                    sysFolder = Path.Combine(sysFolder, "SysFiles");

                }

                fullPath = Path.Combine(sysFolder, sysFilename);
            }
            catch (Exception ex)
            {
                // On failure the exception is logged and the method returns an empty string.
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => sysFilename, false));

            }


            return fullPath;
        }

        /// <summary>
        /// Overload that takes the app folder from the host and applies the same part-count rule.
        /// </summary>
        internal static string GetLocalSysFilePathStatic(string sysFilename, FendaDorHost host)
        {
            return GetLocalSysFilePathStatic(sysFilename, host.GetAppFolder());

        }

        /// <summary>
        /// The device profile ID is the file name without folder or extension, lowercased, so
        /// ".../ABC.pvm" yields "abc". On an exception the result is an empty string.
        /// </summary>
        public static string GetDeviceProfileIdFromPvmPath(string pvmFullPath)
        {
            string ret = string.Empty;

            try
            {
                ret = Path.GetFileNameWithoutExtension(pvmFullPath).ToLower();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => pvmFullPath, false));
            }

            return ret;

        }


        public static string GetTopicIDFromFullPathUsingTopicsSubfolderName(string fullPath)
        {
            string retValue = string.Empty;
            try
            {

                // The search starts at the base folder's length, so a "channels" inside the base
                // folder path itself is skipped. A miss returns -1 and leaves the result empty.
                int i = fullPath.IndexOf("channels", FendaDorConfig.BaseFolder.Length);
                if (i > 0)
                {
                    // The index found in fullPath also works on its directory name, because both
                    // share the same prefix. The skip covers "channels" plus one separator. With
                    // base "/b" and "/b/channels/T/SysFiles/x", the substring is "T/SysFiles",
                    // which is then cut at the separator to leave "T".
                    retValue = Path.GetDirectoryName(fullPath).Substring(i + "channels".Length + 1);

                    retValue = retValue.ChopStringAtFirstPositionOf("" + Path.DirectorySeparatorChar);

                    // A result whose length differs from a GUID string's 36 characters is logged
                    // but still returned.
                    if (retValue.Length != Guid.Empty.ToString().Length)
                    {
                        EH.StdLog("Failed to get a valid topic ID, investigate", log, PALogLevel.Error, null, true, null, ReflectionHelper.PrintNameVal(() => fullPath, false));
                    }
                }


            }
            catch (Exception ex)
            {
                // Bad input, such as a null path, is logged and gives an empty string.
                EH.StdLog("Bad data passed", log, PALogLevel.Error, ex, true, 5, ReflectionHelper.PrintNameVal(() => fullPath, false));

            }
            return retValue;
        }


        /// <summary>
        /// Three results are possible. A four-part name returns an empty string, meaning a circle
        /// file. A five-part name whose last part is a GUID returns that topic. A five-part name
        /// with a non-GUID last part returns null without logging. Any other part count is logged
        /// and also returns null, so callers must tell null apart from empty.
        /// </summary>
        public static string GetTopicIdFromSysPathWhereFilenameOnlyHasTopic(string sysFilenameOrFullPath)
        {
            string ret = null;

            string[] parts = Regex.Split(Path.GetFileName(sysFilenameOrFullPath), @"\.");


            if (parts.Length == 4)
                ret = string.Empty;

            else if (parts.Length == 5)
            {
                var topic = parts[4];
                if (topic.IsGuid())
                    ret = topic;

            }

            else
            {
                EH.StdLog("Failed to get topic from sysfilename. Likely dev mistake", log, PALogLevel.Error, null, true, null, ReflectionHelper.PrintNameVal(() => sysFilenameOrFullPath, false));
            }



            return ret;
        }


        /// <summary>
        /// topicID must not be null, because its Length is read outside any try block. A non-empty
        /// topic gives the five-part name ending ".CH.&lt;topic&gt;", which resolves into the topic
        /// folder. An empty topic gives the four-part name ending ".CR", which resolves into the
        /// app folder's SysFiles.
        /// </summary>
        public static string GetMyFmapPathForTopicID(string topicID, FendaDorHost host)
        {
            string fullPath = string.Empty;
            string appFolder = host.GetAppFolder();
            string fileName;
            if (topicID.Length > 0)
            {
                fileName = string.Format("{0}.{1}.{2}.{3}.{4}", "SYS", FendaDorConfig.DeviceProfileID, "FMAP", "CH", topicID);

                fullPath = GetLocalSysFilePathStatic(fileName, host);
            }
            else
            {
                fileName = string.Format("{0}.{1}.{2}.{3}", "SYS", FendaDorConfig.DeviceProfileID, "FMAP", "CR");

                fullPath = GetLocalSysFilePathStatic(fileName, host);

            }

            return fullPath;

        }

        /// <summary>
        /// The owner is the second dot-separated part of the file name and is kept only if it
        /// parses as a GUID. Otherwise the failure is logged and an empty string is returned.
        /// </summary>
        public static string GetOwnerIdFromFmapFullPathOrFilename(string fmapFilePath)
        {
            string retVal = string.Empty;

            var filename = Path.GetFileName(fmapFilePath);
            var parts = Regex.Split(filename, @"\.");

            if (parts.Length >= 2)
            {
                var ownerID = parts[1];
                if (ownerID.IsGuid())
                    retVal = ownerID;

            }

            if (retVal.IsNullEmpty())
            {
                EH.StdLog("Could not parse userID from FMAP filename", log, PALogLevel.Error, null, true, null, ReflectionHelper.PrintNameVal(() => fmapFilePath, false));
            }

            return retVal;
        }


        /// <summary>
        /// The version is the third dot-separated part converted with ToInt32. A result of 0 is
        /// treated as a parse failure and logged, so 0 can never be reported as a real version.
        /// </summary>
        public static int GetCircleFormatVersionFromFilename(string fmapFilePath)
        {
            int retVal = 0;
            try
            {
                var filename = Path.GetFileName(fmapFilePath);
                var parts = Regex.Split(filename, @"\.");

                if (parts.Length >= 3)
                {
                    retVal = parts[2].ToInt32();

                }

                if (retVal == 0)
                {
                    EH.StdLog("Could not parse circle format version from FMAP filename", log, PALogLevel.Error, null, true, null, ReflectionHelper.PrintNameVal(() => fmapFilePath, false));
                    
                }

            }
            catch (Exception ex)
            {
                
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fmapFilePath, false));
            }


            return retVal;
        }





        /// <summary>
        /// Gives the same folder layout as GetLocalSysFilePathStatic, but it decides on whether
        /// topicID is empty rather than on the file name. It also creates the folder on disk before
        /// returning it.
        /// </summary>
        public static string GetSysFolderForCircleOrTopic(FendaDorHost host, string topicID)
        {
            string folderPath = host.GetAppFolder();

            if (topicID.Length > 0)
            {
                folderPath = Path.Combine(folderPath, "channels", topicID);
            }


            folderPath = Path.Combine(folderPath, "SysFiles");

            Paths.EnsureFolderExists(folderPath);

            return folderPath;
        }

        


        /// <summary>
        /// Always resolves under appFolder/SysFiles, whatever the parts of the file name.
        /// </summary>
        internal static string GetTestFileFullPath(string sysFilename, string appFolder)
        {
            string fullPath = string.Empty;
            try
            {
                string sysFolder = appFolder;
                sysFolder = Path.Combine(sysFolder, "SysFiles");

                fullPath = Path.Combine(sysFolder, sysFilename);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => sysFilename, false));

            }


            return fullPath;
        }

        /// <summary>
        /// Returns the topic or circle root folder itself, without the SysFiles level.
        /// </summary>
        public static string GetTopicOrCircleFolder(FendaDorHost host, string topicID)
        {
            string folderPath = string.Empty;
            if (topicID.Length == 0)
            {
                folderPath = host.GetAppFolder();
            }

            else
            {
                folderPath = Path.Combine(host.GetAppFolder(), "channels", topicID);

            }


            return folderPath;
        }

        

        public static string GetFullPathFromRelative(FendaDorHost host, string relPath)
        {
            return Path.Combine(host.GetAppFolder(), relPath);


        }

        /// <summary>
        /// Places "&lt;userID&gt;.pvm" in the topic or circle folder. GetDeviceProfileIdFromPvmPath
        /// reads that name back, lowercased.
        /// </summary>
        public static string GetMessageFilePathForUserTopic(FendaDorHost host, string userID, string topicID)
        {
            return Path.Combine(GetTopicOrCircleFolder(host, topicID), $"{userID}.pvm");
        }


        /// <summary>
        /// An empty owner ID falls back to this device's own profile ID. UNNAMED is returned when
        /// no master profile is found or an exception occurs.
        /// </summary>
        public static string GetUserNameForDeviceProfileID(FendaDorHost host, string ownerDeviceProfileID)
        {
            string userName = PaConstants.Client.UNNAMED;
            try
            {
                if (ownerDeviceProfileID.IsNullEmpty())
                    ownerDeviceProfileID = FendaDorConfig.DeviceProfileID;

                var mp = host.PeerCache.GetMasterProfileForDeviceID(ownerDeviceProfileID);
                if (mp != null)
                    userName = mp.MasterProfileUserName;
                
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => ownerDeviceProfileID, false));
            }
            return userName;
        }

        public static FendaDorHost GetFendadorHostByID(string appID)
        {
            return ClientShared.Instance.GetFendadorHostByID(appID, true);
        }

        /// <summary>
        /// Converts the message to a SavedMessage and applies the same classification.
        /// </summary>
        public static PaObjectType GetPaObjectTypeForMarkupTextRelatedMessage(MessageWithUserID msg)
        {
            SavedMessage sm = msg.ToSavedMessage();

            return GetPaObjectTypeForMarkupTextRelatedMessage(sm);

        }

        public static PaObjectType GetPaObjectTypeForOldNotification(PaQueryResultEntry entry)
        {

            var ret = entry.paqre_PaObjectType;

            // Only ContextIndeterminate is reclassified. An entry with both an object path and a
            // context counts as a ContextDocumentComment; every other entry counts as a ContextCircle.
            if (entry.paqre_PaObjectType == PaObjectType.ContextIndeterminate)
            {
                if (entry.paqre_ObjectPath.NotNullEmpty() && entry.paqre_Context.NotNullEmpty())
                {
                    ret = PaObjectType.ContextDocumentComment;
                }
                else
                {
                    ret = PaObjectType.ContextCircle;
                }
            }
            return ret;
        }



        /// <summary>
        /// The result starts as ContextIndeterminate and stays so for any subtype not handled
        /// below, which is logged. An exception, for example from a null message, forces
        /// ContextCircle instead.
        /// </summary>
        public static PaObjectType GetPaObjectTypeForMarkupTextRelatedMessage(SavedMessage sm)
        {
            PaObjectType ret = PaObjectType.ContextIndeterminate;

            try
            {
                var mst = (MessageSubTypes)sm.MessageSubType;

                if (mst == MessageSubTypes.ChannelMessaging)
                {
                    // ChannelMessaging is checked in order. An object path equal to its context, and
                    // non-empty, means a post. Two differing non-empty values mean a comment.
                    // Anything else falls through to Circle.
                    if (sm.ObjectPath == sm.Context && sm.ObjectPath.NotNullEmpty())
                    {
                        ret = PaObjectType.ContextChannelMessage;
                    }

                    else if (sm.ObjectPath.NotNullEmpty() && sm.Context.NotNullEmpty())
                    {
                        ret = PaObjectType.ContextDocumentComment;

                    }

                    else
                    {
                        ret = PaObjectType.ContextCircle;
                    }
                }

                else if (mst == MessageSubTypes.ObjectStatusRequest || mst == MessageSubTypes.CircleStatus)
                {
                    ret = PaObjectType.ContextCircle;

                }
                else if (mst == MessageSubTypes.MasterStatusRequested)
                {
                    ret = PaObjectType.ContextDocumentComment;

                }
                else if (mst == MessageSubTypes.ControlSignal)
                {
                    ret = PaObjectType.ContextChannelMessage;

                }
                else if (mst == MessageSubTypes.ContactUpdate)
                {
                    ret = PaObjectType.ContextContact;

                }
                else if (mst == MessageSubTypes.GeneralQueryResult && ((sm.MessageType >= (int)MessageTypes.Question && sm.MessageType <= (int)MessageTypes.UnSelectQuestionAnswer)))
                {
                    ret = PaObjectType.ContextContact;

                }
                else if (mst == MessageSubTypes.CirclePost)
                {
                    ret = PaObjectType.ContextCircle;
                }
                else if (mst == MessageSubTypes.RequestAlert)
                {
                    ret = PaObjectType.ContextTopicSettings;
                }
                else if (mst == MessageSubTypes.SharingUpdate)
                {
                    ret = PaObjectType.ContextVault;
                }
                else
                {
                    EH.StdLog("DEVELOPER: Why did we encounter a MessageSubType not being handled?", log, PALogLevel.Error, null, true, null, ReflectionHelper.PrintNameVal(() => sm, false));
                }

            }

            catch (Exception ex)
            {
                ret = PaObjectType.ContextCircle;
                EH.StdLog("DEVELOPER: Why did we encounter an exception? ", log, PALogLevel.Error, ex, true, null, ReflectionHelper.PrintNameVal(() => sm, false));
            }

            return ret;
        }
    }
}
