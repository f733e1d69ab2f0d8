/*
 * Serializable record tying a principal to its device IDs and to string-keyed notification
 * settings; ToString shows only the principal.
 */
using System;
using System.Collections.Generic;

namespace NorneVio
{
    [Serializable]
	public class NotificationSettingsForPrincipal
	{
		public Dictionary<string, NotificationSettingsForContext> NotificationSettings { get; set; }
		public List<string> DeviceIDs { get; set; }
		public string PrincipalID { get; set; }

		public override string ToString()
		{
			return string.Format("PrincipalID:{0}", PrincipalID);
		}
	}
}
