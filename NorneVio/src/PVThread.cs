using MessagesPCL;
using NorneVio;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio
{
    /// <summary>
    /// A discussion thread under a topic, built from its ThreadNewThread message. ThreadName and ThreadID
    /// read the copied markup and message id.
    /// </summary>
    public class PVThread : MessageWithUserID
    {
        FendaDorHost m_host = null;
        private string m_topicId= string.Empty;
        public string ThreadName { get { return this.MarkupText; } }
        public string ThreadID { get { return this.MsgID; } }

        List<MessageWithUserID> _messages = null;
        public List<MessageWithUserID> Messages { get { return _messages; } }

        List<string> _followers = null;
        public List<string> Followers { get { return _followers; } }

        public PVThread(FendaDorHost host, string topicId, MessageWithUserID msg)
        {
            m_host = host;
            m_topicId = topicId;
            AppID = host.AppID;
            UserID = msg.UserID;
            MsgType = msg.MsgType;
            ChannelID = msg.ChannelID;
            Context = msg.Context;
            MsgTime = msg.MsgTime;
            MarkupText = msg.MarkupText;
            MsgID = msg.MsgID;
            MsgSubType = msg.MsgSubType;
        }

        /// <summary>
        /// Messages and Followers stay null until this runs.
        /// </summary>
        public void LoadItUp()
        {
            ElapsedTimer pageTimer = new ElapsedTimer(EH.MethodName("LoadItUp"));
            _messages = m_host.GetMessagesWithUserIdForObjectContext(m_topicId, MessageWithUserID.ChatStreamRelatedMessageTypes, pageTimer, null, this.ThreadID);

            List<MessageTypes> followTypes = new List<MessageTypes>() { MessageTypes.ThreadFollowerAdd, MessageTypes.ThreadFollowerRemove };
            _followers = new List<string>();
            List<MessageWithUserID> activeFollowers = m_host.GetMessagesWithUserIdForObjectContext(m_topicId, followTypes, pageTimer, null, this.ThreadID);
            // The assumption that messages are in time order isn't valid.  People's clocks can differ, so we really need unique keys based on 
            // followers who will often be people who downloaded a topic, so they will have a different user id (different than the topic creator).
            foreach (MessageWithUserID followMessage in activeFollowers)
            {
                // Follow and unfollow messages are replayed in the order returned, so each user's
                // last message wins and a user appears at most once.
                if (followMessage.MsgType == (int)MessageTypes.ThreadFollowerAdd)
                {
                    if (!_followers.Contains(followMessage.UserID))
                        _followers.Add(followMessage.UserID);
                }
                else
                {
                    if (_followers.Contains(followMessage.UserID))
                        _followers.Remove(followMessage.UserID);
                }
            }
        }

        public MessageWithUserID AddMessaage(string markup)
        {
            return m_host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.Threads, markup, m_topicId, this.ThreadID);
        }

        /// <summary>
        /// LoadItUp must have run first, because _followers is null before it. The local list is
        /// updated from the saved message without reloading.
        /// </summary>
        public MessageWithUserID Follow()
        {
            MessageWithUserID m = m_host.SaveMessageSendEncrypted(MessageTypes.ThreadFollowerAdd, MessageSubTypes.Threads, "", m_topicId, this.ThreadID);
            if (!_followers.Contains(m.UserID)) _followers.Add(m.UserID);
            return m;
        }

        /// <summary>
        /// Has the same LoadItUp precondition as Follow, and removes the saving user locally.
        /// </summary>
        public MessageWithUserID Unfollow()
        {
            MessageWithUserID m = m_host.SaveMessageSendEncrypted(MessageTypes.ThreadFollowerRemove, MessageSubTypes.Threads, "", m_topicId, this.ThreadID);
            if (_followers.Contains(m.UserID)) _followers.Remove(m.UserID);
            return m;
        }
    }
}
