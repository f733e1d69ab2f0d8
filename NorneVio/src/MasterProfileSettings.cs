/*
 * Stores a user's master profile: identity, contact details, thumbnail image, device list,
 * notification settings and extended properties, persisted as JSON in the host's system folder
 * under a name built from the profile ID. GetMasterProfileSettingsForThisDevice loads that file,
 * or on first run seeds a profile from the client's recent profile and this device and saves it;
 * in both cases it pushes the result into the host's peer cache. Other members answer device
 * questions and copy basic fields from another profile. FillInProfileImageOptimized fills query
 * entries through a memo dictionary the caller supplies, and PopulateValues flattens the profile
 * into a key/value map using the constants at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using MessagesPCL;

namespace NorneVio
{
	[Serializable]
	public class MasterProfileSettings : BasePersistedJson
	{
		static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }
		static IPALog m_log = null;

		public string MasterProfileID { get; set; }

		public string MasterProfileDisplayName { get; set; }

		public string MasterProfileImageThumbnailBase64 { get; set; }
		public string MasterProfileImageThumbnailBase64_MD5 { get; set; }

		public string MasterProfileUserName { get; set; }
		public string MasterProfileEmail { get; set; }
		public string MasterProfilePhone { get; set; }
		public string MasterProfileLocation { get; set; }

		/// <summary>
		/// A new instance starts with an empty list. GetBlank sets it to null, and the first-run
		/// path replaces it with a list that holds this device.
		/// </summary>
		public List<DeviceProfileInfo> MasterProfileDeviceProfiles = new List<DeviceProfileInfo>();

        /// <summary>
        /// The date this file was last saved. It will match the value in peer cache if not locked
        /// </summary>
        public DateTime DateLastWrittenUTC { get; set; } = DateTime.MinValue;


		/// <summary>
		/// Null until it is loaded from JSON, assigned, or created by InitExtendedProperties.
		/// </summary>
		public Dictionary<string, string> ExtendedProperties { get; set; }

		/// <summary>
		/// This really belongs as local to PACommon but the value needs to make trips to other UIs to update tile images
		/// So we don't want to obfuscate from those intermediates
		/// </summary>
		[JsonIgnore]
		public bool Online { get; set; }

		/// <summary>
		/// Keyed by context name. GetNotificationSettingForContext falls back to the default when a
		/// key is missing or its value is null.
		/// </summary>
		public Dictionary<string, NotificationSettingsForContext> NotificationSettings { get; set; }

		public bool Locked { get; set; }

		public List<string> UnlockCodes { get; set; }


		/// <summary>
		/// Writes each device on its own line, ending in CRLF. If building the text throws, the
		/// error is logged and an empty string is returned.
		/// </summary>
		public override string ToString()
		{
			string ret = string.Empty;
			try
			{
				string memberDevices = string.Empty;
				if(MasterProfileDeviceProfiles != null)
				{
					foreach (var md in MasterProfileDeviceProfiles)
					{
						memberDevices += string.Format("{0}\r\n", md);
                    }
				}
				ret = string.Format("{0} MasterProfileID:{1} MasterProfileUserName:{2}  DeviceInfo:{3}", this.GetType().Name, MasterProfileID, MasterProfileUserName, memberDevices);
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}
			return ret;
		}

		/// <summary>
		/// Every profile string field and the device list are set to null, unlock codes become an
		/// empty list, and the write time comes from G.TimeFix.UtcNow.
		/// </summary>
		public static MasterProfileSettings GetBlank()
		{
			MasterProfileSettings mps = new MasterProfileSettings();
			mps.DateLastWrittenUTC = G.TimeFix.UtcNow;
			mps.MasterProfileDeviceProfiles = null;
			mps.MasterProfileDisplayName = null;
			mps.MasterProfileEmail = null;
			mps.MasterProfileID = null;
			mps.MasterProfileImageThumbnailBase64 = null;
			mps.MasterProfileImageThumbnailBase64_MD5 = null;
			mps.MasterProfileLocation = null;
			mps.MasterProfilePhone = null;
			mps.MasterProfileUserName = null;
			mps.UnlockCodes = new List<string>();
			return mps;
		}

		/// <summary>
		/// Leaves the ID, device list, notification settings and Locked unchanged. Unlock codes go
		/// into a new list, so later edits to one profile's list do not reach the other.
		/// ExtendedProperties is assigned by reference, so both profiles then share one dictionary.
		/// The write time comes from DateTime.UtcNow.
		/// </summary>
		public void CopyBasicProperties(MasterProfileSettings copyFrom)
		{
			DateLastWrittenUTC = DateTime.UtcNow;
			//Skip sourceProfile.MasterProfileDeviceProfiles
			MasterProfileDisplayName = copyFrom.MasterProfileDisplayName;
			MasterProfileUserName = copyFrom.MasterProfileUserName;
			MasterProfileEmail = copyFrom.MasterProfileEmail;
			MasterProfileLocation = copyFrom.MasterProfileLocation;
			MasterProfilePhone = copyFrom.MasterProfilePhone;
			UnlockCodes = new List<string>();
			if(copyFrom.UnlockCodes != null) UnlockCodes.AddRange(copyFrom.UnlockCodes);
			MasterProfileImageThumbnailBase64 = copyFrom.MasterProfileImageThumbnailBase64;
			MasterProfileImageThumbnailBase64_MD5 = copyFrom.MasterProfileImageThumbnailBase64_MD5;
			ExtendedProperties = copyFrom.ExtendedProperties;
		}

		public static string GetMasterProfileFileName(string masterID)
		{
			// For example, a masterID of "abc" gives "SYS.abc.MPF".
			return string.Format("{0}.{1}.{2}", "SYS", masterID, "MPF");
		}


		public static MasterProfileSettings GetMasterProfileSettingsForThisDevice(FendaDorHost host, string masterID)
		{
			MasterProfileSettings ret = new MasterProfileSettings();
			var fileName = GetMasterProfileFileName(masterID);
			// Uses the host's system folder with an empty circle/topic argument.
			var filePath = Path.Combine(PaConverters.GetSysFolderForCircleOrTopic(host, string.Empty), fileName);
			// A file that deserializes to null (empty or blank) is built again as on first run.
			var saved = File.Exists(filePath) ? JsonConvert.DeserializeObject<MasterProfileSettings>(File.ReadAllText(filePath)) : null;
			if (saved != null)
			{
				// Sets the loaded object's path and name so that a later Save writes back to the
				// file it came from.
				ret = saved;
				ret.SetJsonFilePath(filePath);
				ret.JsonFileName = fileName;
			}
			else
			{
				ret.DateLastWrittenUTC = G.TimeFix.UtcNow;
				DevicePlatform platform = DeviceProfileInfo.GetDevicePlatform();

				ret.MasterProfileID = masterID;
				ret.MasterProfileDeviceProfiles = new List<DeviceProfileInfo>();

				// On first run the recent profile from the shared client supplies the name,
				// contact and image fields.
				var masterProfile = ClientShared.Instance.GetRecentMasterProfileSettings();

				ret.MasterProfileDisplayName = masterProfile.MasterProfileDisplayName;
				// Empty name falls back to the OS user name on Windows and to a fixed label elsewhere.
				if(ret.MasterProfileDisplayName.IsNullEmpty())
				{
					if (platform == DevicePlatform.PLATFORM_WINDOWS)
						ret.MasterProfileDisplayName = Environment.UserName;
					else
						ret.MasterProfileDisplayName = "Mobile User";
				}
				ret.MasterProfileUserName = masterProfile.MasterProfileUserName;
				if(ret.MasterProfileUserName.IsNullEmpty())
				{
					if (platform == DevicePlatform.PLATFORM_WINDOWS)
						ret.MasterProfileUserName = Environment.UserName;
					else
						ret.MasterProfileUserName = "mobile";
				}
				ret.MasterProfileEmail = masterProfile.MasterProfileEmail;
				ret.MasterProfileLocation = masterProfile.MasterProfileLocation;
				ret.MasterProfilePhone = masterProfile.MasterProfilePhone;
				ret.MasterProfileImageThumbnailBase64 = masterProfile.MasterProfileImageThumbnailBase64;
				ret.MasterProfileImageThumbnailBase64_MD5 = masterProfile.MasterProfileImageThumbnailBase64_MD5;

				// This device is added as Joined, so the check after this branch finds it on a new
				// profile.
				var dpi = new DeviceProfileInfo();
				dpi.DeviceProfileID = FendaDorConfig.DeviceProfileID;
				dpi.DeviceName = FendaDorConfig.GetDefaultDeviceName();
				dpi.Platform = DeviceProfileInfo.GetDevicePlatform();				
				dpi.DeviceJoinStatus = MemberJoinStatus.Member_Joined;
				ret.MasterProfileDeviceProfiles.Add(dpi);

				ret.SetJsonFilePath(filePath);
				ret.JsonFileName = fileName;
				// Written to disk before the device check and before the peer cache is updated.
				ret.Save();				
			}
			// The lookup compares IDs without regard to case. A loaded profile that lacks this
			// device only produces an error log line; the profile is still cached and returned.
			var thisdevice = ret.MasterProfileDeviceProfiles.Where(qry => qry.DeviceProfileID.EqualsInsensitive(FendaDorConfig.DeviceProfileID)).FirstOrDefault();
			if(thisdevice == null)
			{
				EH.StdLog("The current device is missing from the DeviceProfiles list", log, PALogLevel.Error, null, true, null, ReflectionHelper.PrintNameVal(() => host.AppID, false), ReflectionHelper.PrintNameVal(() => FendaDorConfig.DeviceProfileID, false), ReflectionHelper.PrintNameVal(() => masterID, false));
			}

			//Make sure its cached
			host.PeerCache.UpdateMPF(ret);

			return ret;
		}

		public bool HasDeviceID(string deviceID)
		{
			// The match ignores case and stops at the first hit.
			var dev = MasterProfileDeviceProfiles.Where(qry => qry.DeviceProfileID.EqualsInsensitive(deviceID)).FirstOrDefault();
			return dev != null;
		}

		public NotificationSettingsForContext GetNotificationSettingForContext(string context)
		{
			NotificationSettingsForContext ret = NotificationSettingsForContext.GetDefault();
			if(NotificationSettings != null)
			{
				NotificationSettingsForContext found;
				// A stored null entry is treated the same as a missing one.
				if (NotificationSettings.TryGetValue(context, out found) && found != null) ret = found;
			}
			return ret;
		}

        /// <summary>
        /// True only when at least one iOS or Android device has Joined status. If the check
        /// throws, the error is logged and false is returned.
        /// </summary>
        internal bool HasMobileDevice()
        {
            var ret = false;
            try
            {
                //Watch toss - for find my device
                var mobiles = MasterProfileDeviceProfiles.Where(qry => (qry.Platform == DevicePlatform.PLATFORM_IOS || qry.Platform == DevicePlatform.PLATFORM_ANDROID) 
                    && qry.DeviceJoinStatus == MemberJoinStatus.Member_Joined)
                    .FirstOrDefault();
                ret = mobiles != null;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return ret;
        }


        /// <summary>
        /// There are three cases. An empty source ID gets the empty-image path and no memo entry. A
        /// memo hit copies the cached image path and user name. On a miss, a missing host gives the
        /// default image; otherwise the image path comes from the platform handler and the user
        /// name from the peer cache. Each miss stores a stub profile that holds only those two
        /// values, keyed by source ID. For example, two entries with source "p1" need one host
        /// lookup: the first does the lookup and the second reads the memo.
        /// </summary>
        public static void FillInProfileImageOptimized(PaQueryResultEntry entry, Dictionary<string, MasterProfileSettings> memoizeProfileImagePath)
		{
			//Filling in the optimized properties saves memory and speeds up search at the cost of maintaining some redundancy in the properties list
			//Filling these in may require round trip i/o lookups, so we want to memoize that information during the processing of a query list
			//And fill in this list while the query is happening but separated from the query execution itself
			try
			{
				MasterProfileSettings profile = null;
				if (entry.paqre_SourceMPFID.IsNullEmpty())
				{
					entry.paqre_UIProfileImagePath_transient = WellKnownImages.GetPlatformSpecificThumbnailImageMD5PathForFileName(WellKnownImages.EMPTY_IMAGE);
				}
				else
				{
					if (memoizeProfileImagePath.TryGetValue(entry.paqre_SourceMPFID, out profile))
					{
						entry.paqre_UIProfileImagePath_transient = profile.MasterProfileImageThumbnailBase64_MD5;
						entry.paqre_ProfileUserName_transient = profile.MasterProfileUserName;
					}
					else
					{
						var host = PaConverters.GetFendadorHostByID(entry.paqre_AppID);
						if (host == null)
						{
							entry.paqre_UIProfileImagePath_transient = WellKnownImages.GetPlatformSpecificThumbnailImageMD5PathForFileName(WellKnownImages.DEFAULT_IMAGE);
						}
						else
						{
							entry.paqre_UIProfileImagePath_transient = ClientShared.Instance.PlatformSpecificHandler.GetMD5ImagePath(entry.paqre_SourceMPFID, host);
							var searchedProfile = host.PeerCache.GetMasterProfileByID(entry.paqre_SourceMPFID);
							if (searchedProfile != null)
							{
								entry.paqre_ProfileUserName_transient = searchedProfile.MasterProfileUserName;
							}
						}
						// The stub keeps the resolved image path in the MD5 field, which is the
						// field the memo-hit branch reads back.
						memoizeProfileImagePath[entry.paqre_SourceMPFID] = new MasterProfileSettings()
						{
							MasterProfileImageThumbnailBase64_MD5 = entry.paqre_UIProfileImagePath_transient,
							MasterProfileUserName = entry.paqre_ProfileUserName_transient,
						};
					}
				}
			}
			catch (Exception ex)
			{
				// The entry may be partly filled when the error is logged.
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => entry, false));
			}
		}

		public void PopulateValues(Dictionary<string, object> vals)
		{
			// Existing values in vals under these keys are overwritten.
			vals[USER_PROFILE_BUILTIN_FULLNAME] = MasterProfileDisplayName ;
			vals[USER_PROFILE_BUILTIN_USERNAME] = MasterProfileUserName;
			vals[USER_PROFILE_BUILTIN_EMAIL] =MasterProfileEmail;
			vals[USER_PROFILE_BUILTIN_PHONE] = MasterProfilePhone;
			vals[USER_PROFILE_ID] = MasterProfileID;
			vals[IS_DEFAULT_PROFILE_IMAGE] = true;

			// Only a non-empty thumbnail clears the default-image flag.
			if(MasterProfileImageThumbnailBase64.NotNullEmpty())
			{
				vals[IS_DEFAULT_PROFILE_IMAGE] = false;
			}


			// Extended properties are written last, so a key that matches a builtin key replaces
			// the builtin value.
			if (ExtendedProperties != null)
			{
				foreach (var key in ExtendedProperties.Keys)
				{
					vals[key] = ExtendedProperties[key];
				}
			}
		}

		public void InitExtendedProperties()
		{
			// An existing dictionary is kept as it is; a new one is case-insensitive.
			if (ExtendedProperties == null)
			{
				ExtendedProperties = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
			}
		}
		#region CONSTANTS
		//IMPORTANT!!! these constants are used throughout the system, be very carefull in changing any of the values
		public const string USER_PROFILE_ID = "MasterProfileID";
		public const string USER_PROFILE_BUILTIN_FULLNAME = "builtin-fullname";		//MasterProfileSettings.DisplayName
		public const string USER_PROFILE_BUILTIN_USERNAME = "builtin-username";		//MasterProfileSettings.UserName
		public const string USER_PROFILE_BUILTIN_EMAIL = "builtin-email";		//MasterProfileSettings.MasterProfileEmail
		public const string USER_PROFILE_BUILTIN_PHONE = "builtin-phone";		//MasterProfileSettings.MasterProfilePhone
		/// <summary>
		/// PopulateValues writes nothing under this key; a thumbnail shows up there only through
		/// IS_DEFAULT_PROFILE_IMAGE.
		/// </summary>
		public const string USER_PROFILE_IMG_CROPPED = "UserProfileImgCropped";		//MasterProfileSettings.MasterProfileImageThumbnailBase64
		public const string USER_PROFILE_IMAGE = "UserProfileImage";
		public const string USER_PROFILE_IMAGE_PATH = "imagePath";
		public const string IS_DEFAULT_PROFILE_IMAGE = "IsDefaultProfileImage";
		public const string CUSTOM_PROPERTY_SCHEMA = "CustomPropertySchema";
		public const string USER_PROFILE_DEVICEIDARRAY = "UserProfileDeviceIdArray";

		#endregion
	}
}
