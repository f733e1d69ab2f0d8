using MessagesPCL;
using System;
using System.Collections.Generic;

namespace NorneVio
{
	/// <summary>
	/// ACL of one context (circle, topic or object), kept in SharedCircleSettingsContainer.SecurityACL
	/// keyed by the context ID. The t_ properties are filled in by the reader and never written
	/// to the settings file.
	/// </summary>
	[Serializable]
	public class SecuritySettingsForContext
	{
		public List<SecurityACE> SecurityACEs { get; set; }
		public string CreatorOwnerID { get; set; }
		public string t_ContextID { get; set; }
		public string t_ContextType { get; set; }

		public SecuritySettingsForContext()
		{
			SecurityACEs = new List<SecurityACE>();
			CreatorOwnerID = string.Empty;
			t_ContextID = string.Empty;
			t_ContextType = string.Empty;
		}

		/// <summary>
		/// Everyone gets full control; used for a host that has no ACL of its own.
		/// </summary>
		public static SecuritySettingsForContext GetPermissiveACL()
		{
			var retv = new SecuritySettingsForContext();
			var ace = new SecurityACE();
			ace.PrincipalID = SecuritySpecialPrincipal.EVERYONE_ID;
			ace.PermissionsGranted.Add(SecPermission.SecPerm_FullControl);
			retv.SecurityACEs.Add(ace);
			return retv;
		}
	}

	/// <summary>
	/// Permissions granted by an ACE (SecurityACE.PermissionsGranted); FullControl covers all.
	/// </summary>
	public enum SecPermission
	{
		[StringValue("Full control")]
		SecPerm_FullControl = 1,

		[StringValue("Read")]
		SecPerm_Read = 2,

		[StringValue("Write")]
		SecPerm_Write = 3,
	}

	/// <summary>
	/// An object that carries an ACL.
	/// </summary>
	public interface ISecurable
	{
	}
}
