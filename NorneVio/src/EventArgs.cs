/*
 * Defines event payload classes for circle, message, file, sync and settings notifications, plus a
 * holder for two online/offline timestamps that start at DateTime.MinValue. Several payloads
 * inherit the circle's AppID from BaseCircleEventArgs. MessagesChangedEvtArgs can test whether a
 * message change concerns a given host or topic.
 */
using System;
using System.Collections.Generic;
using MessagesPCL;

namespace NorneVio
{
    #region online status messages

    public class OnlineOfflineMessages{

        public DateTime RTM_UserStatusOffline = DateTime.MinValue;
        public DateTime RTM_UserStatusOnline = DateTime.MinValue;
    
    }

    #endregion

    #region Event args classes

    public class BaseCircleEventArgs : EventArgs
    {
        public string AppID { get; set; }
    }

    public class CircleMemberStatusChangedEventArgs : BaseCircleEventArgs
    {
        public MemberJoinStatus MemberJoinStatus { get; set; }
    }

    public class NewMessageEventArgs : EventArgs
    {
        public MessageWithUserID Message { get; set; }
    }

    public class FileItemClickedEventArgs : EventArgs
    {
        public object FileItem { get; set; }
        
    }

    public class MessagesChangedEvtArgs : EventArgs
    {
        public MessageWithUserID Message { get; set; }

        /// <summary>
        /// Starts as an empty list, so MatchesHostTopic can call Contains without a null check
        /// unless a caller assigns null.
        /// </summary>
        public List<string> TopicsAffectedForMessagesChanged { get; set; } = new List<string>();
        public string CircleAffectedForMessagesChanged { get; set; } = string.Empty;
        public bool IsMessageSourceLocalDevice { get; set; } = false;
        
        /// <summary>
        /// Returns true when the host's AppID matches the affected circle ignoring case, or
        /// otherwise when topicId is non-empty and in the affected topics. A null host goes
        /// straight to the topic check; for example, a host with AppID "A", circle "B" and topic
        /// "t" in the list still returns true.
        /// </summary>
        public bool MatchesHostTopic(FendaDorHost host, string topicId)
        {

            bool retval = false;

            if (host != null)
            {
                if (host.AppID.EqualsInsensitive(this.CircleAffectedForMessagesChanged))
                {
                    retval = true;
                }
            }

            // Runs only when the circle did not already match.
            if ((!retval) && (topicId.NotNullEmpty()))
            {

                if (this.TopicsAffectedForMessagesChanged.Contains(topicId, true))
                {
                    retval = true;
                }

            }

            return retval;
        }
    }

    public class NewMessagesEventArgs : EventArgs
    {
        public List<MessageWithUserID> Msgs { get; set; }

        public override string ToString()
        {
            string msgs = "";

            // Msgs must be non-null, or the foreach throws. Each message gets a trailing newline,
            // so an empty list yields "".
            foreach (var m in Msgs)
            {
                msgs += m.ToString() + System.Environment.NewLine;
            }

            return msgs;

        }
    }

    public class FileUpdatedEventArgs : BaseCircleEventArgs
    {
    }

    public class FileMapUpdatedEventArgs : BaseCircleEventArgs
    {
    }

    public class PeerDetailsUpdatedEventArgs : BaseCircleEventArgs
    {
        public string MasterProfileID { get; set; }
    }

    public class SyncStatusEventArgs : BaseCircleEventArgs
    {
        public FileSyncStatus SyncStatus { get; set; }
    }

    public class SettingsUpdatedEventArgs : BaseCircleEventArgs
    {
        public string SettingsFilePath { get; set; }
    }

    public class SystemInfoMessageEventArgs : BaseCircleEventArgs
    {
        public string SystemInternalInfoMessageText { get; set; }

    }

    #endregion
}
