using System;
using System.Collections.Generic;

namespace NorneVio
{
	/// <summary>
	/// Private settings of one topic (name, description, creation date). They travel in the topic's
	/// own shared settings file, which is encrypted with the topic key, so only members read them.
	/// Pair of TopicPublicSettings.
	/// </summary>
	[Serializable]
	public class TopicPrivateSettings
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public DateTime TopicCreateDateUtc { get; set; }

		public TopicPrivateSettings()
		{
			ID = string.Empty;
			Name = string.Empty;
			Description = string.Empty;
			TopicCreateDateUtc = G.TimeFix.UtcNow;
		}

		/// <summary>
		/// Name, Description and ID are null, so an update built from it carries only the fields
		/// a caller sets; TopicCreateDateUtc is DateTime.MinValue, which means "not set".
		/// </summary>
		public static TopicPrivateSettings GetBlank()
		{
			var blank = new TopicPrivateSettings();
			blank.ID = null;
			blank.Name = null;
			blank.Description = null;
			blank.TopicCreateDateUtc = DateTime.MinValue;
			return blank;
		}

		public static TopicPrivateSettings GetDefault(string topicID)
		{
			var ret = new TopicPrivateSettings();
			ret.ID = topicID;
			return ret;
		}

		public override string ToString()
		{
			return string.Format("TopicPrivateSettings =>{0}<= ID:{1}", Name, ID);
		}
	}
}
