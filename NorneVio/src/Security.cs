/*
 * Decides whether the current user holds a set of permissions in a circle, channel or folder,
 * using lists of entries that grant permissions to principals. DemandSecurity fetches the nearest
 * list through GetACLForContextOrMaybeAncestor, which walks from folder to channel to circle. It
 * then subtracts whatever the entries for the user, their groups and the special Everyone and
 * Owner principals grant. GetACEforDeviceId picks the one circle-level entry that applies to a
 * device.
 */
using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio
{
    [Serializable]
	public class SecurityPermissionInfo
	{
		public SecPermission SecurityPermissionID { get; set; }
		public string SecurityPermission_Display { get; set; }
		public bool SecurityPermissionGranted { get; set; }
	}

	public class SecurityCommon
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

		/// <summary>
		/// Returns true only when every required permission is granted; a missing host, a null ACL
		/// or any exception gives false. For example, requiring A and B, where the Everyone entry
		/// grants A and a group entry grants B, empties the set at the second entry and returns
		/// true. An empty required list with a found ACL returns true.
		/// </summary>
		public static bool DemandSecurity(string hostId, string channelId, PaObjectType ctxType, string ctxId, List<SecPermission> requiredPermissions)
		{
			bool retv = false;
			string permsForLog = string.Empty;
			// Nov 2018 - I hate nulls and we know ALL users should be in group everyone, so lets not always call with usersGroupId

			try
			{
				permsForLog = string.Join(",", requiredPermissions);

				var acl = SecurityCommon.GetACLForContextOrMaybeAncestor(hostId, channelId, ctxType, ctxId, true);
				if (acl != null)
				{
					var host = PaConverters.GetFendadorHostByID(hostId);
					if (host == null)
					{
						log.WarnFormat("{0} could not find host {1}", new System.Diagnostics.StackFrame().GetMethod().Name, hostId);
					}
					else
					{
						var mpfId = host.PeerCache.GetMasterProfileCurrentUser().MasterProfileID;

						var groupIdsInterested = new List<string>() { mpfId };	// Nov 2018 - add all the system principals to the list we are interested in

						groupIdsInterested.AddRange(host.PaGroupCache.GetGroupIdsByMasterProfileId(mpfId));

						groupIdsInterested.AddRange(AddSpecialPrincipalIds(host, channelId, mpfId, acl.CreatorOwnerID));
						
						// Entries are scanned in list order and the scan stops once nothing is
						// left to grant; grants only subtract from the set, and no entry can deny.
						foreach (var entry in acl.SecurityACEs)
						{
							if (groupIdsInterested.Contains(entry.PrincipalID, true))
							{
								// Is the permission we are looking for in the permissions granted?
								if (entry.PermissionsGranted.Contains(SecPermission.SecPerm_FullControl))
								{
									// Full control satisfies everything at once. Clear empties the
									// list object the caller passed in, unless an earlier matching
									// entry already replaced it with a new list from Except.
									requiredPermissions.Clear();
									break;
								}

								log.DebugFormat("{0} reqPerms are {1} before", new System.Diagnostics.StackFrame().GetMethod().Name, requiredPermissions.Count);
								// Except produces a new list without duplicates, so from here on
								// the caller's list is no longer touched.
								requiredPermissions = requiredPermissions.Except(entry.PermissionsGranted).ToList();
								log.DebugFormat("{0} reqPerms are {1} after", new System.Diagnostics.StackFrame().GetMethod().Name, requiredPermissions.Count);

								if (requiredPermissions.Count == 0)
								{
									break;
								}
							}
						}

						// The only way we will fail to have permission is if we still have items in the security ACL
						retv = requiredPermissions.Count == 0;
					}
				}
			}
			catch (Exception ex)
			{
				// retv stays false here; a null requiredPermissions fails in string.Join and ends
				// up in this handler.
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => permsForLog, false));
			}

			log.DebugFormat("{0} returning {1}", new System.Diagnostics.StackFrame().GetMethod().Name, retv);
			return retv;
		}


		/// <summary>
		/// Everyone is always added; Owner is added only when the ACL's creator owner equals the
		/// user's master profile id, as compared by EqualsInsensitive.
		/// </summary>
		private static List<string> AddSpecialPrincipalIds(FendaDorHost host, string channelId, string mpfId, string creatorOwnerID)
		{
			var groupIdsInterested = new List<string>();

			// EVERYONE is always allowed, given that it is the first ACL entry
			groupIdsInterested.Add(SecuritySpecialPrincipal.EVERYONE_ID);

			if (creatorOwnerID.EqualsInsensitive(mpfId))
			{
				groupIdsInterested.Add(SecuritySpecialPrincipal.OWNER_ID);
			}

			return groupIdsInterested;
		}

		/// <summary>
		/// This non-recursive lookup never returns null: a missing host, a bad context type or a
		/// level with no entry all yield an empty ACL stamped with the requested id and type.
		/// </summary>
		public static SecuritySettingsForContext GetACLForExactContext(string hostId, string channelId, PaObjectType contextType, string contextID)
		{
			var retv = GetACLForContextOrMaybeAncestor(hostId, channelId, contextType, contextID, recurseIfNotFound: false);

			if (retv == null)
			{
				// Means nothing distinct found at that level, thus it inherits everything from above - but we need to indicate it's ID and context
				retv = new SecuritySettingsForContext();
				retv.t_ContextID = contextID;
				retv.t_ContextType = contextType.GetStringValue();
			}

			return retv;
		}

		/// <summary>
		/// Resolves the ACL for a context, walking up when allowed. For example, folder F in
		/// channel C with no entry for F recurses with C as both channel and context; with no entry
		/// for C either, it recurses to the circle keyed by hostId, and the circle falls back to
		/// GetPermissiveACL. With recurseIfNotFound false, a miss returns null.
		/// </summary>
		public static SecuritySettingsForContext GetACLForContextOrMaybeAncestor(string hostId, string channelId, PaObjectType contextType, string contextID, bool recurseIfNotFound = true)
		{
			SecuritySettingsForContext retv = null;
			try
			{
				log.DebugFormat("{0}-{1}  channel:{2} ctxType:{3} ctxId:{4}", new System.Diagnostics.StackFrame().GetMethod().Name, hostId, channelId, contextType, contextID);
				var host = PaConverters.GetFendadorHostByID(hostId);
				if (host == null)
				{
					log.WarnFormat("{0} could not find host {1}", new System.Diagnostics.StackFrame().GetMethod().Name, hostId);
				}
				else
				{
					if (contextType == PaObjectType.ContextCircle)
					{
						var ctxt = host.SoMgr.GetSecuritySettingsCopy(hostId, string.Empty);
						if (ctxt != null)
						{
							// Create a copy to avoid violating the "contract"
							ctxt.TryGetValue(hostId, out retv);
						}
						if (retv == null)
						{
							retv = SecuritySettingsForContext.GetPermissiveACL();   // Every single host has an ACL if they are permitted
						}
																				// else something went badly wrong.  Retv may well be null here
																				// if we dont have one
					}
					else if (contextType == PaObjectType.ContextChannel || contextType == PaObjectType.ContextFolder)
					{
						// Inefficiency #1,  only return this ACL if the ctxid is blank - else get anchestor again!!
						var ctxt = host.SoMgr.GetSecuritySettingsCopy(hostId, channelId);

						if (ctxt == null)
						{
							// With no settings stored for this channel at all, the lookup goes
							// straight to the circle and passes the caller's recursion flag on.
							if (recurseIfNotFound) retv = GetACLForContextOrMaybeAncestor(hostId, string.Empty, PaObjectType.ContextCircle, hostId, recurseIfNotFound);
						}
						else
						{

							if (contextID.IsNullEmpty())
							{
								// Inefficiency #2, assume that this means for applying ACE entries to the channel itself
								// and thus dont recurse, just get the parent
								EH.StdLog("Programmer error, should always have a contextID", log,
									contextVars: new object[] { ReflectionHelper.PrintNameVal(() => channelId, false), ReflectionHelper.PrintNameVal(() => contextType, false) });
								// It retries with channelId as the context id, but only when
								// recursion is allowed and a channel id exists; otherwise the
								// result stays null.
								if(recurseIfNotFound && channelId.NotNullEmpty()) retv = GetACLForContextOrMaybeAncestor(hostId, channelId, PaObjectType.ContextChannel, channelId, true);
							}
							else
							{
								ctxt.TryGetValue(contextID, out retv);

								if (retv != null)
								{
									log.DebugFormat("{0} found a matching ACL for ctxID:{1}  ctxType:{2}", new System.Diagnostics.StackFrame().GetMethod().Name, contextID, contextType);
									// we have a match!
								}
								else
								{
									if (recurseIfNotFound)
									{
										// Programmer to check again, cant find an ACL for myself, maybe I have a distinct parent folder other than the channel?
										if (contextID.EqualsInsensitive(channelId))
										{
											// A channel without its own entry goes to the circle.
											// Any other id is treated as a folder and goes
											// straight to its channel, so no intermediate folder
											// is checked.
											retv = GetACLForContextOrMaybeAncestor(hostId, string.Empty, PaObjectType.ContextCircle, hostId);
										}
										else
										{
											retv = GetACLForContextOrMaybeAncestor(hostId, channelId, PaObjectType.ContextChannel, channelId);
										}
									}
								}
							}
							if (retv == null & recurseIfNotFound)
							{
								EH.StdLog("Programmer recursion error - at this point we should ALWAYS have an ACL. Wake up Morgan.", log,
									contextVars: new object[] { ReflectionHelper.PrintNameVal(() => contextType, false), ReflectionHelper.PrintNameVal(() => channelId, false), ReflectionHelper.PrintNameVal(() => contextID, false) });
							}
						}
					}
					else
					{
						EH.StdLog("Bad context type passed", log, contextVars: new object[] { ReflectionHelper.PrintNameVal(() => contextID, false), ReflectionHelper.PrintNameVal(() => contextType, false) });
					}
					// Stamping happens at every level of the recursion, and the outermost call
					// stamps last, so the caller sees its own requested id and type even when the
					// ACL came from an ancestor.
					if (retv != null)
					{
						retv.t_ContextID = contextID;
						retv.t_ContextType = contextType.GetStringValue();
					}
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => contextType, false), ReflectionHelper.PrintNameVal(() => contextID, false));
			}
			return retv;
		}

		/// <summary>
		/// Returns the entry naming the device's master profile, or else the Everyone entry. If
		/// that profile is the circle's creator owner, the Owner entry replaces either one, even
		/// when no Owner entry exists. An unknown host or device gives null.
		/// </summary>
		public static SecurityACE GetACEforDeviceId(string hostId, string deviceId)
		{
			var host = PaConverters.GetFendadorHostByID(hostId);
			if (host == null)
			{
				log.ErrorFormat("{0} could not find host {1}", new System.Diagnostics.StackFrame().GetMethod().Name, hostId);
				return null;
			}

			// The circle lookup is keyed by its hostId argument, so the host's AppID is passed
			// here; the empty context id is what gets stamped on the result.
			var ctxACL = GetACLForContextOrMaybeAncestor(host.AppID, "", PaObjectType.ContextCircle, "");

			SecurityACE retv = null;

			SecurityACE secACEEveryone = null;
			SecurityACE secACEOwner = null;

			string mpfDevice = host.PeerCache.GetMasterProfileForDeviceID(deviceId)?.MasterProfileID;
			if (mpfDevice == null) return null;

			foreach (var ace in ctxACL.SecurityACEs)
			{
				// Both sides are lowercased before comparing; the loop stops at a direct match, so
				// Everyone or Owner entries after it are not recorded.
				if (ace.PrincipalID.ToLower() == mpfDevice.ToLower())		// OK to compare ID to mpfDevice - should be same size.
				{															// No need to look at Topic membership since that would yield a deviceID directly, not MPF
					retv = ace;
					break;
				}
				else if (ace.PrincipalID.ToLower() == SecuritySpecialPrincipal.EVERYONE_ID.ToLower())
				{
					secACEEveryone = ace;					
				}
				else if (ace.PrincipalID.ToLower() == SecuritySpecialPrincipal.OWNER_ID.ToLower())
				{
					secACEOwner = ace;
				}
			}

			if (retv == null) retv = secACEEveryone;

			if(ctxACL.CreatorOwnerID.EqualsInsensitive(mpfDevice)) retv = secACEOwner;

			return retv;
		}
	}

    [Serializable]
	public class SecurityACE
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

		public string PrincipalID { get; set; }
		public string PrincipalType { get; set; }
		public string t_PrincipalDisplayName { get; set; }
		public List<SecPermission> PermissionsGranted { get; set; }
		public List<SecurityPermissionInfo> t_PermissionsInfo { get; set; }
		public string PermissionSetID { get; set; }

		public SecurityACE()
		{
			PrincipalID = string.Empty;
			PermissionsGranted = new List<SecPermission>();
			t_PermissionsInfo = new List<SecurityPermissionInfo>();
			PermissionSetID = string.Empty;
		}

		/// <summary>
		/// Rebuilds t_PermissionsInfo from scratch with one entry per SecPermission value, in enum
		/// order, and flags each value found in PermissionsGranted; the display text comes from
		/// GetStringValue.
		/// </summary>
		public void PopulatePermissionsInfo()
		{
			t_PermissionsInfo = new List<SecurityPermissionInfo>();
			foreach (SecPermission perm in Enum.GetValues(typeof(SecPermission)))
			{
				SecurityPermissionInfo permInfo = new SecurityPermissionInfo();
				permInfo.SecurityPermissionID = perm;
				permInfo.SecurityPermission_Display = perm.GetStringValue();
				permInfo.SecurityPermissionGranted = PermissionsGranted.Contains(perm);

				t_PermissionsInfo.Add(permInfo);
			}
		}
	}

    [Serializable]
	public class SecuritySpecialPrincipal
	{

		public static List<SecuritySpecialPrincipal> GetAll()
		{
			var retv = new List<SecuritySpecialPrincipal>();

			retv.Add(new SecuritySpecialPrincipal()
			{
				DisplayName = "Everyone",
				PrincipalID = EVERYONE_ID,
				ImageFilename = WellKnownImages.EVERYONE_IMAGE
			});

			retv.Add(new SecuritySpecialPrincipal()
			{
				DisplayName = "Owner",
				PrincipalID = OWNER_ID,
				ImageFilename = WellKnownImages.OWNER_IMAGE
			});

			return retv;
		}
		private static IPALog m_log = null;
		private static IPALog log
		{
			get
			{
				if (m_log == null) m_log = Logging.GetClassLogger();
				return m_log;
			}
		}

        public static string EVERYONE_ID = "76EA514A-959F-4431-B944-2D1F7E8F2498";
		public static string OWNER_ID = "B63CB28A-6ACA-4D05-978E-B9D4222EC595";
		public string DisplayName = string.Empty;
		public string PrincipalID = string.Empty;
		public string ImageFilename = string.Empty;

		/// <summary>
		/// Maps a special principal id to its display name regardless of case, so EVERYONE_ID in
		/// any letter case gives Everyone. Unknown ids give (Unknown); a null id throws inside the
		/// try and also gives (Unknown).
		/// </summary>
		public static string GetDisplayNameById(string secPrincipalId)
		{
			string retv = "(Unknown)";

			try
			{
				var match = GetAll().Where(qry => qry.PrincipalID.ToLower() == secPrincipalId.ToLower())
					.Select(qry => qry.DisplayName).FirstOrDefault();

				if(match.NotNullEmpty()) retv = match;
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => secPrincipalId, false));
			}

			return retv;
		}
	}
}
