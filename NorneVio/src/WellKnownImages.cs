using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NorneVio
{
	/*
	   1) Statically add more fields
	   2) Download the image and name with the field value and add to Resources.
	 */
	public class WellKnownImages
	{
		static private IPALog m_log = null;
		static private IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(); return m_log; } }

		public static string ROBOT_PERSON_IMAGE = "robot.png";

		[PaObjTypeAttribute(PaObjectType.ContextDocument)]
		public static string DOC_IMAGE = "001-doc_1.png";

		[PaObjTypeAttribute(PaObjectType.ContextDocumentComment)]
		public static string DOC_COMMENT_IMAGE = "003150-document-task-edit.png";

		[PaObjTypeAttribute(PaObjectType.ContextChannelMessage)]
		public static string MESSAGING_IMAGE = "081-message.png";

		[PaObjTypeAttribute(PaObjectType.ContextQuestionAnswer)]
		public static string QANDA_IMAGE = "2018.08.28-baseline-qanda.png";
 
		public static string DEFAULT_IMAGE = "801577-sphere-question.png";
		public static string DEFAULT_USER_ACTIVE = "default_user_active.png";
		public static string EVERYONE_IMAGE = "everyone.png";
		public static string OWNER_IMAGE = "owner.png";
		public static string EMPTY_IMAGE = "empty.png";

		/// <summary>
		/// All the images are one folder 'up' from this file and then in Assets.
		/// Use TryGetValue
		/// </summary>
		static Dictionary<string, string> WellKnownImagesToThumbnailMD5PlatformSpecificPath = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

		static Dictionary<PaObjectType, string> PaObjectTypeToWellKnownImage = new Dictionary<PaObjectType, string>();

		/// <summary>
		/// Call this once after PlatformSpecificHandler has DirectoryForPALocalMD5's set.
		/// </summary>
		public static void InitializeKnownImages()
		{
			// Registration must come first, because the ensure step only visits keys that are
			// already registered.
			RegisterEachKnownImageWithReflection();
			EnsureEachWellKnownImageThumbnail();
		}

		/// <summary>
		/// Uses refelection to grab public static string items with PaObjTypeAttribute.
		/// </summary>
		static void RegisterEachKnownImageWithReflection()
		{
			try
			{
				// Every public static field is registered, including those without
				// PaObjTypeAttribute such as ROBOT_PERSON_IMAGE. Those get a path but no
				// object-type mapping. All of them must be strings holding a bare file name.
				var fieldInfos = typeof(WellKnownImages).GetFields(BindingFlags.Public | BindingFlags.Static);

				foreach (var fi in fieldInfos)
				{
					PaObjectType paObjType = PaObjectType.ContextNotSet;
					// The attribute does not allow multiple use, so at most one entry is returned.
					// Fields without it stay Invalid.
					PaObjTypeAttribute[] paObjTypeAttribute = fi.GetCustomAttributes(typeof(PaObjTypeAttribute), false) as PaObjTypeAttribute[];
					if (paObjTypeAttribute.Length > 0)
					{
						paObjType = paObjTypeAttribute[0].Value;
					}
					// A field set to null throws here. The catch then stops registration of all
					// remaining fields, and their lookups will miss.
					var val = fi.GetValue(null).ToString();
					RegisterKnownImageMD5Path(val, paObjType);
				}
			}
			catch (Exception ex)
			{
				EH.StdLogException(log, ex);
			}
		}

		/// <summary>
		/// Used by CustomList<PAImageView> On DroidCSXamAuth, that's the only
		/// place that does Android (or IOS?) native imageView.SetImageResource.
		/// </summary>
		/// <returns>The platform specific thumbnail image MD 5 path for file name.</returns>
		/// <param name="imageFileName">Image file name.</param>
		public static string GetPlatformSpecificThumbnailImageMD5PathForFileName(string imageFileName)
		{
			string ret = string.Empty;
			// Unknown names give string.Empty, never null.
			if (!WellKnownImagesToThumbnailMD5PlatformSpecificPath.TryGetValue(imageFileName, out ret))
			{
				ret = string.Empty;
			}
			return ret;
		}

		static void RegisterKnownImageMD5Path(string imageFileNameOnly, PaObjectType paObjectType = PaObjectType.ContextNotSet)
		{
			// Needs ClientShared.Instance.PlatformSpecificHandler to be set already.
			// Re-registering a name overwrites its path rather than throwing.
			WellKnownImagesToThumbnailMD5PlatformSpecificPath[imageFileNameOnly] = 
				ClientShared.Instance.PlatformSpecificHandler.GetThumbnailPlatformPathForImageFile(imageFileNameOnly, true);
			if (paObjectType != PaObjectType.ContextNotSet)
			{
				PaObjectTypeToWellKnownImage[paObjectType] = imageFileNameOnly;
			}
		}

		static void EnsureEachWellKnownImageThumbnail()
		{
			// Keys match without regard to case, so names that differ only in case share one
			// entry.
			foreach (string img in WellKnownImagesToThumbnailMD5PlatformSpecificPath.Keys)
			{
				log.DebugFormat("{0} ensuring image exists on disk: {1}", EH.MethodName("EnsureEachWellKnownImageThumbnail"), img);
				ClientShared.Instance.PlatformSpecificHandler.EnsureImageThumbnailExists(img);
			}
		}

		/// <summary>
		/// Gets the image for a pa object type.
		/// </summary>
		/// <returns>The image for pa object type.</returns>
		/// <param name="paObjectType">Pa object type.</param>
		public static string GetImageForPaObjectType(PaObjectType paObjectType)
		{
			string ret = string.Empty;
			try
			{
				// The default is read first so any type without a mapping falls back to it. If
				// initialization has not run, this lookup throws, the error is logged and an empty
				// string is returned.
				ret = WellKnownImagesToThumbnailMD5PlatformSpecificPath[WellKnownImages.DEFAULT_IMAGE];
				if (paObjectType != PaObjectType.ContextNotSet)
				{
					var wellKnownImageAsString = string.Empty;
					if (PaObjectTypeToWellKnownImage.TryGetValue(paObjectType, out wellKnownImageAsString))
					{
						// This throws only if the type was mapped but its file name was never
						// registered. The mapping and the path are written together in
						// RegisterKnownImageMD5Path.
						ret = WellKnownImagesToThumbnailMD5PlatformSpecificPath[wellKnownImageAsString];
					}
				}
			}
			catch (Exception ex)
			{
				EH.StdLog("Hey developer, you probably forgot to register an image in static KnownImages.ctor",
						  log, PALogLevel.Error, ex, true, null, 
					ReflectionHelper.PrintNameVal(() => paObjectType, false)); 
			}
			return ret;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class PaObjTypeAttribute : Attribute
	{
		private PaObjectType _value;

		public PaObjTypeAttribute(PaObjectType value)
		{
			_value = value;
		}

		public PaObjectType Value
		{
			get { return _value; }
		}
	}
}
