/*
 * Adds a circle's shared settings on top of the base file map: topic settings keyed by ID, circle
 * app settings, groups, an access list, a custom profile schema, the invite registry and the
 * member roster. GroomOldInvites removes invites older than 30 days and logs how many it removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace NorneVio
{
	[Serializable]
	public class SharedCircleSettingsContainer : BaseSharedSettings, ISecurable
	{
		IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }
		static IPALog m_log = null;

		/// <summary>
		/// Keyed by topic ID and compared without regard to case under the current culture.
		/// </summary>
		public Dictionary<string, TopicPublicSettings> Channels = new Dictionary<string, TopicPublicSettings>(StringComparer.CurrentCultureIgnoreCase);
		public AppSettings CircleSettings = new AppSettings();
		public Dictionary<string, PaGroupInfo> CirclePaGroups = new Dictionary<string, PaGroupInfo>(StringComparer.CurrentCultureIgnoreCase);

		/// <summary>
		/// Null until it is assigned or loaded.
		/// </summary>
		public Dictionary<string, SecuritySettingsForContext> SecurityACL { get; set; }

		//This is a strawman for profile properties with a well defined schema for a particular circle, a topic will be an instantiation
		public UserProfileCustomSchema CircleUserProfileCustomSchema { get; set; }

		internal void FixupLegacySettings()
		{
		}

		public List<dtoInvite> InviteRegistry = new List<dtoInvite>();
		public List<MemberJoinStatusEntry> MemberRoster = new List<MemberJoinStatusEntry>();

		internal void GroomOldInvites()
		{
			try
			{
				// The cutoff is the current UTC time minus 30 days. For example, an invite created
				// 31 days ago is removed and one created 29 days ago is kept.
				DateTime dateThreshold = DateTime.UtcNow.Subtract(new TimeSpan(30, 0, 0, 0));
				var invitesToGroom = InviteRegistry.Where(qry => qry.DateCreatedUTC < dateThreshold).ToList();
				if (invitesToGroom.Count > 0)
				{
					// The log line names the calling method, read from the stack, and shows the
					// cutoff as a local long date.
					log.InfoFormat("{0} is removing {1} old invites that predate {2}", new StackFrame().GetMethod().Name, invitesToGroom.Count, dateThreshold.ToLocalTime().ToLongDateString());
					InviteRegistry.RemoveAll(p => p.DateCreatedUTC < dateThreshold);
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown.
				EH.StdLogException(log, ex);
			}
		}

	}
}
