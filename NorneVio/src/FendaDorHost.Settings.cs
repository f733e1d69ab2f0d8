namespace NorneVio
{
    using MessagesPCL;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Host members over the shared settings (SoMgr).
    /// </summary>
    public partial class FendaDorHost
    {
        /// <summary>
        /// Normal topics, not deleted, that the current member belongs to (the default topic
        /// always).
        /// </summary>
        public List<TopicMergedSettings> GetTopicsUserIsJoinedTo()
        {
            return SoMgr.GetTopicsForTopicType(TopicType.NormalTopic, false)
                .Where(qry => SoMgr.IsCurrentMemberOfTopic(qry.ID))
                .ToList();
        }

        /// <summary>
        /// Null when the topic has no private settings on this device.
        /// </summary>
        public TopicPrivateSettings GetPrivateChannelSettingsByID(string topicID)
        {
            SharedTopicSettingsContainer container;
            if (SoMgr.ChannelSettingsContainer.TryGetValue(topicID, out container))
                return container.PrivateSettings;
            return null;
        }

        /// <summary>
        /// The default topic has every joined member of the circle; any other topic its member list.
        /// </summary>
        public List<string> GetMemberMasterProfileIDs(TopicPublicSettings topic)
        {
            if (topic.IsDefaultChannel.NullSafeToBool())
                return SoMgr.GetJoinedMembers().Select(qry => qry.MasterProfileID).ToList();
            return new List<string>(topic.MembersMasterProfileIDs);
        }

        /// <summary>
        /// The circle's custom profile schema, or an empty one when none was set.
        /// </summary>
        public UserProfileCustomSchema GetCustomSchema()
        {
            var schema = SoMgr.CircleSettingsContainer.CircleUserProfileCustomSchema;
            if (schema == null)
                schema = new UserProfileCustomSchema();
            return schema;
        }

        /// <summary>
        /// A peer device broadcast the topics it has no key for (BroadcastAESKeyNotFound); this
        /// device gives it the keys it holds.
        /// </summary>
        void HandleAESKeyNotFoundMsg(MessageWithUserID msg)
        {
            try
            {
                if (msg.MsgType != (int)MessageTypes.AESKeyNotFound || msg.Encrypted) return;
                if (msg.UserID.EqualsInsensitive(FendaDorConfig.DeviceProfileID)) return;

                var topicIDs = JsonConvert.DeserializeObject<List<string>>(msg.AdditionalDataJson);
                if (topicIDs != null && topicIDs.Count > 0)
                {
                    log.InfoFormat("#2398 {0} device {1} asks for keys of {2} topics", EH.MethodName("HandleAESKeyNotFoundMsg"), msg.UserID, topicIDs.Count);
                    SoMgr.ProvideTopicKeysForDevice(topicIDs, msg.UserID);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg.MsgID, false));
            }
        }
    }
}
