/*
 * Holds a topic's shared, serializable settings: members, creator, public flag, type, deletion
 * state and per-device keys. The constructors set defaults or copy another instance, and GetBlank
 * nulls most fields. IsNewTopic tells apart topics younger than a threshold, and ToString and
 * Describe render the values.
 */
using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NorneVio
{
    [Serializable]
	public class TopicPublicSettings
	{
		private static IPALog m_log = null;
		private static IPALog log
		{
			get
			{
				if (m_log == null) m_log = Logging.GetClassLogger();
				return m_log;
			}
		}

		public List<string> MembersMasterProfileIDs { get; set; }
		public string ID { get; set; }
		public bool? IsDefaultChannel { get; set; }
		public string CreatorID { get; set; }
		/// <summary>
		/// Newtonsoft writes IsPublicTopic and TopicType under the JSON names IsPublicChannel and
		/// ChannelType, so renaming these properties leaves the JSON names unchanged.
		/// </summary>
		[JsonProperty("IsPublicChannel")]
		public bool? IsPublicTopic { get; set; }
		[JsonProperty("ChannelType")]
		public int? TopicType { get; set; }
		public bool? IsDeleted { get; set; }
		public Dictionary<string, string> DeviceAESKeys { get; set; }
		public int? Version { get; set; }		// this value is just a copy of what the blob was created with - not incremented locally or transmitted
		public static int SECS_THRESHOLD_NEW_TOPIC = 30;	// For the purposes of detecting missing DeviceAESKeys,
															// we want to now if a topic is old or a quite new one (like in the middle of the flow creating topics)
		public DateTime DateCreatedUTC { get; set; }

		// Augingly #2693
		public string AdditionalDataJson { get; set; }

		public TopicPublicSettings(TopicPublicSettings cs)
		{
			// Members get a new list, but DeviceAESKeys is the same dictionary instance as in cs;
			// a null member list in cs throws.
			MembersMasterProfileIDs = new List<string>(cs.MembersMasterProfileIDs);
			ID = cs.ID;
			IsDefaultChannel = cs.IsDefaultChannel;
			CreatorID = cs.CreatorID;
			IsPublicTopic = cs.IsPublicTopic;
			TopicType = cs.TopicType;
			IsDeleted = cs.IsDeleted;
			DeviceAESKeys = cs.DeviceAESKeys;
			Version = cs.Version;
			DateCreatedUTC = cs.DateCreatedUTC;
			AdditionalDataJson = cs.AdditionalDataJson;
		}

		/// <summary>
		/// IsPublicTopic is left null here, which makes IsTopicAESKeyMissingForDeviceId report
		/// false until it is set.
		/// </summary>
		public TopicPublicSettings()
		{
			MembersMasterProfileIDs = new List<string>();
			ID = "";
			IsDefaultChannel = false;
			CreatorID = "";
			TopicType = (int)NorneVio.TopicType.NormalTopic;
			IsDeleted = false;
			DeviceAESKeys = new Dictionary<string, string>();
			Version = null;
			DateCreatedUTC = G.TimeFix.UtcNow;
		}

		/// <summary>
		/// Unlike the other fields, Version becomes 0 and the creation time is set to now;
		/// CreatorID and DeviceAESKeys keep their constructor defaults.
		/// </summary>
		public static TopicPublicSettings GetBlank()
		{
			var blank = new TopicPublicSettings();
			blank.TopicType = null;
			blank.ID = null;
			blank.IsDefaultChannel = null;
			blank.IsPublicTopic = null;
			blank.IsDeleted = null;
			blank.MembersMasterProfileIDs = null;
			blank.Version = 0;
			blank.DateCreatedUTC = G.TimeFix.UtcNow;
			return blank;
		}

		public override string ToString()
		{
			return string.Format("topic=>{0}<= type:{1} (#members {2})", ID, TopicType, MembersMasterProfileIDs?.Count);
		}

		public bool IsNewTopic()
		{
			bool retv = false;

			try
			{
				// Elapsed seconds are compared with SECS_THRESHOLD_NEW_TOPIC, so a topic created
				// 10 s ago gives true and one created 45 s ago gives false. A creation time in the
				// future also gives true.
				retv = G.TimeFix.UtcNow.Subtract(DateCreatedUTC).TotalSeconds < SECS_THRESHOLD_NEW_TOPIC;
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}

			return retv;
		}

		public List<string> Describe()
		{
			var retv = new List<string>();
			retv.Add("Members:");
			foreach (var mem in MembersMasterProfileIDs) retv.Add("   ID:" + mem);
			retv.Add("Channel ID: " + ID);
			retv.Add("IsDefaultChannel: " + IsDefaultChannel.ToString());
			retv.Add("IsDeleted: " + IsDeleted.ToString());
			retv.Add("CreatorID: " + CreatorID);
			retv.Add("IsPublicTopic: " + IsPublicTopic.ToString());
			retv.Add("ChannelType: " + TopicType.ToString());
			retv.Add("Version: " + Version.ToString());
			retv.Add("DateCreatedUTC: " + DateCreatedUTC.NullSafeToString());
			return retv;
		}
    }
}
