using MessagesPCL;
using Newtonsoft.Json;
using prot3g;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace NorneVio
{
	/// <summary>
	/// Shared settings ("SO") of one circle: the circle's container (topics' public settings, circle
	/// settings, groups, ACLs, invites, member roster) in appFolder/SysFiles/SYS.8888bead-...SETG and
	/// one container per topic (its private settings) in appFolder/channels/{id}/SysFiles/...SETG.CH.{id}.
	/// Each SCU_* transaction changes the settings and saves the file, which the next file sync
	/// carries to the peers as a system file; messages from peers (HandleIncomingMessage) are
	/// applied and saved locally only.
	/// </summary>
	public class SharedSettingManager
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

		public const string SHARED_SETTINGS_FILE_NAME = "SYS.8888bead-1234-5678-9101-5e52e85bdc7d.SETG";

		/// <summary>
		/// Topic AES key file content before device protection: 32-byte key followed by 16-byte IV.
		/// </summary>
		const int TOPIC_KEY_AND_IV_LENGTH = 48;

		FendaDorHost m_host = null;
		bool m_removedEventFired = false;

		public SharedCircleSettingsContainer CircleSettingsContainer { get; set; }

		/// <summary>
		/// Keyed by topic ID, case-insensitive. Read under ChannelSettingsContainerMutexName.
		/// </summary>
		public Dictionary<string, SharedTopicSettingsContainer> ChannelSettingsContainer { get; set; }

		/// <summary>
		/// While true, loading settings or a removal message does not check whether this device or
		/// its member was removed; the caller checks once when it is done.
		/// </summary>
		public bool DeferProfileKickoutDetection { get; set; }

		public static string ChannelSettingsContainerMutexName(string appID)
		{
			return string.Format("{0}-{1}", appID, "SharedSettingManager");
		}

		/// <summary>
		/// Loads the circle's and the topics' settings files that are already on disk.
		/// </summary>
		public SharedSettingManager(FendaDorHost host)
		{
			m_host = host;
			CircleSettingsContainer = new SharedCircleSettingsContainer();
			CircleSettingsContainer.PathOnDisk = GetCircleSettingsFilePath();
			ChannelSettingsContainer = new Dictionary<string, SharedTopicSettingsContainer>(StringComparer.CurrentCultureIgnoreCase);

			try
			{
				if (File.Exists(CircleSettingsContainer.PathOnDisk))
				{
					LoadSettingsFile(CircleSettingsContainer.PathOnDisk);
				}
				var channelsFolder = Path.Combine(m_host.GetAppFolder(), "channels");
				if (Directory.Exists(channelsFolder))
				{
					foreach (var topicFile in Directory.GetFiles(channelsFolder, SHARED_SETTINGS_FILE_NAME + ".CH.*", SearchOption.AllDirectories).Where(qry => Path.GetFileName(Path.GetDirectoryName(qry)) == "SysFiles"))
					{
						LoadSettingsFile(topicFile);
					}
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => host.AppID, false));
			}
		}

		#region files

		string GetCircleSettingsFilePath()
		{
			return PaConverters.GetLocalSysFilePathStatic(SHARED_SETTINGS_FILE_NAME, m_host);
		}

		/// <summary>
		/// Empty for the circle's file, else the topic ID that ends a "...SETG.CH.{topicID}" name.
		/// </summary>
		static string GetTopicIDFromSettingsFileName(string fullPath)
		{
			var fileName = Path.GetFileName(fullPath);
			var prefix = SHARED_SETTINGS_FILE_NAME + ".CH.";
			if (fileName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
				return fileName.Substring(prefix.Length);
			return string.Empty;
		}

		/// <summary>
		/// Replaces the circle's or the topic's container with the file's content, then checks
		/// whether this device or its member has been removed (unless deferred).
		/// </summary>
		public void LoadSettingsFromDisk(string fullPath)
		{
			try
			{
				log.InfoFormat("{0} loading {1}", EH.MethodName("LoadSettingsFromDisk"), fullPath);
				LoadSettingsFile(fullPath);
				if (!DeferProfileKickoutDetection)
				{
					CheckIfLocalDeviceOrMPFIsRemoved(true, false);
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fullPath, false));
			}
		}

		void LoadSettingsFile(string fullPath)
		{
			var json = File.ReadAllText(fullPath);
			var topicID = GetTopicIDFromSettingsFileName(fullPath);
			using (new PaMutex(ChannelSettingsContainerMutexName(m_host.AppID), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
			{
				if (topicID.IsNullEmpty())
				{
					var container = JsonConvert.DeserializeObject<SharedCircleSettingsContainer>(json);
					if (container != null)
					{
						container.PathOnDisk = GetCircleSettingsFilePath();
						container.FixupLegacySettings();
						CircleSettingsContainer = container;
					}
				}
				else
				{
					var container = JsonConvert.DeserializeObject<SharedTopicSettingsContainer>(json);
					if (container != null)
					{
						container.TopicID = topicID;
						container.PathOnDisk = PaConverters.GetTopicSharedSettingsFilePath(topicID, m_host);
						ChannelSettingsContainer[topicID] = container;
					}
				}
			}
			TopicMergedSettings.ClearTopicMergedSettingsCache();
		}

		/// <summary>
		/// Writes the container as JSON (t_ properties left out) to its PathOnDisk.
		/// </summary>
		static bool SaveContainer(BaseSharedSettings container)
		{
			bool retv = false;
			try
			{
				var json = JsonConvert.SerializeObject(container, Formatting.Indented, new JsonSerializerSettings() { ContractResolver = SkipTransientPropertiesContractResolver.Instance });
				Paths.EnsureFolderExistsForFile(container.PathOnDisk);
				File.WriteAllText(container.PathOnDisk, json);
				retv = true;
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => container.PathOnDisk, false));
			}
			return retv;
		}

		/// <summary>
		/// Asks for a file sync, which carries the saved file to the cloud as a system file (no FMAP
		/// record, whose encrypted copy peers would load as the settings) and tells the peers to sync.
		/// </summary>
		void PublishSettingsFile(string fullPath, string topicID, string reason)
		{
			m_host.FileMapManager.DoFileSyncSoon(reason, true);
		}

		/// <summary>
		/// Runs the change on the circle's container under the settings mutex, saves the file and,
		/// when publish is set, hands it to the file sync. Returns false if the change threw or the
		/// save failed.
		/// </summary>
		bool ChangeCircleSettings(string reason, bool publish, Action change)
		{
			bool saved = false;
			using (new PaMutex(ChannelSettingsContainerMutexName(m_host.AppID), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
			{
				change();
				saved = SaveContainer(CircleSettingsContainer);
			}
			TopicMergedSettings.ClearTopicMergedSettingsCache();
			if (saved && publish)
			{
				PublishSettingsFile(CircleSettingsContainer.PathOnDisk, string.Empty, reason);
			}
			return saved;
		}

		#endregion

		#region circle

		/// <summary>
		/// Applies the fields of settings that are set (a blank AppSettings leaves the rest alone).
		/// A new circle starts from the new-circle defaults and gets its default topic.
		/// </summary>
		public void SCU_CircleAddUpdate(AppSettings settings, bool isNewCircle)
		{
			try
			{
				ChangeCircleSettings(EH.MethodName("SCU_CircleAddUpdate"), true, () =>
				{
					if (isNewCircle)
					{
						var newSettings = new AppSettings();
						newSettings.SetupDefaultsForNewCircle();
						newSettings.DateCreatedUTC = G.TimeFix.UtcNow;
						newSettings.CircleType = settings.CircleType;
						CircleSettingsContainer.CircleSettings = newSettings;

						var defaultTopic = m_host.CreateDefaultTopic();
						defaultTopic.MembersMasterProfileIDs.Add(m_host.GetMasterID());
						ApplyPublicSettings(defaultTopic);
					}
					ApplyCircleSettings(settings);
				});

				if (isNewCircle)
				{
					var priv = TopicPrivateSettings.GetDefault("87654321-a314-4202-b959-c981a6bc3c24");
					priv.Name = "General";
					SCU_ChannelAddUpdatePrivate(priv);
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => isNewCircle, false));
			}
		}

		void ApplyCircleSettings(AppSettings settings)
		{
			var curr = CircleSettingsContainer.CircleSettings;
			if (settings.ID != null) curr.ID = settings.ID;
			if (settings.DisplayName != null) curr.DisplayName = settings.DisplayName;
			if (settings.Description != null) curr.Description = settings.Description;
			if (settings.PublisherUID != null) curr.PublisherUID = settings.PublisherUID;
			if (settings.DateCreatedUTC.HasValue) curr.DateCreatedUTC = settings.DateCreatedUTC;
			if (settings.MaxAgeToEditDeleteMsg.HasValue) curr.MaxAgeToEditDeleteMsg = settings.MaxAgeToEditDeleteMsg;
			if (settings.CircleFormatVersionActual.HasValue) curr.CircleFormatVersionActual = settings.CircleFormatVersionActual;
			if (settings.StrValuePairs != null)
			{
				if (curr.StrValuePairs == null) curr.StrValuePairs = new Dictionary<string, string>();
				foreach (var kvp in settings.StrValuePairs)
				{
					curr.StrValuePairs[kvp.Key] = kvp.Value;
				}
			}
		}

		public dtoResult SCU_CircleSetUserProfileCustomSchema(UserProfileCustomSchema schema)
		{
			var retv = new dtoResult();
			try
			{
				if (ChangeCircleSettings(EH.MethodName("SCU_CircleSetUserProfileCustomSchema"), true, () => CircleSettingsContainer.CircleUserProfileCustomSchema = schema))
					retv.Succeeded();
				else
					retv.Failed("Unable to save the custom properties.");
			}
			catch (Exception ex)
			{
				Logging.LogExceptionSetErrorMessage(log, retv, ex, "Unable to save the custom properties: {0}", ex.Message);
			}
			return retv;
		}

		#endregion

		#region topics

		/// <summary>
		/// Adds the topic or applies the fields that are set to the existing one. A new topic that
		/// is read with its own key (see FendaDorEncryption.GetAESFileByTopicID) gets a fresh key,
		/// given to every device of its members through DeviceAESKeys; this device then writes its
		/// topic.aes from there.
		/// </summary>
		public void SCU_ChannelAddUpdatePublicSettings(TopicPublicSettings settings)
		{
			try
			{
				bool newTopicKey = false;
				ChangeCircleSettings(EH.MethodName("SCU_ChannelAddUpdatePublicSettings"), true, () =>
				{
					bool isNew = !CircleSettingsContainer.Channels.ContainsKey(settings.ID);
					var topic = ApplyPublicSettings(settings);
					if (isNew && UsesTopicKey(topic) && topic.DeviceAESKeys.Count == 0)
					{
						var keyAndIV = new byte[TOPIC_KEY_AND_IV_LENGTH];
						RandomNumberGenerator.Fill(keyAndIV);
						ApplyDeviceKeys(BuildTopicKeyTxns(topic, keyAndIV, topic.MembersMasterProfileIDs, null));
						newTopicKey = true;
					}
				});
				if (newTopicKey)
				{
					m_host.EnsureChannelAESFiles();
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => settings.ID, false));
			}
		}

		/// <summary>
		/// Null (blank) fields of settings are left as they are.
		/// </summary>
		TopicPublicSettings ApplyPublicSettings(TopicPublicSettings settings)
		{
			TopicPublicSettings topic;
			if (!CircleSettingsContainer.Channels.TryGetValue(settings.ID, out topic))
			{
				topic = new TopicPublicSettings();
				topic.ID = settings.ID;
				topic.DateCreatedUTC = settings.DateCreatedUTC;
				CircleSettingsContainer.Channels[settings.ID] = topic;
			}
			if (settings.MembersMasterProfileIDs != null) topic.MembersMasterProfileIDs = new List<string>(settings.MembersMasterProfileIDs);
			if (settings.IsDefaultChannel.HasValue) topic.IsDefaultChannel = settings.IsDefaultChannel;
			if (settings.CreatorID.NotNullEmpty()) topic.CreatorID = settings.CreatorID;
			if (settings.IsPublicTopic.HasValue) topic.IsPublicTopic = settings.IsPublicTopic;
			if (settings.TopicType.HasValue) topic.TopicType = settings.TopicType;
			if (settings.IsDeleted.HasValue) topic.IsDeleted = settings.IsDeleted;
			if (settings.Version.HasValue) topic.Version = settings.Version;
			if (settings.AdditionalDataJson != null) topic.AdditionalDataJson = settings.AdditionalDataJson;
			if (settings.DeviceAESKeys != null)
			{
				foreach (var kvp in settings.DeviceAESKeys)
				{
					topic.DeviceAESKeys[kvp.Key] = kvp.Value;
				}
			}
			return topic;
		}

		/// <summary>
		/// Applies the fields of settings that are set to the topic's private settings, creating
		/// the topic's container on first use, and saves and publishes the topic's file.
		/// </summary>
		public void SCU_ChannelAddUpdatePrivate(TopicPrivateSettings settings)
		{
			try
			{
				SharedTopicSettingsContainer container = null;
				bool saved = false;
				using (new PaMutex(ChannelSettingsContainerMutexName(m_host.AppID), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
				{
					container = ApplyPrivateSettings(settings);
					saved = SaveContainer(container);
				}
				TopicMergedSettings.ClearTopicMergedSettingsCache();
				if (saved)
				{
					PublishSettingsFile(container.PathOnDisk, settings.ID, EH.MethodName("SCU_ChannelAddUpdatePrivate"));
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => settings.ID, false));
			}
		}

		SharedTopicSettingsContainer ApplyPrivateSettings(TopicPrivateSettings settings)
		{
			SharedTopicSettingsContainer container;
			if (!ChannelSettingsContainer.TryGetValue(settings.ID, out container))
			{
				container = SharedTopicSettingsContainer.GetDefault(settings.ID);
				container.PathOnDisk = PaConverters.GetTopicSharedSettingsFilePath(settings.ID, m_host);
				ChannelSettingsContainer[settings.ID] = container;
			}
			if (settings.Name != null) container.PrivateSettings.Name = settings.Name;
			if (settings.Description != null) container.PrivateSettings.Description = settings.Description;
			if (settings.TopicCreateDateUtc != DateTime.MinValue) container.PrivateSettings.TopicCreateDateUtc = settings.TopicCreateDateUtc;
			return container;
		}

		/// <summary>
		/// Adds or removes the members in the listed topics. Members added to a topic read with its
		/// own key get the key for each of their devices, when this device holds that key.
		/// </summary>
		public void SCU_TopicMembersManage(TopicMemberManage dto, dtoResult result)
		{
			try
			{
				bool saved = ChangeCircleSettings(EH.MethodName("SCU_TopicMembersManage"), true, () =>
				{
					ApplyTopicMembers(dto);
					if (dto.Action == MemberManageAction.MEMBER_ADD)
					{
						foreach (var topicID in dto.TopicIDs)
						{
							TopicPublicSettings topic;
							if (CircleSettingsContainer.Channels.TryGetValue(topicID, out topic) && UsesTopicKey(topic))
							{
								var keyAndIV = GetTopicKeyAndIV(topicID);
								if (keyAndIV != null)
									ApplyDeviceKeys(BuildTopicKeyTxns(topic, keyAndIV, dto.MemberMPFIDs, null));
							}
						}
					}
				});
				if (saved)
					result.Succeeded();
				else
					result.Failed("Unable to save the topic members.");
			}
			catch (Exception ex)
			{
				Logging.LogExceptionSetErrorMessage(log, result, ex, "Unable to change the topic members: {0}", ex.Message);
			}
		}

		void ApplyTopicMembers(TopicMemberManage dto)
		{
			foreach (var topicID in dto.TopicIDs)
			{
				TopicPublicSettings topic;
				if (!CircleSettingsContainer.Channels.TryGetValue(topicID, out topic))
				{
					log.WarnFormat("{0} topic {1} not found", EH.MethodName("ApplyTopicMembers"), topicID);
					continue;
				}
				foreach (var mpfID in dto.MemberMPFIDs)
				{
					if (dto.Action == MemberManageAction.MEMBER_ADD)
					{
						if (!topic.MembersMasterProfileIDs.Contains(mpfID, true)) topic.MembersMasterProfileIDs.Add(mpfID);
					}
					else if (dto.Action == MemberManageAction.MEMBER_REMOVE)
					{
						topic.MembersMasterProfileIDs.RemoveAll(qry => qry.EqualsInsensitive(mpfID));
					}
				}
			}
		}

		public List<TopicMergedSettings> GetTopicsForTopicType(TopicType topicType, bool includeDeleted)
		{
			var retv = new List<TopicMergedSettings>();
			try
			{
				List<TopicPublicSettings> topics;
				using (new PaMutex(ChannelSettingsContainerMutexName(m_host.AppID), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
				{
					topics = CircleSettingsContainer.Channels.Values
						.Where(qry => qry.TopicType.GetValueOrDefault((int)TopicType.NormalTopic) == (int)topicType)
						.Where(qry => includeDeleted || !qry.IsDeleted.NullSafeToBool())
						.ToList();
				}
				foreach (var topic in topics)
				{
					var merged = TopicMergedSettings.GetTopicMergedSettingsOptimized(topic, m_host);
					if (merged != null) retv.Add(merged);
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => topicType, false));
			}
			return retv;
		}

		/// <summary>
		/// An empty topic ID means the circle itself. The default topic has every member; any other
		/// topic only those in its member list. A removed device or member is in none.
		/// </summary>
		public bool IsCurrentMemberOfTopic(string topicID)
		{
			if (IsRemoved(FendaDorConfig.DeviceProfileID) || IsRemoved(m_host.GetMasterID())) return false;
			if (topicID.IsNullEmpty()) return true;

			TopicPublicSettings topic;
			if (!CircleSettingsContainer.Channels.TryGetValue(topicID, out topic)) return false;
			if (topic.IsDefaultChannel.NullSafeToBool()) return true;

			var members = topic.MembersMasterProfileIDs;
			return members != null && members.Contains(m_host.GetMasterID(), true);
		}

		#endregion

		#region topic keys

		/// <summary>
		/// Same rule as FendaDorEncryption.GetAESFileByTopicID: the default topic and public topics
		/// made elsewhere (Version above 0) use the circle key; every other topic its own topic.aes.
		/// </summary>
		static bool UsesTopicKey(TopicPublicSettings topic)
		{
			return !((topic.IsDefaultChannel == true) || ((topic.IsPublicTopic == true) && (topic.Version > 0)));
		}

		/// <summary>
		/// Key and IV (48 bytes) from this device's topic.aes, or null when the file is missing.
		/// </summary>
		byte[] GetTopicKeyAndIV(string topicID)
		{
			var aesFile = Path.Combine(m_host.GetChannelOrCircleFolder(topicID), "topic.aes");
			if (!File.Exists(aesFile)) return null;

			var prot = (IProtectData)Activator.CreateInstance(ClientShared.Instance.ProtectDataType);
			return prot.Unprotect(File.ReadAllBytes(aesFile));
		}

		/// <summary>
		/// The public key of this device is User.pub; a peer device's is its replicated
		/// {deviceID}.pub in the circle folder.
		/// </summary>
		string GetPublicKeyFileForDevice(string deviceID)
		{
			if (deviceID.EqualsInsensitive(FendaDorConfig.DeviceProfileID))
				return FendaDorConfig.DataFile("User.pub");
			return Path.Combine(m_host.GetAppFolder(), deviceID + ".pub");
		}

		/// <summary>
		/// One MEMBER_ADD transaction per device (not removed) of the given members that has no key
		/// for the topic yet; onlyDeviceID limits it to that one device.
		/// </summary>
		List<DeviceKeysManage> BuildTopicKeyTxns(TopicPublicSettings topic, byte[] keyAndIV, IEnumerable<string> mpfIDs, string onlyDeviceID)
		{
			var txns = new List<DeviceKeysManage>();
			var cms = new TopicMergedSettings(topic, m_host);
			foreach (var mpfID in mpfIDs)
			{
				var mpf = m_host.PeerCache.GetMasterProfileByID(mpfID);
				if (mpf == null || mpf.MasterProfileDeviceProfiles == null)
				{
					log.WarnFormat("{0} no profile for {1}, its devices get no key for topic {2}", EH.MethodName("BuildTopicKeyTxns"), mpfID, topic.ID);
					continue;
				}
				foreach (var device in mpf.MasterProfileDeviceProfiles)
				{
					if (onlyDeviceID.NotNullEmpty() && !device.DeviceProfileID.EqualsInsensitive(onlyDeviceID)) continue;
					if (device.DeviceJoinStatus == MemberJoinStatus.Member_Removed || IsRemoved(device.DeviceProfileID)) continue;

					FendaDorHost.EnsureTopicKeyForDevice(txns, cms, keyAndIV, device.DeviceProfileID, GetPublicKeyFileForDevice(device.DeviceProfileID), mpf);
				}
			}
			return txns;
		}

		/// <summary>
		/// MEMBER_ADD stores the device's encrypted key in the topic's DeviceAESKeys, MEMBER_REMOVE
		/// drops it.
		/// </summary>
		void ApplyDeviceKeys(List<DeviceKeysManage> txns)
		{
			foreach (var txn in txns)
			{
				TopicPublicSettings topic;
				if (!CircleSettingsContainer.Channels.TryGetValue(txn.TopicID, out topic)) continue;

				if (txn.Action == MemberManageAction.MEMBER_ADD)
					topic.DeviceAESKeys[txn.DeviceID] = txn.EncryptedDeviceKey;
				else if (txn.Action == MemberManageAction.MEMBER_REMOVE)
					topic.DeviceAESKeys.Remove(txn.DeviceID);
			}
		}

		/// <summary>
		/// Answer to a peer device that has no key for some topics: for each topic it is a member of
		/// and whose key this device holds, its encrypted key is added and the settings published.
		/// </summary>
		internal void ProvideTopicKeysForDevice(List<string> topicIDs, string deviceID)
		{
			try
			{
				var mpf = m_host.PeerCache.GetMasterProfileForDeviceID(deviceID);
				if (mpf == null)
				{
					log.WarnFormat("{0} no profile for device {1}", EH.MethodName("ProvideTopicKeysForDevice"), deviceID);
					return;
				}

				var txns = new List<DeviceKeysManage>();
				foreach (var topicID in topicIDs)
				{
					TopicPublicSettings topic;
					if (!CircleSettingsContainer.Channels.TryGetValue(topicID, out topic) || !UsesTopicKey(topic)) continue;
					if (!topic.MembersMasterProfileIDs.Contains(mpf.MasterProfileID, true)) continue;

					var keyAndIV = GetTopicKeyAndIV(topicID);
					if (keyAndIV != null)
						txns.AddRange(BuildTopicKeyTxns(topic, keyAndIV, new List<string>() { mpf.MasterProfileID }, deviceID));
				}

				if (txns.Count > 0)
				{
					ChangeCircleSettings(EH.MethodName("ProvideTopicKeysForDevice"), true, () => ApplyDeviceKeys(txns));
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => deviceID, false));
			}
		}

		#endregion

		#region membership

		bool IsRemoved(string memberOrDeviceID)
		{
			return CircleSettingsContainer.MemberRoster
				.Any(qry => qry.MemberID.EqualsInsensitive(memberOrDeviceID) && qry.JoinStatus == MemberJoinStatus.Member_Removed);
		}

		void ApplyRoster(GenericMemberManage dto)
		{
			foreach (var id in dto.MemberIds)
			{
				var entry = CircleSettingsContainer.MemberRoster.Where(qry => qry.MemberID.EqualsInsensitive(id)).FirstOrDefault();
				if (entry == null)
				{
					entry = new MemberJoinStatusEntry() { MemberID = id };
					CircleSettingsContainer.MemberRoster.Add(entry);
				}
				entry.JoinStatus = dto.NewStatus;
				entry.DateChangedUTC = G.TimeFix.UtcNow;
			}
		}

		/// <summary>
		/// Sets the circle members' status; a removed member also leaves every topic.
		/// </summary>
		void ApplyCircleMembers(GenericMemberManage dto)
		{
			ApplyRoster(dto);
			if (dto.NewStatus == MemberJoinStatus.Member_Removed)
			{
				ApplyTopicMembers(new TopicMemberManage()
				{
					TopicIDs = CircleSettingsContainer.Channels.Keys.ToList(),
					MemberMPFIDs = dto.MemberIds,
					Action = MemberManageAction.MEMBER_REMOVE
				});
			}
		}

		/// <summary>
		/// Sets the devices' status; a removed device also loses its topic keys.
		/// </summary>
		void ApplyDevices(GenericMemberManage dto)
		{
			ApplyRoster(dto);
			if (dto.NewStatus == MemberJoinStatus.Member_Removed)
			{
				var txns = new List<DeviceKeysManage>();
				foreach (var topicID in CircleSettingsContainer.Channels.Keys)
				{
					foreach (var deviceID in dto.MemberIds)
					{
						txns.Add(new DeviceKeysManage() { TopicID = topicID, DeviceID = deviceID, Action = MemberManageAction.MEMBER_REMOVE });
					}
				}
				ApplyDeviceKeys(txns);
			}
		}

		public void SCU_CircleMembersManage(GenericMemberManage dto)
		{
			try
			{
				ChangeCircleSettings(EH.MethodName("SCU_CircleMembersManage"), true, () => ApplyCircleMembers(dto));
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}
		}

		public void SCU_MasterProfileDeviceManage(GenericMemberManage dto)
		{
			try
			{
				ChangeCircleSettings(EH.MethodName("SCU_MasterProfileDeviceManage"), true, () => ApplyDevices(dto));
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}
		}

		/// <summary>
		/// Members are the profiles whose SYS.{id}.MPF file is in the circle and who are not marked
		/// removed in the roster.
		/// </summary>
		public List<MasterProfileSettings> GetJoinedMembers()
		{
			var retv = new List<MasterProfileSettings>();
			try
			{
				var sysFolder = PaConverters.GetSysFolderForCircleOrTopic(m_host, string.Empty);
				if (Directory.Exists(sysFolder))
				{
					foreach (var mpfFile in Directory.GetFiles(sysFolder, "SYS.*.MPF"))
					{
						var mpfID = Path.GetFileName(mpfFile).Split('.')[1];
						if (IsRemoved(mpfID)) continue;

						var mpf = m_host.PeerCache.GetMasterProfileByID(mpfID);
						if (mpf != null) retv.Add(mpf);
					}
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}
			return retv;
		}

		/// <summary>
		/// Fires the host's removed event (once) when this device, or unless deviceOnly its member,
		/// is marked removed in the roster.
		/// </summary>
		public void CheckIfLocalDeviceOrMPFIsRemoved(bool fireRemovedEvent, bool deviceOnly)
		{
			try
			{
				bool removed = IsRemoved(FendaDorConfig.DeviceProfileID) || (!deviceOnly && IsRemoved(m_host.GetMasterID()));
				if (removed)
				{
					log.InfoFormat("{0} this device or its member was removed from circle {1}", EH.MethodName("CheckIfLocalDeviceOrMPFIsRemoved"), m_host.AppID);
					if (fireRemovedEvent && !m_removedEventFired)
					{
						m_removedEventFired = true;
						m_host.FireRemovedEvent();
					}
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}
		}

		/// <summary>
		/// A removal message naming this device or its member is applied at once (before the
		/// first PVM sync lets messages through), then the removal check runs unless deferred.
		/// </summary>
		public void CheckForRemovedJustNow(MessageWithUserID msg)
		{
			try
			{
				if (msg.Encrypted) return;
				if (msg.MsgType != (int)MessageTypes.CircleMembersManage && msg.MsgType != (int)MessageTypes.MasterProfileDeviceManage) return;

				var dto = JsonConvert.DeserializeObject<GenericMemberManage>(msg.AdditionalDataJson);
				if (dto == null || dto.MemberIds == null || dto.NewStatus != MemberJoinStatus.Member_Removed) return;

				var myIDs = new List<string>() { FendaDorConfig.DeviceProfileID, m_host.GetMasterID() };
				if (!dto.MemberIds.Any(qry => myIDs.Contains(qry, true))) return;

				log.InfoFormat("{0} removal of this device or member in msg {1}", EH.MethodName("CheckForRemovedJustNow"), msg.MsgID);
				if (msg.MsgType == (int)MessageTypes.CircleMembersManage)
					ChangeCircleSettings(EH.MethodName("CheckForRemovedJustNow"), false, () => ApplyCircleMembers(dto));
				else
					ChangeCircleSettings(EH.MethodName("CheckForRemovedJustNow"), false, () => ApplyDevices(dto));

				if (!DeferProfileKickoutDetection)
				{
					CheckIfLocalDeviceOrMPFIsRemoved(true, false);
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg.MsgID, false));
			}
		}

		#endregion

		#region messages from peers

		/// <summary>
		/// Applies a settings transaction another device sent (its JSON is in AdditionalDataJson)
		/// and saves it locally; the sender publishes the file itself. This device's own messages
		/// were applied when sent.
		/// </summary>
		public void HandleIncomingMessage(MessageWithUserID msg)
		{
			try
			{
				if (msg.Encrypted || msg.UserID.EqualsInsensitive(FendaDorConfig.DeviceProfileID)) return;

				var reason = EH.MethodName("HandleIncomingMessage");
				switch ((MessageTypes)msg.MsgType)
				{
					case MessageTypes.CircleAddUpdate:
						var appSettings = JsonConvert.DeserializeObject<AppSettings>(msg.AdditionalDataJson);
						ChangeCircleSettings(reason, false, () => ApplyCircleSettings(appSettings));
						break;
					case MessageTypes.ChannelAddUpdate:
						var privateSettings = JsonConvert.DeserializeObject<TopicPrivateSettings>(msg.AdditionalDataJson);
						using (new PaMutex(ChannelSettingsContainerMutexName(m_host.AppID), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
						{
							SaveContainer(ApplyPrivateSettings(privateSettings));
						}
						TopicMergedSettings.ClearTopicMergedSettingsCache();
						break;
					case MessageTypes.ChannelMembersManage:
						var topicMembers = JsonConvert.DeserializeObject<TopicMemberManage>(msg.AdditionalDataJson);
						ChangeCircleSettings(reason, false, () => ApplyTopicMembers(topicMembers));
						break;
					case MessageTypes.CircleMembersManage:
						var circleMembers = JsonConvert.DeserializeObject<GenericMemberManage>(msg.AdditionalDataJson);
						ChangeCircleSettings(reason, false, () => ApplyCircleMembers(circleMembers));
						break;
					case MessageTypes.MasterProfileDeviceManage:
						var devices = JsonConvert.DeserializeObject<GenericMemberManage>(msg.AdditionalDataJson);
						ChangeCircleSettings(reason, false, () => ApplyDevices(devices));
						break;
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg.MsgID, false));
			}
		}

		#endregion

		#region invites

		/// <summary>
		/// Adds (or replaces, by InviteID) a copy of the invite in the registry, or removes it, and
		/// publishes the circle's settings. The copy carries this circle's ID and name.
		/// </summary>
		public void SCU_UpdateCloudInviteRegistry(dtoInvite invite, bool remove, ref dtoResult result)
		{
			try
			{
				var copy = invite.DeepClone();
				bool saved = ChangeCircleSettings(EH.MethodName("SCU_UpdateCloudInviteRegistry"), true, () =>
				{
					CircleSettingsContainer.InviteRegistry.RemoveAll(qry => qry.InviteID.EqualsInsensitive(invite.InviteID));
					if (!remove)
					{
						if (copy.CircleID.IsNullEmpty()) copy.CircleID = m_host.AppID;
						if (copy.CircleName.IsNullEmpty()) copy.CircleName = CircleSettingsContainer.CircleSettings.DisplayName;
						CircleSettingsContainer.InviteRegistry.Add(copy);
					}
					CircleSettingsContainer.GroomOldInvites();
				});
				if (saved)
				{
					if (!remove)
					{
						invite.CircleID = copy.CircleID;
						invite.CircleName = copy.CircleName;
					}
					result.Succeeded();
				}
				else
				{
					result.Failed("Unable to save the invite registry.");
				}
			}
			catch (Exception ex)
			{
				Logging.LogExceptionSetErrorMessage(log, result, ex, "Unable to update the invite registry: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Marks the registry's entry for the invite completed and publishes the circle's settings;
		/// false when the invite is not in the registry or the save failed.
		/// </summary>
		public bool SCU_MarkInviteCompleteCloudUpdate(dtoInvite invite)
		{
			bool retv = false;
			try
			{
				bool found = false;
				var marked = new List<dtoInvite>();
				bool saved = ChangeCircleSettings(EH.MethodName("SCU_MarkInviteCompleteCloudUpdate"), true, () =>
				{
					foreach (var entry in CircleSettingsContainer.InviteRegistry.Where(qry => qry.InviteID.EqualsInsensitive(invite.InviteID)))
					{
						if (!entry.Completed) marked.Add(entry);
						entry.Completed = true;
						found = true;
					}
				});
				// unsaved, the entries stay as they are on disk, so the job is tried again
				if (!saved) marked.ForEach(entry => entry.Completed = false);
				retv = found && saved;
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => invite.InviteID, false));
			}
			return retv;
		}

		#endregion

		#region profile, groups, ACLs

		/// <summary>
		/// Applies the set fields of mpf (a blank profile from the UI) to this user's profile file,
		/// saves it, updates the peer cache and publishes the file.
		/// </summary>
		public bool SCU_UploadNewMasterProfile(MasterProfileSettings mpf)
		{
			bool retv = false;
			try
			{
				var mine = MasterProfileSettings.GetMasterProfileSettingsForThisDevice(m_host, m_host.GetMasterID());
				if (mpf.MasterProfileDisplayName != null) mine.MasterProfileDisplayName = mpf.MasterProfileDisplayName;
				if (mpf.MasterProfileUserName != null) mine.MasterProfileUserName = mpf.MasterProfileUserName;
				if (mpf.MasterProfileEmail != null) mine.MasterProfileEmail = mpf.MasterProfileEmail;
				if (mpf.MasterProfilePhone != null) mine.MasterProfilePhone = mpf.MasterProfilePhone;
				if (mpf.MasterProfileLocation != null) mine.MasterProfileLocation = mpf.MasterProfileLocation;
				if (mpf.MasterProfileImageThumbnailBase64 != null)
				{
					mine.MasterProfileImageThumbnailBase64 = mpf.MasterProfileImageThumbnailBase64;
					mine.MasterProfileImageThumbnailBase64_MD5 = mpf.MasterProfileImageThumbnailBase64_MD5;
				}
				if (mpf.ExtendedProperties != null)
				{
					mine.InitExtendedProperties();
					foreach (var kvp in mpf.ExtendedProperties)
					{
						mine.ExtendedProperties[kvp.Key] = kvp.Value;
					}
				}
				mine.DateLastWrittenUTC = G.TimeFix.UtcNow;
				mine.Save();
				m_host.PeerCache.UpdateMPF(mine);

				m_host.FileMapManager.RecordPrivateFile(string.Empty, mine.GetJsonFilePath(), fullFeatureAttachment: false, userCircleAttachment: false, revisionable: false, localStoreAsCloudName: false, optionalDoNotEncryptOutbound: false);
				m_host.FileMapManager.DoFileSyncSoon(EH.MethodName("SCU_UploadNewMasterProfile"), true);
				retv = true;
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}
			return retv;
		}

		public Dictionary<string, PaGroupInfo> GetCirclePaGroupCopy()
		{
			using (new PaMutex(ChannelSettingsContainerMutexName(m_host.AppID), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
			{
				return new Dictionary<string, PaGroupInfo>(CircleSettingsContainer.CirclePaGroups.DeepClone(), StringComparer.CurrentCultureIgnoreCase);
			}
		}

		/// <summary>
		/// A copy of the circle's ACLs, keyed by context ID (the host, its topics and objects all
		/// live in that one map), or null when the circle has none.
		/// </summary>
		public Dictionary<string, SecuritySettingsForContext> GetSecuritySettingsCopy(string hostID, string channelID)
		{
			using (new PaMutex(ChannelSettingsContainerMutexName(m_host.AppID), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
			{
				var acl = CircleSettingsContainer.SecurityACL;
				if (acl == null) return null;
				return new Dictionary<string, SecuritySettingsForContext>(acl.DeepClone(), StringComparer.CurrentCultureIgnoreCase);
			}
		}

		#endregion
	}

	/// <summary>
	/// Join status of a circle member (master profile) or of one of its devices.
	/// </summary>
	public enum MemberJoinStatus
	{
		Member_Indeterminate = 0,
		Member_Joined = 1,
		Member_Removed = 2,
	}

	/// <summary>
	/// What a membership or device-key transaction does.
	/// </summary>
	public enum MemberManageAction
	{
		NONE = 0,
		MEMBER_ADD = 1,
		MEMBER_REMOVE = 2,
	}

	/// <summary>
	/// Join status of one member or device of the circle, kept in
	/// SharedCircleSettingsContainer.MemberRoster.
	/// </summary>
	[Serializable]
	public class MemberJoinStatusEntry
	{
		public string MemberID = string.Empty;
		public MemberJoinStatus JoinStatus = MemberJoinStatus.Member_Indeterminate;
		public DateTime DateChangedUTC = DateTime.MinValue;

		public override string ToString()
		{
			return string.Format("{0} MemberID:{1} JoinStatus:{2} DateChangedUTC:{3}", this.GetType().Name, MemberID, JoinStatus, DateChangedUTC);
		}
	}

	/// <summary>
	/// Kind of topic; stored as an int in TopicPublicSettings.TopicType (JSON "ChannelType"),
	/// whose default is NormalTopic.
	/// </summary>
	public enum TopicType
	{
		NormalTopic = 1,
	}

	/// <summary>
	/// Kind of circle; stored as an int in AppSettings.CircleType.
	/// </summary>
	public enum CircleTypeEnums
	{
		Standard = 0,
	}

	/// <summary>
	/// Shared details of one file (BaseSharedSettings.FileDetails, keyed by file name).
	/// </summary>
	[Serializable]
	public class SharedFileDetails
	{
	}
}
