/*
 * Supplies a per-topic JSON cache of chat entries and a lookup of group membership by profile.
 * TopicMsgCacheLocalDb is the persisted shape, and its file name is built from the topic.
 * PaGroupMgr reads a copy of the circle's groups from the host and returns every group that lists
 * a given profile.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using NorneVio;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;

namespace NorneVio
{
    public class TopicMsgCacheLocalDb : BasePersistedJson
    {
        const string TOPIC_MSG_LOCAL_CACHE_FILE_NAME = "topic_msg_cache";
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger();
                return m_log;
            }
        }
        static IPALog m_log = null;
        public List<ChatEntryForJS> CachedChatEntryForJS = new List<ChatEntryForJS>();
        public TopicMsgCacheLocalDb() { }
        public static string GetFilePath(FendaDorHost host, string topicID)
        {
            // Example: topicID "t7" gives the file name "topic_msg_cache-t7", one cache file per
            // topic.
            string fileName = String.Format("{0}-{1}", TOPIC_MSG_LOCAL_CACHE_FILE_NAME, topicID);
            return PaConverters.GetLocalSysFilePathStatic(fileName, host);
        }
    }

    public class PaGroupMgr
    {
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger();
                return m_log;
            }
        }
        static IPALog m_log = null;
        FendaDorHost Host = null;
        public static string m_InstanceMutexName = string.Empty;

        public PaGroupMgr(FendaDorHost host)
        {
            Host = host;
            // Static, so it holds the name from the most recently constructed manager, formatted
            // as "{AppID}-PaGroupMgr".
            m_InstanceMutexName = string.Format("{0}-{1}", Host.AppID, this.GetType().Name);
        }
        /// <summary>
        /// Compares member ids without regard to case. A group that lists the profile twice is
        /// added twice, and any exception gives the ids found so far.
        /// </summary>
        public List<string> GetGroupIdsByMasterProfileId(string masterProfileId)
        {
            List<string> ret = new List<string>();
            try
            {
                var paGroups = Host.SoMgr.GetCirclePaGroupCopy();
                foreach (var thisGroupId in paGroups.Keys)
                {
                    var paGroup = paGroups[thisGroupId];
                    foreach (var pid in paGroup.PaGroupMembers)
                    {
                        if (pid.EqualsInsensitive(masterProfileId))
                        {
                            ret.Add(thisGroupId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => masterProfileId, false));
            }
            return ret;
        }
    }


}
