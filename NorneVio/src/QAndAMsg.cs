using MessagesPCL;
using System;
using System.Collections.Generic;

namespace NorneVio
{
    /// <summary>
    /// Simple base message so we can load all the wrapper clases.
    /// </summary>
    public class BaseMsgForWrapper : MessageWithUserID
    {
        /// <summary>
        /// Load our class.
        /// </summary>
        public virtual void LoadFromMsg(MessageWithUserID msg)
        {
            // Copies only the common message fields so a derived wrapper can be filled from a
            // plain message. Extra fields in subclasses must be loaded by their overrides.
            MsgID = msg.MsgID;
            AppID = msg.AppID;
            ChannelID = msg.ChannelID;
            UserID = msg.UserID;
            MsgType = msg.MsgType;

            MsgTime = msg.MsgTime;
            MarkupText = msg.MarkupText;
            Context = msg.Context;
            ObjectPath = msg.ObjectPath;
            AdditionalDataJson = msg.AdditionalDataJson;
        }

        /// <summary>
        /// See if we are the owner.
        /// </summary>
        /// <param name="host">Host object.</param>
        /// <returns>Returns true if we are the owner, else false.</returns>
        public bool SetIsOwner(FendaDorHost host)
        {
            // A message counts as owned when its UserID is one of the current user's device IDs in
            // the master profile.
            MasterProfileSettings masterData = host.PeerCache.GetMasterProfileCurrentUser();

            // The result is cached in m_bIsOwner. IsOwner stays false until this method has been
            // called.
            m_bIsOwner = masterData.HasDeviceID(UserID);
            return m_bIsOwner;
        }

        /// <summary>
        /// True, if we own the message.
        /// </summary>
        public bool IsOwner
        {
            get { return m_bIsOwner; }
        }

        /// <summary>
        /// Hold our parent message.
        /// </summary>
        public Object Parent { get; set; }

        /// <summary>
        /// Defaults to false, so an unchecked wrapper reads as not owned.
        /// </summary>
        protected bool m_bIsOwner = false;

        /// <summary>
        /// Our local log.
        /// </summary>
        protected static IPALog log = Logging.GetClassLogger("");
    }

    /// <summary>
    /// Q and A Constants.
    /// </summary>
    public class QandAConstants
    {
        /// <summary>
        /// True if message type is a QA message.
        /// </summary>
        /// <param name="mt">Message type to check.</param>
        /// <returns>Returns true if the type is a QA message type.</returns>
        public static bool IsQAMsg(MessageTypes mt)
        {
            // This is a linear search over the list below. A new QA message type must be added
            // there, or this returns false for it.
            return QAndAMessageTypes.Contains(mt);
        }

        /// <summary>
        /// Hold the messages we consider to be QA type messages.
        /// </summary>
        public static List<MessageTypes> QAndAMessageTypes = new List<MessageTypes>() {
			MessageTypes.Question,
            MessageTypes.QuestionComment,
            MessageTypes.QuestionAnswer,
            MessageTypes.Answer,
            MessageTypes.AnswerComment,
            MessageTypes.QuestionVoteUp,
            MessageTypes.QuestionVoteDown,
            MessageTypes.AnswerVoteUp,
            MessageTypes.AnswerVoteDown,
            MessageTypes.QuestionFollowerAdd,
            MessageTypes.QuestionFollowerRemove,
            MessageTypes.QandATopicFollowerAdd,
            MessageTypes.QandATopicFollowerRemove,
            MessageTypes.UnSelectQuestionAnswer
        };
    }
}
