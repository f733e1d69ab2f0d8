/*
 * Holds a map of file details keyed by name, plus a topic-level container that adds a topic ID, a
 * format revision and the topic's private settings. GetDefault builds a new topic container with
 * the current format revision, an empty file map and default private settings.
 */
using System;
using System.Collections.Generic;

namespace NorneVio
{
	[Serializable]
	public class SharedTopicSettingsContainer : BaseSharedSettings
	{
		IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }
		static IPALog m_log = null;

		public static int FORMAT_CURRENT_VERSION = 1;
		public TopicPrivateSettings PrivateSettings = new TopicPrivateSettings();

		/// <summary>
		/// In JSON this field is written and read under the key "ChannelID", so files already saved
		/// depend on that attribute name.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ChannelID")]
		public string TopicID = string.Empty;

		public static SharedTopicSettingsContainer GetDefault(string topicID)
		{
			SharedTopicSettingsContainer ret = new SharedTopicSettingsContainer();
			ret.TopicID = topicID;
			ret.FormatRevision = FORMAT_CURRENT_VERSION;
			// Same culture-aware, case-insensitive comparer as the field initializer, so
			// "Report.TXT" and "report.txt" map to one entry.
			ret.FileDetails = new Dictionary<string, SharedFileDetails>(StringComparer.CurrentCultureIgnoreCase);
			ret.PrivateSettings = TopicPrivateSettings.GetDefault(topicID);
			return ret;
		}
	}


	[Serializable]
	public class BaseSharedSettings : BaseDataFile, IBaseDataFile
	{
		IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }
		static IPALog m_log = null;

		public Dictionary<string, SharedFileDetails> FileDetails = new Dictionary<string, SharedFileDetails>(StringComparer.CurrentCultureIgnoreCase);

	}
}
