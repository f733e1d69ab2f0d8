/*
 * Shared client helpers for chat and profile screens. They rewrite file and issue event messages
 * into plain markup text for topic chat, send markup messages through a host and play push-to-talk
 * audio decoded from base64. They also resolve avatar bytes, falling back to a default avatar, and
 * read or save the current user's profile. Most public methods catch exceptions, log them through
 * the lazily created class logger and return a neutral value (false, null, a default avatar or a
 * failed dtoResult) instead of throwing. Saving a profile uploads it through the host when there
 * is one, then writes the same fields into the locally saved settings under a mutex.
 */
using prot3g;
using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace NorneVio
{
    public class UserInterfaceShared
    {
        /// <summary>
        /// Backing field for the class logger, null until the log property is first read.
        /// </summary>
        static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger("");

                return m_log;
            }
        }

        /// <summary>
        /// A match replaces the ref argument with a modified clone and returns true, so the object
        /// the caller passed in is left unchanged. Other types leave msg untouched and return
        /// false. Because msg is only reassigned at the end, an exception also leaves msg as it
        /// was, and the method returns false.
        /// </summary>
        public static bool TransformSpecialMessageTypesForTopicChat(ref MessageWithUserID msg, string userName)
        {
            try
            {
                bool transformed = false;
                string newMarkupText = string.Empty;

                // Example: a FileAdd message from user ann whose AdditionalDataJson names
                // report.pdf becomes the text 'ann' added a file: 'report.pdf'.
                if (msg.MsgType == (int)MessageTypes.FileAdd)
                {
                    newMarkupText = string.Format("'{0}' added a file: '{1}'.", userName, GetFileNameFromAddtlData(msg));
                    transformed = true;
                }
                else if (msg.MsgType == (int)MessageTypes.FileDelete)
                {
                    newMarkupText = string.Format("'{0}' deleted a file: '{1}'.", userName, GetFileNameFromAddtlData(msg));
                    transformed = true;
                }
                else if (msg.MsgType == (int)MessageTypes.FileNewRevision)
                {
                    newMarkupText = string.Format("'{0}' added a new revision of file: '{1}'.", userName, GetFileNameFromAddtlData(msg));
                    transformed = true;
                }
                else if (msg.MsgType == (int)MessageTypes.IssueOpened)
                {
                    newMarkupText = string.Format("'{0}' marked this as an open issue.", userName);
                    transformed = true;
                }
                else if (msg.MsgType == (int)MessageTypes.IssueResolved)
                {
                    newMarkupText = string.Format("'{0}' marked this issue as resolved.", userName);
                    transformed = true;
                }


                if (transformed)
                {
                    // MsgType is overwritten with MarkupText, so the original type is kept in
                    // MsgTypePreTransform.
                    MessageWithUserID clone = msg.GetClone();
                    clone.MarkupText = newMarkupText;
                    clone.MsgTypePreTransform = (MessageTypes)msg.MsgType;
                    clone.MsgType = (int)MessageTypes.MarkupText;
                    msg = clone;
                }

                return transformed;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
                return false;
            }
        }

        /// <summary>
        /// Same rewrite as the MessageWithUserID overload, applied to PaSqlMsgWithUserID. Keep the
        /// two lists of message types in step.
        /// </summary>
        public static bool TransformSpecialMessageTypesForTopicChat(ref PaSqlMsgWithUserID msg, string userName)
        {
            try
            {
                bool transformed = false;
                string newMarkupText = string.Empty;

                if (msg.MsgType == (int)MessageTypes.FileAdd)
                {
                    newMarkupText = string.Format("'{0}' added a file: '{1}'.", userName, GetFileNameFromAddtlData(msg));
                    transformed = true;
                }
                else if (msg.MsgType == (int)MessageTypes.FileDelete)
                {
                    newMarkupText = string.Format("'{0}' deleted a file: '{1}'.", userName, GetFileNameFromAddtlData(msg));
                    transformed = true;
                }
                else if (msg.MsgType == (int)MessageTypes.FileNewRevision)
                {
                    newMarkupText = string.Format("'{0}' added a new revision of file: '{1}'.", userName, GetFileNameFromAddtlData(msg));
                    transformed = true;
                }
                else if (msg.MsgType == (int)MessageTypes.IssueOpened)
                {
                    newMarkupText = string.Format("'{0}' marked this as an open issue.", userName);
                    transformed = true;
                }
                else if (msg.MsgType == (int)MessageTypes.IssueResolved)
                {
                    newMarkupText = string.Format("'{0}' marked this issue as resolved.", userName);
                    transformed = true;
                }


                if (transformed)
                {
                    PaSqlMsgWithUserID clone = msg.GetClone();
                    clone.MarkupText = newMarkupText;
                    clone.MsgTypePreTransform = (MessageTypes)msg.MsgType;
                    clone.MsgType = (int)MessageTypes.MarkupText;
                    msg = clone;
                }

                return transformed;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
                return false;
            }
        }

        /// <summary>
        /// Reads AdditionalDataJson as a FileDetailsForMessage. The UNNAMED constant is kept when
        /// deserialization yields null or throws (the exception is logged). A parsed object whose
        /// file name is null returns that null.
        /// </summary>
        static string GetFileNameFromAddtlData(MessageWithUserID msg)
        {
            string retval = NorneVio.PaConstants.Client.UNNAMED;
            try
            {
                FileDetailsForMessage details = JsonConvert.DeserializeObject<FileDetailsForMessage>(msg.AdditionalDataJson);
                if (details != null)
                {
                    retval = details.FDFM_FileName;
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }

            return retval;
        }

        static string GetFileNameFromAddtlData(PaSqlMsgWithUserID msg)
        {
            string retval = NorneVio.PaConstants.Client.UNNAMED;
            try
            {
                FileDetailsForMessage details = JsonConvert.DeserializeObject<FileDetailsForMessage>(msg.AdditionalDataJson);
                if (details != null)
                {
                    retval = details.FDFM_FileName;
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }

            return retval;
        }

        /// <summary>
        /// Returns whatever SaveMessageSendEncrypted returns, or null when nothing is sent. Only
        /// ChatHighlighted and MarkupText are checked for content: whitespace-only markup is not
        /// sent. Null markup for those two types throws inside the try, so it is logged and returns
        /// null. Other types are sent as given.
        /// </summary>
        public static MessageWithUserID SendMarkupTextMessage(MessageTypes msgType, MessageSubTypes msgSubType, FendaDorHost host, string markup, string channelID, string context, string objectPath, string addtlJsonDetails)
        {
            MessageWithUserID retval = null;
            try
            {
                bool isSendable = true;
                if (msgType == MessageTypes.ChatHighlighted || msgType == MessageTypes.MarkupText)
                {
                    isSendable = markup.Trim().NotNullEmpty();
                }

                if (isSendable)
                {
                    retval = host.SaveMessageSendEncrypted(msgType, msgSubType, markup, channelID, context, objectPath, string.Empty, addtlJsonDetails, true);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);

            }
            return retval;

        }

        /// <summary>
        /// Writes the decoded audio to a new GUID-named .mp4 file in the host's public circle temp
        /// folder and returns the platform handler's playback result. Null or empty input returns
        /// false without touching disk. Invalid base64 throws FormatException, which is logged, and
        /// the method also returns false.
        /// </summary>
        public static bool PaPttPlayRecordingBase64(string base64AudioStream, FendaDorHost host)
        {
            bool retval = false;
            try
            {
                if (!string.IsNullOrEmpty(base64AudioStream))
                {
                    string audioPath = System.IO.Path.Combine(host.GetPublicCircleTempFolder(), System.Guid.NewGuid().ToString() + ".mp4");
                    // The GUID name is fresh, so this delete only matters if a file of that name
                    // already exists.
                    Paths.SafeDelete(audioPath);
                    byte[] data = System.Convert.FromBase64String(base64AudioStream);
                    File.WriteAllBytes(audioPath, data);
                    log.InfoFormat("{0} about to play file length {1}", EH.MethodName(), data.Length);
                    retval = ClientShared.Instance.PlatformSpecificHandler.PaPttPlayRecording(audioPath);
                }
            }
            catch (Exception ex)
            {
                // Only a truncated form, with a 256 limit, of the possibly large base64 text is
                // logged. The ?. keeps a null input from throwing inside the catch.
                string base64ForLog = base64AudioStream?.TruncateWithMessageInMiddle(256, "_[truncated]_");
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => base64ForLog, false));
            }

            log.Info(string.Format("{0} returning {1}", EH.MethodName(), retval));

            return retval;
        }

        /// <summary>
        /// Maps the chat host type to the message subtype; any other host type falls back to
        /// NoSubType.
        /// </summary>
        public static MessageSubTypes GetMsgSubType(ChatHostType hostType)
        {
            MessageSubTypes retval = MessageSubTypes.NoSubType;

            if (hostType == ChatHostType.ChatHostTypeChannelMessaging)
            {
                retval = MessageSubTypes.ChannelMessaging;
            }
            else if (hostType == ChatHostType.ChatHostTypeDirectMessaging)
            {
                retval = MessageSubTypes.SocialMessaging;
            }
            else if (hostType == ChatHostType.ChatHostTypeCircleMessaging)
            {
                retval = MessageSubTypes.CirclePost;
            }

            return retval;
        }

        /// <summary>
        /// Defaults to true, so a message is counted as main-stream unless IsDocComment says
        /// otherwise. A message that throws while being classified, such as a null msg, also counts
        /// as main-stream.
        /// </summary>
        public static bool IsCurrentChannelMainChatStreamMsg(MessageWithUserID msg)
        {
            bool retVal = true;

            try
            {
                if (MessageWithUserID.IsDocComment(msg.MsgType, msg.ObjectPath, msg.Context))
                {
                    retVal = false;
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg, false));
            }

            return retVal;
        }

        /// <summary>
        /// A null host, a device ID unknown to the peer cache, empty bytes or an exception all
        /// yield the default avatar bytes, so callers get an image even when there is no profile.
        /// </summary>
        public static byte[] GetMPF_ImageBytesForDeviceProfileID(FendaDorHost host, string deviceProfileID)
        {
            byte[] retval = null;
            try
            {
                if (host != null)
                {
                    MasterProfileSettings mpf = host.PeerCache.GetMasterProfileForDeviceID(deviceProfileID);
                    if (mpf != null)
                    {
                        retval = GetMasterProfileImageBytesSafe(mpf);
                    }
                }

                // Covers the null-host and unknown-profile cases. When a profile was found,
                // GetMasterProfileImageBytesSafe has already substituted the default avatar.
                if (retval == null || retval.Length == 0)
                {
                    retval = ClientShared.Instance.ImageRelated.GetDefaultAvatarBytes();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => deviceProfileID, false));
                retval = ClientShared.Instance.ImageRelated.GetDefaultAvatarBytes();
            }

            return retval;
        }

        /// <summary>
        /// Substitutes the default avatar when the profile is null, has no thumbnail, decodes to
        /// zero bytes or holds invalid base64. If even the default avatar is null or empty, it logs
        /// an error naming the master profile ID and still returns that value.
        /// </summary>
        public static byte[] GetMasterProfileImageBytesSafe(MasterProfileSettings mpf)
        {
            byte[] retval = null;

            try
            {
                if (mpf != null && mpf.MasterProfileImageThumbnailBase64.NotNullEmpty())
                {
                    retval = System.Convert.FromBase64String(mpf.MasterProfileImageThumbnailBase64);
                }

                if (retval == null || retval.Length == 0)
                {
                    retval = ClientShared.Instance.ImageRelated.GetDefaultAvatarBytes();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
                retval = ClientShared.Instance.ImageRelated.GetDefaultAvatarBytes();
            }

            if (retval == null || retval.Length == 0)
            {
                // Copied to a local so the log call can name it, and so a null mpf gives a null ID
                // instead of throwing.
                string mpfMasterProfileID = mpf?.MasterProfileID;
                EH.StdLog("Should never return null or empty byte[]", log, PALogLevel.Error, null, false, null, ReflectionHelper.PrintNameVal(() => mpfMasterProfileID, false));
            }

            return retval;
        }

        /// <summary>
        /// True only when the current user's master profile ID matches masterProfileID by
        /// EqualsInsensitive. A null host, a missing current profile or an exception gives false.
        /// </summary>
        public static bool IsMyMasterProfileId(FendaDorHost host, string masterProfileID)
        {
            bool retval = false;
            try
            {
                if (host != null)
                {
                    MasterProfileSettings mpf = host.PeerCache.GetMasterProfileCurrentUser();
                    if (mpf != null && mpf.MasterProfileID.EqualsInsensitive(masterProfileID))
                    {
                        retval = true;
                    }

                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => masterProfileID, false));
            }

            return retval;
        }

        /// <summary>
        /// The user may edit or delete only their own messages, only when the message was
        /// transformed from MessageMarkupTextEdited, and only within 60 minutes of its timestamp.
        /// </summary>
        public static bool CanEditDeleteMessage(ChatEntryForJS msg, FendaDorHost host)
        {
            bool retval = false;
            try
            {
                if (IsMyMasterProfileId(host, msg.MasterProfileID))
                {
                    if (msg.MsgTypePreTransform == (int)MessageTypes.MessageMarkupTextEdited)
                    {
                        // editing is allowed if the chat is not older than 1 hour
                        var ts = DateTime.UtcNow.Subtract(msg.MessageDateTime);

                        // UtcNow minus MessageDateTime assumes MessageDateTime is in UTC. A
                        // local-time value would shift the window by the UTC offset, and a future
                        // timestamp gives a negative span, which still passes.
                        if (ts.TotalMinutes < 60.0)
                        {
                            retval = true;
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }

            return retval;
        }

        /// <summary>
        /// Builds a 200-pixel PNG identicon from this device's profile ID hashed with SHA1, so a
        /// given device ID yields the same image each time. Returns null after logging if
        /// generation fails.
        /// </summary>
        public static byte[] GenerateIdenticon()
        {
            try
            {
                var identicon = Jdenticon.Identicon.FromValue(FendaDorConfig.DeviceProfileID, size: 200, hash: "SHA1");
                MemoryStream ms = new MemoryStream();

                identicon.SaveAsPng(ms);
                ms.Seek(0, SeekOrigin.Begin);
                return ms.ToArray();

            }
            catch (Exception ex)
            {
                EH.StdLog("Loading default user image should never happen", log, PALogLevel.Error, ex, true, 5);
            }

            return null;
        }

        /// <summary>
        /// Returns, in result.ObjectData1, a dictionary holding the custom property schema, the
        /// profile values and, under UserProfileImage, a thumbnail file path. With a host, an empty
        /// mpfId means the current user and is replaced by the host's master ID. Without a host,
        /// the dictionary is built from the recently saved settings: only the four builtin fields
        /// are filled, and the image entry is set only when a thumbnail exists. An exception marks
        /// the result failed with its message.
        /// </summary>
        public static dtoResult GetSchemaAndUserProfile(string mpfId, FendaDorHost host)
        {
            dtoResult result = new dtoResult();
            try
            {
                if (host != null)
                {
                    bool isCurrentUser = false;
                    if (mpfId.IsNullEmpty())
                    {
                        isCurrentUser = true;
                        mpfId = host.GetMasterID();
                    }
                    MasterProfileSettings mpf = host.PeerCache.GetMasterProfileByID(mpfId);
                    // AddBuiltinProperties works on the DeepClone result, not on the object
                    // GetCustomSchema returns.
                    UserProfileCustomSchema schema = host.GetCustomSchema().DeepClone();
                    schema.AddBuiltinProperties();
                    Dictionary<string, object> retval = new Dictionary<string, object>();
                    retval["CustomPropertySchema"] = schema;
                    // If GetMasterProfileByID returns null, this line throws and the result is
                    // marked failed.
                    mpf.PopulateValues(retval);

                    byte[] bytes = null;
                    // Only the current user gets a generated identicon. Another user with no
                    // thumbnail gets the default avatar through GetMasterProfileImageBytesSafe.
                    if (isCurrentUser && mpf.MasterProfileImageThumbnailBase64.IsNullEmpty())
                    {
                        bytes = GenerateIdenticon();
                    } else
                        bytes = GetMasterProfileImageBytesSafe(mpf);
                    string fileName = ClientShared.Instance.PlatformSpecificHandler.GetFilePathForThumbnail(bytes, true);
                    retval["UserProfileImage"] = fileName;
                    ImageRelated.SaveThumbnailFileToDisk(bytes);

                    result.ObjectData1 = retval;
                    result.Result = true;


                }
                else
                {
                    UserProfileCustomSchema schema = new UserProfileCustomSchema();
                    schema.AddBuiltinProperties();
                    // The builtin-* keys set here are the same ones
                    // SetCurrentUserProfileProperties reads back when saving.
                    MasterProfileSettings mpf = ClientShared.Instance.GetRecentMasterProfileSettings();
                    Dictionary<string, object> retval = new Dictionary<string, object>();
                    retval["CustomPropertySchema"] = schema;
                    retval["builtin-fullname"] = mpf.MasterProfileDisplayName;
                    retval["builtin-username"] = mpf.MasterProfileUserName;
                    retval["builtin-email"] = mpf.MasterProfileEmail;
                    retval["builtin-phone"] = mpf.MasterProfilePhone;

                    string strImage = mpf.MasterProfileImageThumbnailBase64;
                    if (strImage.NotNullEmpty())
                    {
                        // Invalid base64 here fails the whole result, whereas the host branch
                        // falls back to the default avatar.
                        byte[] bytes = Convert.FromBase64String(strImage);
                        string fileName = ClientShared.Instance.PlatformSpecificHandler.GetFilePathForThumbnail(bytes, true);
                        retval["UserProfileImage"] = fileName;
                        ImageRelated.SaveThumbnailFileToDisk(bytes);

                    }

                    result.ObjectData1 = retval;
                    result.Result = true;
                }
            }
            catch (Exception ex)
            {
                result.Failed(ex.Message);
                EH.StdLogException(log, ex);
            }
            return result;
        }

        /// <summary>
        /// Builds a profile from UI key/value pairs. The cropped image becomes the thumbnail, with
        /// its MD5, only if it decodes to non-empty bytes. With a host, the builtin fields and each
        /// remaining key (as an extended property) are uploaded, and the result is the upload's
        /// outcome; without a host the result simply succeeds. Either way, the same values are then
        /// written into the saved most-recent profile settings.
        /// </summary>
        public static dtoResult SetCurrentUserProfileProperties(FendaDorHost host, Dictionary<string, object> kvPairs)
        {
            dtoResult result = new dtoResult();

            try
            {
                object imageCropped = string.Empty;
                // TryGetValue sets the out value to null when a key is missing, replacing the
                // string.Empty initializer. This is why these values are read through
                // NullSafeToString.
                kvPairs.TryGetValue("UserProfileImgCropped", out imageCropped);

                ProfileImageInfo imageInfo = new ProfileImageInfo() { ImageBase64 = imageCropped.NullSafeToString() };
                imageInfo = ProcessProfileImage(imageInfo);

                MasterProfileSettings mpfFromUi = MasterProfileSettings.GetBlank();
                object dName = string.Empty, uName = string.Empty, email = string.Empty, phone = string.Empty;
                kvPairs.TryGetValue("builtin-fullname", out dName);
                kvPairs.TryGetValue("builtin-username", out uName);
                kvPairs.TryGetValue("builtin-email", out email);
                kvPairs.TryGetValue("builtin-phone", out phone);

                if (host != null)
                {
                    mpfFromUi.MasterProfileID = host.MasterProfile().MasterProfileID;
                    if (imageInfo.IsValid)
                    {
                        mpfFromUi.MasterProfileImageThumbnailBase64 = imageInfo.ImageBase64;
                        mpfFromUi.MasterProfileImageThumbnailBase64_MD5 = imageInfo.ImageMD5;
                    }
                    mpfFromUi.MasterProfileDisplayName = dName.NullSafeToString();
                    mpfFromUi.MasterProfileUserName = uName.NullSafeToString();
                    mpfFromUi.MasterProfileEmail = email.NullSafeToString();
                    mpfFromUi.MasterProfilePhone = phone.NullSafeToString();

                    mpfFromUi.InitExtendedProperties();
                    foreach (string key in kvPairs.Keys)
                    {
                        // Builtin fields, the profile ID and image-related keys are excluded from
                        // ExtendedProperties. Every other value is stored as its ToString text, so
                        // a null value throws and the save fails.
                        List<string> builtinBag = new List<string>() { "builtin-fullname", "builtin-username", "builtin-email", "builtin-phone", "MasterProfileID", "UserProfileImgCropped", "UserProfileImage", "imagePath", "IsDefaultProfileImage" };
                        if (!builtinBag.Contains(key))
                        {
                            mpfFromUi.ExtendedProperties[key] = kvPairs[key].ToString();
                        }
                    }

                    // The local settings below are written whether or not the upload reports
                    // success. If anything above threw, they are not written.
                    result.Result = host.SoMgr.SCU_UploadNewMasterProfile(mpfFromUi);

                }
                else
                {
                    result.Succeeded(string.Empty);
                }

                // The mutex is held across all the settings edits and the Save call, so the file
                // is saved with the full set of changes.
                using (PaMutex m = new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    FendaDorConfig.Settings.MostRecentMasterProfileSettings.MasterProfileDisplayName = dName.NullSafeToString();
                    FendaDorConfig.Settings.MostRecentMasterProfileSettings.MasterProfileUserName = uName.NullSafeToString();
                    FendaDorConfig.Settings.MostRecentMasterProfileSettings.MasterProfileEmail = email.NullSafeToString();
                    FendaDorConfig.Settings.MostRecentMasterProfileSettings.MasterProfilePhone = phone.NullSafeToString();
                    if (mpfFromUi?.ExtendedProperties != null)
                    {
                        FendaDorConfig.Settings.MostRecentMasterProfileSettings.InitExtendedProperties();
                        foreach (string key in mpfFromUi.ExtendedProperties.Keys)
                        {
                            FendaDorConfig.Settings.MostRecentMasterProfileSettings.ExtendedProperties[key] = mpfFromUi.ExtendedProperties[key];
                        }
                    }

                    if (imageInfo.IsValid)
                    {
                        FendaDorConfig.Settings.MostRecentMasterProfileSettings.MasterProfileImageThumbnailBase64 = imageInfo.ImageBase64;
                        FendaDorConfig.Settings.MostRecentMasterProfileSettings.MasterProfileImageThumbnailBase64_MD5 = imageInfo.ImageMD5;
                    }

                    FendaDorConfig.Settings.Save();
                }

            }
            catch (Exception ex)
            {
                string kvPairsForLog = kvPairs.DumpDictionary();
                EH.DtoResultFailForUserStdLogException(log, result, ex, "Unable to save user profile: {0}", ex.Message, string.Empty, string.Empty, ReflectionHelper.PrintNameVal(() => kvPairsForLog, false));
            }

            return result;
        }

        /// <summary>
        /// IsValid is reset first, so empty text (zero bytes), a null string or invalid base64
        /// leaves it false. On success the bytes are hashed and written to disk as a thumbnail. The
        /// same object is updated and returned.
        /// </summary>
        static ProfileImageInfo ProcessProfileImage(ProfileImageInfo info)
        {
            info.IsValid = false;
            try
            {
                info.ImageBytes = Convert.FromBase64String(info.ImageBase64);
                if (info.ImageBytes.Length > 0)
                {
                    info.ImageMD5 = HashCrc32.GetMD5HashFromByteArray(info.ImageBytes);
                    ImageRelated.SaveThumbnailFileToDisk(info.ImageBytes);
                    info.IsValid = true;
                }
            }
            catch (Exception ex)
            {
                string b64 = info?.ImageBase64;
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => b64, false));
            }
            return info;
        }

        /// <summary>
        /// Audio whose UserID matches this device's profile ID is flagged through the ref argument
        /// and returns false without playing. Only a PaPttAudioRecording message marked real-time
        /// and carrying base64 data is written to a temp .mp4 and played. An exception is logged
        /// and returns false.
        /// </summary>
        public static bool HandleRealTimeAudio(MessageWithUserID msg, ref bool isLocalGeneratedPaPttAudio)
        {

            using (var methodLogger = MethodLoggerX.Log())
            {
                bool retVal = false;
                // Reset up front, so the flag ends false on every path except the own-audio
                // return.
                isLocalGeneratedPaPttAudio = false;

                try
                {
                    // ignore audios sent by currently logged in user
                    if (msg.UserID.EqualsInsensitive(FendaDorConfig.DeviceProfileID))
                    {
                        isLocalGeneratedPaPttAudio = true;
                        return false;
                    }

                    // The host is only used when audio is written. If it is null at that point,
                    // the call on it throws and the method returns false.
                    FendaDorHost host = ClientShared.Instance.GetFendadorHostByID(msg.AppID);

                    if (msg.MsgType == (int)MessageTypes.PaPttAudioRecording)
                    {
                        log.Info($"PaPtt Audio recording received");

                        if (msg.IsRealTimeMessage)
                        {
                            log.Info($"PaPtt REALTIME audio recording received");

                            if (!string.IsNullOrEmpty(msg.Base64Data))
                            {
                                string audioPath = System.IO.Path.Combine(host.GetPublicCircleTempFolder(), System.Guid.NewGuid().ToString() + ".mp4");
                                Paths.SafeDelete(audioPath);
                                byte[] data = System.Convert.FromBase64String(msg.Base64Data);
                                File.WriteAllBytes(audioPath, data);
                                retVal = ClientShared.Instance.PlatformSpecificHandler.PaPttPlayRecording(audioPath);
                            }
                        }
                    }

                    retVal = true;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                    retVal = false;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Appends " secs" when the text parses as a double under the current culture, so "42"
        /// gives "42 secs". Any other text, including null or empty, is returned unchanged.
        /// </summary>
        public static string GetSecondsAgo(string numSeconds)
        {
            string retVal = string.Empty;
            double dSeconds = 0;

            if (Double.TryParse(numSeconds, out dSeconds))
                retVal = numSeconds + " secs";
            else
                retVal = numSeconds;

            return retVal;
        }

    }

    /// <summary>
    /// Carries an image through ProcessProfileImage: ImageBase64 is the input, and ImageBytes,
    /// ImageMD5 and IsValid are filled from it.
    /// </summary>
    public class ProfileImageInfo
    {
        public string ImageMD5;
        public byte[] ImageBytes;
        public bool IsValid;
        public string ImageBase64;
    }
}
