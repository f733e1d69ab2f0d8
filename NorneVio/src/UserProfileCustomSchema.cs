using System;
using System.Collections.Generic;
using System.Linq;
using MessagesPCL;

namespace NorneVio
{
	/// <summary>
	/// The circle-wide list of profile properties (SharedCircleSettingsContainer.CircleUserProfileCustomSchema).
	/// Custom values are kept per profile in MasterProfileSettings.ExtendedProperties under the
	/// property key; the built-in ones map to the profile's own fields.
	/// </summary>
	[Serializable]
	public class UserProfileCustomSchema
	{
		static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }
		static IPALog m_log = null;

		public const string TYPE_TEXT = "text";
		public const string TYPE_MULTILINE = "multiline";
		public const string TYPE_EMAIL = "email";
		public const string TYPE_PHONE = "phone";
		public const string TYPE_NUMBER = "number";
		public const string TYPE_DATE = "date";
		static readonly List<string> KnownTypes = new List<string>() { TYPE_TEXT, TYPE_MULTILINE, TYPE_EMAIL, TYPE_PHONE, TYPE_NUMBER, TYPE_DATE };

		/// <summary>
		/// Keys the profile page already uses for built-in fields and image transport; a custom
		/// property may not take one.
		/// </summary>
		static readonly List<string> ReservedKeys = new List<string>()
		{
			MasterProfileSettings.USER_PROFILE_ID,
			MasterProfileSettings.USER_PROFILE_BUILTIN_FULLNAME,
			MasterProfileSettings.USER_PROFILE_BUILTIN_USERNAME,
			MasterProfileSettings.USER_PROFILE_BUILTIN_EMAIL,
			MasterProfileSettings.USER_PROFILE_BUILTIN_PHONE,
			MasterProfileSettings.USER_PROFILE_IMG_CROPPED,
			MasterProfileSettings.USER_PROFILE_IMAGE,
			MasterProfileSettings.USER_PROFILE_IMAGE_PATH,
			MasterProfileSettings.IS_DEFAULT_PROFILE_IMAGE,
			MasterProfileSettings.CUSTOM_PROPERTY_SCHEMA,
			MasterProfileSettings.USER_PROFILE_DEVICEIDARRAY,
		};

		public List<UserProfileCustomProperty> Properties { get; set; } = new List<UserProfileCustomProperty>();

		/// <summary>
		/// The internal format is one property per line, "key|label|type"; label defaults to the
		/// key and type to text (text, multiline, email, phone, number or date). Blank lines and
		/// lines starting with # are skipped, so an empty definition gives an empty schema. Keys
		/// may not contain spaces, repeat (ignoring case) or be reserved. On success the schema is
		/// in ObjectData1; otherwise Result is false and MessageText names the line.
		/// </summary>
		public static dtoResult ParseFromInternalFormat(string schemaDef)
		{
			dtoResult ret = new dtoResult();
			try
			{
				var schema = new UserProfileCustomSchema();
				var lines = (schemaDef ?? string.Empty).Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
				for (int i = 0; i < lines.Length; i++)
				{
					var line = lines[i].Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;

					var parts = line.Split('|').Select(p => p.Trim()).ToArray();
					var key = parts[0];
					var label = parts.Length > 1 && parts[1].Length > 0 ? parts[1] : key;
					var type = parts.Length > 2 && parts[2].Length > 0 ? parts[2].ToLowerInvariant() : TYPE_TEXT;

					string error = null;
					if (parts.Length > 3)
						error = "too many fields, expected key|label|type";
					else if (key.Length == 0 || key.Any(char.IsWhiteSpace))
						error = "the key must be one word";
					else if (ReservedKeys.Contains(key, StringComparer.CurrentCultureIgnoreCase))
						error = string.Format("the key '{0}' is reserved", key);
					else if (schema.Properties.Any(p => p.Key.EqualsInsensitive(key)))
						error = string.Format("the key '{0}' is used twice", key);
					else if (!KnownTypes.Contains(type))
						error = string.Format("unknown type '{0}'", type);

					if (error != null)
					{
						ret.Failed(string.Format("Line {0}: {1}.", i + 1, error));
						return ret;
					}
					schema.Properties.Add(new UserProfileCustomProperty() { Key = key, Label = label, Type = type, IsBuiltin = false });
				}

				ret.ObjectData1 = schema;
				ret.Succeeded();
			}
			catch (Exception ex)
			{
				ret.Failed(ex.Message);
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => schemaDef, false));
			}
			return ret;
		}

		/// <summary>
		/// Puts the four built-in fields (full name, user name, email, phone) first, in that order;
		/// any already present are left as they are, so calling it twice adds nothing.
		/// </summary>
		public void AddBuiltinProperties()
		{
			if (Properties == null) Properties = new List<UserProfileCustomProperty>();

			var builtins = new List<UserProfileCustomProperty>()
			{
				new UserProfileCustomProperty() { Key = MasterProfileSettings.USER_PROFILE_BUILTIN_FULLNAME, Label = "Full name", Type = TYPE_TEXT, IsBuiltin = true },
				new UserProfileCustomProperty() { Key = MasterProfileSettings.USER_PROFILE_BUILTIN_USERNAME, Label = "User name", Type = TYPE_TEXT, IsBuiltin = true },
				new UserProfileCustomProperty() { Key = MasterProfileSettings.USER_PROFILE_BUILTIN_EMAIL, Label = "Email", Type = TYPE_EMAIL, IsBuiltin = true },
				new UserProfileCustomProperty() { Key = MasterProfileSettings.USER_PROFILE_BUILTIN_PHONE, Label = "Phone", Type = TYPE_PHONE, IsBuiltin = true },
			};
			var missing = builtins.Where(b => !Properties.Any(p => p.Key.EqualsInsensitive(b.Key))).ToList();
			Properties.InsertRange(0, missing);
		}
	}

	/// <summary>
	/// One profile property: the key its value is stored under, the label shown and the input type.
	/// </summary>
	[Serializable]
	public class UserProfileCustomProperty
	{
		public string Key { get; set; }
		public string Label { get; set; }
		public string Type { get; set; }
		public bool IsBuiltin { get; set; }
	}
}
