using System;
using MessagesPCL;

namespace NorneVio
{
    /// <summary>
    /// Kind of a chat entry handed to the JavaScript UI: a message, or the divider shown before the
    /// first message of each day.
    /// </summary>
    public enum EntryTypeEnum
    {
        Message = 0,
        DayDivider = 1
    }

    /// <summary>
    /// One chat entry in the shape the JavaScript UI reads. Times: MessageDateTime is UTC,
    /// MessageTime is the same instant in JavaScript milliseconds.
    /// </summary>
    [Serializable]
    public class ChatEntryForJS
    {
        private static IPALog m_log;
        private static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        const string DAY_DIVIDER_ID_PREFIX = "daydivider-";

        public EntryTypeEnum ClientEntryType { get; set; } = EntryTypeEnum.Message;
        public string DayDividerID { get; set; } = string.Empty;
        public string MsgID { get; set; } = string.Empty;
        public int MessageType { get; set; }
        public int MsgTypePreTransform { get; set; }
        public string MarkupText { get; set; } = string.Empty;
        public string MarkupTextNotEnhanced { get; set; } = string.Empty;
        public string MasterProfileID { get; set; }
        public string DeviceProfileId { get; set; }
        public string UserName { get; set; } = string.Empty;
        public string avatarPath { get; set; } = string.Empty;
        public string ThumbnailPath { get; set; } = string.Empty;
        public DateTime MessageDateTime { get; set; }
        public string MessageTime { get; set; } = string.Empty;
        public string MessageHeaderName { get; set; } = string.Empty;
        public string MessageHeaderDateTime { get; set; } = string.Empty;
        public bool Deleted { get; set; } = false;

        /// <summary>
        /// The divider id is the local calendar day of the message, in ISO form (yyyy-MM-dd), so all
        /// messages of one local day share it.
        /// </summary>
        public static string GetDayDividerId(DateTime msgTime)
        {
            return DateTime.SpecifyKind(msgTime, DateTimeKind.Utc).ToLocalTime().ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Divider for the day of the given entry; it is timed at the start of that local day so that
        /// ordering by MessageDateTime puts it before the day's messages.
        /// </summary>
        public static ChatEntryForJS NewDayDivider(ChatEntryForJS entry)
        {
            var dayID = GetDayDividerId(entry.MessageDateTime);
            var localDayStart = DateTime.SpecifyKind(entry.MessageDateTime, DateTimeKind.Utc).ToLocalTime().Date;
            var divider = new ChatEntryForJS();
            divider.ClientEntryType = EntryTypeEnum.DayDivider;
            divider.DayDividerID = dayID;
            divider.MsgID = DAY_DIVIDER_ID_PREFIX + dayID;
            divider.MessageDateTime = localDayStart.ToUniversalTime();
            divider.MessageTime = DateTimeExtensions.UtcToJavascriptMillisecondsLocal(divider.MessageDateTime);
            divider.MarkupText = divider.MarkupTextNotEnhanced = localDayStart.ToLongDateString();
            divider.MessageHeaderDateTime = localDayStart.ToLongDateString();
            return divider;
        }

        /// <summary>
        /// Builds the entry for a stored or received message; the sender's name and avatar come from
        /// the master profile of the sending device. An unknown device leaves MasterProfileID null, so
        /// the cache fills it in once the profile arrives.
        /// </summary>
        public static ChatEntryForJS FromMessageWithUserIdFillOutMasterProfileDetails(MessageWithUserID msg, FendaDorHost host)
        {
            var js = new ChatEntryForJS();
            try
            {
                var msgTimeUtc = DateTime.SpecifyKind(msg.MsgTime, DateTimeKind.Utc);
                js.MsgID = msg.MsgID;
                js.MessageType = msg.MsgType;
                js.MsgTypePreTransform = (int)msg.MsgTypePreTransform;
                js.MarkupTextNotEnhanced = msg.MarkupText;
                js.MarkupText = ClientShared.Instance.PlatformSpecificHandler.EnhanceMarkup(msg.MarkupText);
                js.DeviceProfileId = msg.UserID;
                js.MessageDateTime = msgTimeUtc;
                js.MessageTime = DateTimeExtensions.UtcToJavascriptMillisecondsLocal(msgTimeUtc);
                js.MessageHeaderDateTime = msgTimeUtc.ToLocalTime().ToShortTimeString();
                js.DayDividerID = GetDayDividerId(msgTimeUtc);
                js.Deleted = msg.Deleted;

                MasterProfileSettings mpf = host.PeerCache.GetMasterProfileForDeviceID(msg.UserID);
                if (mpf != null)
                {
                    js.MasterProfileID = mpf.MasterProfileID;
                    js.UserName = js.MessageHeaderName = mpf.MasterProfileDisplayName;
                    js.avatarPath = ClientShared.Instance.PlatformSpecificHandler.GetAvatarPathForMasterProfile(mpf);
                    js.ThumbnailPath = ClientShared.Instance.PlatformSpecificHandler.GetFilePathForThumbnail(UserInterfaceShared.GetMasterProfileImageBytesSafe(mpf), false);
                }
                else
                {
                    js.UserName = js.MessageHeaderName = PaConstants.Client.UNNAMED;
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg, false));
            }
            return js;
        }
    }
}
