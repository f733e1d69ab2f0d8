/*
 * Combines a topic's public settings with its private settings from the host into one object, and
 * caches one such object per topic and host. The constructor deep-clones the public part and,
 * while holding the channel settings mutex, finds and clones the matching private part.
 * GetTopicMergedSettingsOptimized serves cached instances and builds missing ones, while
 * ClearTopicMergedSettingsCache drops them all. The other methods derive a membership hash, a
 * missing-key check and a name from the merged data.
 */
using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NorneVio
{
	[Serializable]
	public class TopicMergedSettings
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

		private static Dictionary<string, TopicMergedSettings> m_cache = new Dictionary<string, TopicMergedSettings>(StringComparer.CurrentCultureIgnoreCase);
		private static long m_cacheHits = 0;

		public TopicPublicSettings PublicSettings = null;
		public TopicPrivateSettings PrivateSettings = null;
		/// <summary>
		/// A deleted topic gets a placeholder with an empty name. A live topic whose private
		/// settings are not found leaves PrivateSettings null, which GetNameSafe and ToString both
		/// tolerate.
		/// </summary>
		public TopicMergedSettings(TopicPublicSettings pub, FendaDorHost host)
		{
			PublicSettings = pub.DeepClone();

			if(pub.IsDeleted.NullSafeToBool())
			{
				// Just make the name empty...
				PrivateSettings = new TopicPrivateSettings()
				{
					ID = pub.ID,
					Name = string.Empty
				};
			}
			else
			{
				// We are going to access the member variables in the private host, so grab a mutex...
				// ReSharper disable once UseObjectOrCollectionInitializer
				using (var mtx = new PaMutex(SharedSettingManager.ChannelSettingsContainerMutexName(host.AppID), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
				{
					// TopicID is matched ignoring case, and the first match is taken.
					var priv = host.SoMgr.ChannelSettingsContainer.Values
						.Where(qry => qry.TopicID.ToLower() == pub.ID.ToLower()).FirstOrDefault();

					if (priv != null)
					{
						PrivateSettings = priv.PrivateSettings.DeepClone();
					}
					else
					{
						// We have not always had this container - only log if the topic was created more than recently...

						if (!PublicSettings.IsNewTopic() && PublicSettings.IsPublicTopic.NullSafeToBool())
						{
							// This log is noisy after Aug 2018 (because this is the other side of #3010), so lowering to warning...
							log.WarnFormat("Could not load private settings for public aged channel {0}", pub.ID, EH.GetCallingMethodNames());
						}
					}
				}
			}
		}

		/// <summary>
		/// The cache key ignores content, so once a topic has been built, later changes to its
		/// public or private settings are not seen until ClearTopicMergedSettingsCache runs; within
		/// this class that is the only removal. If two threads miss at the same time, each may
		/// build an object, and the last write wins.
		/// </summary>
		internal static TopicMergedSettings GetTopicMergedSettingsOptimized(TopicPublicSettings channel, FendaDorHost host)
		{
			TopicMergedSettings retv = null;

			try
			{
				var key = GetCms_CacheKey(channel, host);
				bool found = false;

				lock (m_cache)
				{
					found = m_cache.TryGetValue(key, out retv);
					if (found) m_cacheHits++;
				}

				if (found)
				{
					// m_cacheHits is read outside the lock, so the log every thousandth hit is
					// approximate.
					if (m_cacheHits % 1000 == 0) log.InfoFormat("{0} got cache hit #{1}", new System.Diagnostics.StackFrame().GetMethod().Name, m_cacheHits);
				}
				else
				{
					retv = new TopicMergedSettings(channel, host);
					lock (m_cache)
					{
						m_cache[key] = retv;
					}
				}

			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}

			if (retv == null) EH.StdLog("Should never have null", log);

			return retv;
		}

		internal static void ClearTopicMergedSettingsCache()
		{
			try
			{
				log.InfoFormat("{0} is clearing its cache", new System.Diagnostics.StackFrame().GetMethod().Name);
				lock (m_cache)
				{
					m_cache.Clear();
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}
		}

		private static string GetCms_CacheKey(TopicPublicSettings channel, FendaDorHost host)
		{
			return string.Format("{0}-{1}", channel.ID, host.AppID);
		}

		/// <summary>
		/// Concatenates each member's sorted device profile ids, in member list order with no
		/// separator between members, then appends the sorted member ids joined by dashes, and
		/// hashes the result. For example, members [B, A], with B holding d2 and d1 and A holding
		/// d3, give d1-d2d3A-B. Members that cannot be resolved add nothing, and any exception
		/// returns an empty string.
		/// </summary>
		public string GetHashOfTotalDeviceProfileState(FendaDorHost host)
		{
			string retv = string.Empty;

			try
			{
				var sb = new StringBuilder(2048);

				foreach (var mpfId in PublicSettings.MembersMasterProfileIDs)
				{
					var mpf = host.PeerCache.GetMasterProfileByID(mpfId);
					if (mpf != null)
					{
						var dpf = mpf.MasterProfileDeviceProfiles.OrderBy(qry => qry.DeviceProfileID)
											.Select(qry => qry.DeviceProfileID).ToList();
						sb.Append(string.Join("-", dpf));
					}
				}

				var strArr = PublicSettings.MembersMasterProfileIDs.OrderBy(qry2 => qry2).ToList().ToArray();
				sb.Append(string.Join("-", strArr));

				retv = HashCrc32.GetMD5ForString(sb.ToString());
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}

			return retv;
		}

		/// <summary>
		/// True only for a topic explicitly marked non-public whose DeviceAESKeys lacks the device;
		/// a null IsPublicTopic or a public topic gives false.
		/// </summary>
		public bool IsTopicAESKeyMissingForDeviceId(string deviceId)
		{
			bool retv = false;

			if (PublicSettings.IsPublicTopic.HasValue)
			{
				if(!PublicSettings.IsPublicTopic.NullSafeToBool())
				{
					// private topic...
					if(!PublicSettings.DeviceAESKeys.ContainsKey(deviceId))
					{
						retv = true;

						log.InfoFormat("#2398 {0} found a missing DeviceAESKey for topic {1}", EH.MethodName(), PublicSettings.ID);
					}
				}
			}
			
			return retv;
		}

		public string ID
		{
			get
			{
				return PublicSettings.ID;
			}
		}

		public override string ToString()
		{
			return string.Format("{0}\r\n\r\n{1}",
				PublicSettings.NullSafeToString(),
				PrivateSettings.NullSafeToString());
		}

		internal string GetNameSafe()
		{
			string retv = PaConstants.Client.UNKNOWN;

			try
			{
				if(PrivateSettings != null)
				{
					retv = PrivateSettings.Name.NullSafeToString();
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}

			return retv;
		}
    }
}
