/*
 * Represents one question in a topic's Q&A thread and serves as the root of an object graph
 * rebuilt from a flat list of messages. GetQandaObjectGraph and QandAQuestionByDescendantMsgId
 * fetch every Q&A message for the topic and build the question from its own message. LoadItUp then
 * sorts the remaining messages by type and Context into comments, votes, answers (which load their
 * own children), the selected answer and follower events. Each change is recorded as a new message
 * through the static helpers, and the instance methods then append to the local lists so the graph
 * stays current without a reload. Votes, followers and the selected answer are replayed from
 * message history rather than kept as mutable state.
 */
using MessagesPCL;
using Newtonsoft.Json;
using NorneVio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio
{
    public class QandAQuestion : BaseMsgForWrapper, INotifyPropertyChanged
    {
        /// <summary>
        /// Answers in the order their messages arrive; each has Parent set to this question.
        /// </summary>
        private List<QandAAnswer> m_answers;
        private FendaDorHost m_host;
        /// <summary>
        /// Raw add and remove follower events in arrival order; Followers replays them to get the
        /// current set.
        /// </summary>
        private List<QandAFollower> m_followerMsgs;
        private List<QandAComment> m_comments;
        /// <summary>
        /// ID of the selected answer. It is kept even when no loaded answer has that ID, and it is
        /// empty after an unselect.
        /// </summary>
        private string m_answerID;
        private string m_keywords;
        private string m_title;
        /// <summary>
        /// All up and down vote messages on the question, from every user.
        /// </summary>
        private List<QandAVote> m_votes;

        public string QuestionID
        {
            get
            {
                // The question's own message ID; every direct child message has it as Context.
                return MsgID;
            }
        }

        public string OwnerID
        {
            get
            {
                return UserID;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both constructors set this from the message time, but only the creating constructor sets
        /// ModifiedMsgTime.
        /// </summary>
        public DateTime CreatedMsgTime { get; set; }
        public DateTime ModifiedMsgTime { get; set; }

        public List<QandAAnswer> Answers
        {
            get
            {
                return m_answers;
            }
        }

        public List<string> Followers
        {
            get
            {
                // Replays follower events in order: an add puts the ID in once, and a remove takes
                // it out. For the events add A, add A, remove A, the result is empty. A remove for
                // an ID not present is only logged. A new list is built on every read.
                List<string> FollowersByMasterProfileId = new List<string>();

                foreach (QandAFollower follower in m_followerMsgs)
                {
                    if (follower.MsgType == (int)MessageTypes.QuestionFollowerAdd)
                    {
                        if (!FollowersByMasterProfileId.Contains(follower.FollowerID))
                            FollowersByMasterProfileId.Add(follower.FollowerID);
                    }

                    if (follower.MsgType == (int)MessageTypes.QuestionFollowerRemove)
                    {
                        if (FollowersByMasterProfileId.Contains(follower.FollowerID))
                            FollowersByMasterProfileId.Remove(follower.FollowerID);
                        else
                            log.Warn("WHOA!  We tried to remove a follower that wasn't a follower!");
                    }
                }
                return FollowersByMasterProfileId;
            }
        }
        public int AnswersCount
        {
            get
            {
                return Answers.Count;
            }
        }

        public List<QandAComment> Comments
        {
            get
            {
                return m_comments;
            }
        }

        public string AnswerID
        {
            get
            {
                return m_answerID;
            }
        }

        /// <summary>
        /// The selected answer object, or null when nothing is selected or when the selected ID
        /// matches no loaded answer.
        /// </summary>
        public QandAAnswer Answer { get; set; }

        public string Keywords
        {
            get
            {
                return m_keywords;
            }
        }

        public string Title
        {
            get
            {
                return m_title;
            }
        }

        public string Description
        {
            get
            {
                // The question body is the message's markup text; the title and keywords live in
                // the JSON metadata instead.
                return MarkupText;
            }
        }

        public List<QandAVote> Votes
        {
            get
            {
                return m_votes;
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // helper
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public int VoteTally
        {
            get
            {
                // Net question score: each up vote adds one and each down vote subtracts one;
                // other types are logged and skipped.
                int VoteTally = 0;
                foreach (QandAVote v in m_votes)
                {
                    if (v.MsgType == (int)MessageTypes.QuestionVoteUp)
                        VoteTally += 1;
                    else if (v.MsgType == (int)MessageTypes.QuestionVoteDown)
                        VoteTally += -1;
                    else
                        log.Warn("Unknown type in Question voting collection.");
                }
                return VoteTally;
            }
        }

        /// <summary>
        /// Creating constructor. The title and keywords are serialized to JSON and sent as
        /// additional data, the body carries the description, and the two ID arguments after the
        /// topic are empty because a question has no parent. The message is saved before
        /// LoadFromMsg fills in the inherited fields.
        /// </summary>
        public QandAQuestion(FendaDorHost host, string topicID, string title, string description, string keywords)
        {
            m_host = host;

            m_followerMsgs = new List<QandAFollower>();
            m_answers = new List<QandAAnswer>();
            m_comments = new List<QandAComment>();
            m_votes = new List<QandAVote>();


            QuestionMetaData additionalDataStructure = new QuestionMetaData { Title = title, 
                                                                              Keywords = keywords };

            string additionalData = JsonConvert.SerializeObject(additionalDataStructure);

            // The fields take the same values that were just written into the JSON.
            m_title = additionalDataStructure.Title;
            m_keywords = additionalDataStructure.Keywords;

            MessageWithUserID qandaQuestionMsg = m_host.SaveMessageSendEncrypted(MessageTypes.Question,
                                               MessageSubTypes.QAndA,
                                               description,
                                               topicID, "",
                                               "",
                                               "",
                                               additionalData,
                                               true);

            LoadFromMsg(qandaQuestionMsg);

            // Both times start at the time of the newly saved message.
            CreatedMsgTime = MsgTime;
            ModifiedMsgTime = MsgTime;

            SetIsOwner(m_host);
        }

        /// <summary>
        /// Finds the question that owns any message in a topic. A question ID is used directly; for
        /// an answer, comment, vote or follower ID, the descendant's ObjectPath is used as the
        /// question ID. The method returns null when either message is missing or when any
        /// exception occurs, which is logged.
        /// </summary>
        public static QandAQuestion QandAQuestionByDescendantMsgId(FendaDorHost host, string topicId, string descendantMsgId)
        {
            QandAQuestion qandaQuestion = null;
            try
            {
                var et = new ElapsedTimer(EH.MethodName("QandAQuestionByDescendantMsgId"));

                //Load graph from host
                List<MessageWithUserID> msgs = host.GetMessagesWithUserIdForObjectContext(topicId, QandAConstants.QAndAMessageTypes, et);

                String parentQuestionId = String.Empty;
                // SingleOrDefault returns null when nothing matches and throws when an ID matches
                // more than one message; that exception is caught below and the method returns
                // null.
                var descendantMsg = msgs.Where(qry => qry.MsgID == descendantMsgId).SingleOrDefault();
                if (descendantMsg != null)
                {
                    if (descendantMsg.MsgType == (int)MessageTypes.Question)
                    {
                        parentQuestionId = descendantMsgId;
                    }
                    else
                    {
                        // Answer comments and answer votes have the answer ID as Context, so
                        // ObjectPath is read here as the question ID instead.
                        parentQuestionId = descendantMsg.ObjectPath;
                    }

                    var qnMsg = msgs.Where(qry => qry.MsgID == parentQuestionId).SingleOrDefault();
                    if (qnMsg != null)
                    {
                        qandaQuestion = new QandAQuestion(host, qnMsg);
                        // LoadItUp receives the same full list, so every descendant in the topic
                        // can be attached.
                        qandaQuestion.LoadItUp(msgs);
                    }
                    else
                    {
                        log.WarnFormat("{0} unable to load {1}", EH.MethodName("QandAQuestionByDescendantMsgId"), ReflectionHelper.MiniPrint(() => descendantMsgId));
                    }
                }
            }
            catch (Exception ex)
            {
                qandaQuestion = null;
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => host), ReflectionHelper.PrintNameVal(() => topicId), ReflectionHelper.PrintNameVal(() => descendantMsgId));
            }

            return qandaQuestion;
        }

        /// <summary>
        /// Loads all Q&amp;A messages for the topic and builds the full graph for one question ID.
        /// It returns null when the question is absent, when its ID appears twice, or when any
        /// exception occurs, which is logged.
        /// </summary>
        public static QandAQuestion GetQandaObjectGraph(FendaDorHost host, string topicId, string questionId)
        {
            QandAQuestion qquestion = null;
            try
            {
                var et = new ElapsedTimer(EH.MethodName("GetQandaObjectGraph"));

                //Load graph from host
                List<MessageWithUserID> msgs = host.GetMessagesWithUserIdForObjectContext(topicId, QandAConstants.QAndAMessageTypes, et);

                MessageWithUserID qnMsg = msgs.Where(qry => qry.MsgID == questionId).SingleOrDefault();
                if (qnMsg != null)
                {
                    qquestion = new QandAQuestion(host, qnMsg);
                    qquestion.LoadItUp(msgs);
                }
            }
            catch (Exception ex)
            {
                qquestion = null;
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => host), ReflectionHelper.PrintNameVal(() => topicId), ReflectionHelper.PrintNameVal(() => questionId));
            }

            return qquestion;
        }

        /// <summary>
        /// Constructs a question object from a particular question MessageWithUserID
        /// </summary>
        /// <param name="host"></param>
        /// <param name="msg"></param>
        public QandAQuestion(FendaDorHost host, MessageWithUserID msg)
        {
            // Loads an existing question. The child lists start empty here and are filled only
            // when LoadItUp is called.
            m_host = host;

            CreatedMsgTime = msg.MsgTime;

            m_followerMsgs = new List<QandAFollower>();
            m_answers = new List<QandAAnswer>();
            m_comments = new List<QandAComment>();
            m_votes = new List<QandAVote>();

            LoadFromMsg(msg);


            // The title and keywords are read back from the same JSON metadata that the creating
            // constructor writes.
            QuestionMetaData additionalDataStructure = JsonConvert.DeserializeObject<QuestionMetaData>(msg.AdditionalDataJson);
            m_title = additionalDataStructure.Title;
            m_keywords = additionalDataStructure.Keywords;

            SetIsOwner(m_host);
        }

        /// <summary>
        /// Sorts the flat message list into children of this question by matching Context against
        /// QuestionID. Answers are loaded before the selection events so that Answer can be
        /// resolved among them. Nothing is deduplicated, so a second call duplicates every child.
        /// </summary>
        public void LoadItUp(List<MessageWithUserID> msgs)
        {
            //load question comments
            var questionCommentMsgs = msgs.Where(m => (m.MsgType == (int)MessageTypes.QuestionComment) && (m.Context == QuestionID)).ToList();
            foreach (MessageWithUserID questionCommentMsg in questionCommentMsgs)
            {
                QandAComment commentObj = new QandAComment(questionCommentMsg);
                commentObj.SetIsOwner(m_host);
                commentObj.Parent = this;
                m_comments.Add(commentObj);
            }

            // load question votes
            var questionVotesMsgs = msgs.Where(m => ((m.MsgType == (int)MessageTypes.QuestionVoteUp)
                                    || (m.MsgType == (int)MessageTypes.QuestionVoteDown))
                                    && (m.Context == QuestionID)).ToList();
            foreach (MessageWithUserID questionVoteMsg in questionVotesMsgs)
            {
                QandAVote voteObj = new QandAVote(questionVoteMsg);
                voteObj.SetIsOwner(m_host);
                voteObj.Parent = this;
                m_votes.Add(voteObj);
            }

            //load answers
            var answerMsgs = msgs.Where(m => (m.MsgType == (int)MessageTypes.Answer) && (m.Context == QuestionID)).ToList();
            foreach (MessageWithUserID answerMsg in answerMsgs)
            {
                QandAAnswer answerObj = new QandAAnswer(m_host, answerMsg);
                answerObj.Parent = this;
                m_answers.Add(answerObj);
                // Each answer picks its own comments and votes out of the same full list.
                answerObj.LoadItUp(msgs); // parent loads children
            }

            //load selected answer
            var answerConfirmedMsgs = msgs.Where(m => ((m.MsgType == (int)MessageTypes.QuestionAnswer)
                                          || (m.MsgType == (int)MessageTypes.UnSelectQuestionAnswer))
                                          && (m.Context == QuestionID)).ToList();
            // Select and unselect events are replayed in list order. An unselect clears the
            // selection only when its ID matches the current Answer, ignoring case. For example,
            // select A, select B, unselect A leaves B selected.
            foreach (MessageWithUserID answerConfirmedMsg in answerConfirmedMsgs)
            {
                if (answerConfirmedMsg.MsgType == (int)MessageTypes.QuestionAnswer)
                {
                    // A selection message carries the chosen answer ID as its body.
                    m_answerID = answerConfirmedMsg.MarkupText;
                    Answer = m_answers.Where(a => a.MsgID == m_answerID).FirstOrDefault();
                }

                if (answerConfirmedMsg.MsgType == (int)MessageTypes.UnSelectQuestionAnswer)
                {
                    if ((Answer != null) && (Answer.AnswerID.EqualsInsensitive(answerConfirmedMsg.MarkupText)))
                    {
                        m_answerID = "";
                        Answer = null;
                    }
                }

            }

            //load followers
            var followersMsgs = msgs.Where(m => ((m.MsgType == (int)MessageTypes.QuestionFollowerAdd)
                                 || (m.MsgType == (int)MessageTypes.QuestionFollowerRemove))
                                 && (m.Context == QuestionID)).ToList();
            foreach (MessageWithUserID followersMsg in followersMsgs)
            {
                // Follower events are kept raw; Followers computes the current set from them.
                QandAFollower qandaFollower = new QandAFollower(followersMsg);
                qandaFollower.SetIsOwner(m_host);
                qandaFollower.Parent = this;
                m_followerMsgs.Add(qandaFollower);
            }
        }

        internal static string GetQuestionAnswerBlurb(FendaDorHost host, MessageWithUserID msg)
        {
            string retVal = string.Empty;

            try
            {
                // The message's Context is taken as the question ID and ChannelID as the topic. If
                // the question can't be loaded, qanda is null; the exception raised by reading
                // Title is caught and logged, and the empty string is returned.
                var qanda = GetQandaObjectGraph(host, msg.ChannelID, msg.Context);

                retVal = string.Format("An answer was accepted for: '{0}'", qanda.Title);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg));
            }
            return retVal;
        }

        /// <summary>
        /// Returns the title from question metadata JSON, or the empty string after logging any
        /// failure to parse or read it.
        /// </summary>
        internal static string ExtractQandaQuestionTitle(string json)
        {
            string retVal = string.Empty;

            try
            {
                QuestionMetaData questionMetaData = JsonConvert.DeserializeObject<QuestionMetaData>(json);

                retVal = questionMetaData.Title;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => json));
            }
            return retVal;
        }

        /// <summary>
        /// Same as the title extractor, but returns the keywords.
        /// </summary>
        internal static string ExtractQandaQuestionKeywords(string json)
        {
            string retVal = string.Empty;

            try
            {
                QuestionMetaData questionMetaData = JsonConvert.DeserializeObject<QuestionMetaData>(json);

                retVal = questionMetaData.Keywords;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => json));
            }
            return retVal;
        }

        /// <summary>
        /// Each static helper records one Q&amp;A event through the host and returns the saved
        /// message, and callers build local objects from it. A question comment passes the question
        /// ID in both ID positions.
        /// </summary>
        public static MessageWithUserID AddQuestionComment(FendaDorHost host, string channelID, string questionID, string comment)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.QuestionComment,
                MessageSubTypes.QAndA,
                comment,
                channelID,
                questionID,
                questionID
                ,"","", true);
        }

        /// <summary>
        /// The answer text is the body; QandAQuestion.LoadItUp later finds the answer by Context
        /// equal to the question ID.
        /// </summary>
        public static MessageWithUserID AddAnswer(FendaDorHost host, string channelID, string questionID, string answer)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Answer,
                MessageSubTypes.QAndA,
                answer,
                channelID,
                questionID,
                questionID, "", "", true);
        }

        /// <summary>
        /// Records the selection as an event with the answer ID in the body, which LoadItUp reads
        /// back from MarkupText.
        /// </summary>
        public static MessageWithUserID SelectAnswer(FendaDorHost host, string channelID, string questionID, string answerID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.QuestionAnswer,
                MessageSubTypes.QAndA,
                answerID,
                channelID,
                questionID,
                questionID, "", "", true);
        }

        /// <summary>
        /// During replay, LoadItUp clears the selection only if this body matches the currently
        /// selected answer's ID.
        /// </summary>
        public static MessageWithUserID UnSelectAnswer(FendaDorHost host, string channelID, string questionID, string answerID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.UnSelectQuestionAnswer,
                MessageSubTypes.QAndA,
                answerID, // but whichever it is, it's now in the message body!
                channelID,
                questionID,
                questionID, "", "", true);
        }

        /// <summary>
        /// Each call adds another vote message; VoteUp and VoteDown decide whether a vote may be
        /// cast at all.
        /// </summary>
        public static MessageWithUserID VoteQuestionUp(FendaDorHost host, string channelID, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.QuestionVoteUp,
                MessageSubTypes.QAndA,
                "", // empty because nothing needed to be here, it's a pure vote at any level within the thread.
                channelID,
                questionID,
                questionID, "", "", true);
        }

        public static MessageWithUserID VoteQuestionDown(FendaDorHost host, string channelID, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.QuestionVoteDown,
                MessageSubTypes.QAndA,
                "",
                channelID,
                questionID,
                questionID, "", "", true);
        }

        /// <summary>
        /// The answer ID comes first so that QandAAnswer.LoadItUp matches the comment on Context,
        /// and the question ID follows so the owning question can be found from the comment.
        /// </summary>
        public static MessageWithUserID AddAnswerComment(FendaDorHost host, string channelID, string answerID, string comment, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.AnswerComment,
                MessageSubTypes.QAndA,
                comment,
                channelID,
                answerID,
                questionID, "", "", true);
        }

        public static MessageWithUserID VoteAnswerUp(FendaDorHost host, string channelID, string answerID, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.AnswerVoteUp,
                MessageSubTypes.QAndA,
                "", // empty because nothing needed to be here, it's a pure vote at any level within the thread.
                channelID,
                answerID,
                questionID, "", "", true);
        }

        public static MessageWithUserID VoteAnswerDown(FendaDorHost host, string channelID, string answerID, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.AnswerVoteDown,
                MessageSubTypes.QAndA,
                "", // empty because nothing needed to be here, it's a pure vote at any level within the thread.
                channelID,
                answerID,
                questionID, "", "", true);
        }

        /// <summary>
        /// Follower add and remove events put the follower's master profile ID in the body.
        /// </summary>
        public static MessageWithUserID FollowerAdd(FendaDorHost host, string channelID, string questionID, string followerMasterID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.QuestionFollowerAdd,
                MessageSubTypes.QAndA,
                followerMasterID,
                channelID,
                questionID,
                questionID, "", "", true);
        }

        public static MessageWithUserID FollowerRemove(FendaDorHost host, string channelID, string questionID, string followerMasterID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.QuestionFollowerRemove,
                MessageSubTypes.QAndA,
                followerMasterID,
                channelID,
                questionID,
                questionID, "", "", true);
        }

        /// <summary>
        /// Topic-level follow events have no question, so both ID arguments are empty; LoadItUp
        /// never reads these message types.
        /// </summary>
        public static MessageWithUserID FollowTopic(FendaDorHost host, string channelID, string followerMasterID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.QandATopicFollowerAdd,
                MessageSubTypes.QAndA,
                followerMasterID,
                channelID,
                "",
                "", "", "", true);
        }

        public static MessageWithUserID UnfollowTopic(FendaDorHost host, string channelID, string followerMasterID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.QandATopicFollowerRemove,
                MessageSubTypes.QAndA,
                followerMasterID,
                channelID,
                "",
                "", "", "", true);
        }


        /// <summary>
        /// Records the comment and then appends it locally, so Comments reflects it without a
        /// reload.
        /// </summary>
        public QandAComment AddComment(string comment)
        {
            MessageWithUserID commentMsg = AddQuestionComment(m_host, ChannelID, QuestionID, comment);
            QandAComment commentObj = new QandAComment(commentMsg);
            commentObj.Parent = this;
            commentObj.SetIsOwner(m_host);
            m_comments.Add(commentObj);
            return commentObj;
        }

        public QandAAnswer AddAnswer(string answer)
        {
            // Calls the static overload of the same name, chosen by its four arguments.
            MessageWithUserID answerMsg = AddAnswer(m_host, ChannelID, QuestionID, answer);
            // The new answer starts with Parent set and with empty comment and vote lists.
            QandAAnswer answerObj = new QandAAnswer(m_host, answerMsg);
            answerObj.Parent = this;
            m_answers.Add(answerObj);
            return answerObj;
        }

        /// <summary>
        /// Records the selection and then resolves Answer among the loaded answers. If answerID
        /// matches none of them, AnswerID still changes but Answer becomes null. The saved message
        /// itself is not used.
        /// </summary>
        public void SelectAnswer(string answerID)
        {
            MessageWithUserID answerSelectedMsg = SelectAnswer(m_host, ChannelID, QuestionID, answerID);
            m_answerID = answerID;
            Answer = m_answers.Where(a => a.MsgID == m_answerID).FirstOrDefault();

        }

        /// <summary>
        /// Clears the local selection whatever answerID is passed, while LoadItUp clears it only
        /// when the ID matches. Returns the ID of the unselect message.
        /// </summary>
        public string UnselectAnswer(string answerID)
        {
            MessageWithUserID answerSelectedMsg = UnSelectAnswer(m_host, ChannelID, QuestionID, answerID);
            m_answerID = "";
            Answer = null;
            return answerSelectedMsg.MsgID;
        }

        public bool VoteUp()
        {
            // Refused only when the user's net vote is already up; from a net of -1, an up vote
            // brings the status to NoVotes.
            if (CurrentUserVoteStatus != VoteStatus.VotedUp)
            {
                MessageWithUserID voteMsg = VoteQuestionUp(m_host, ChannelID, QuestionID);
                QandAVote voteObj = new QandAVote(voteMsg);
                voteObj.SetIsOwner(m_host);
                voteObj.Parent = this;
                m_votes.Add(voteObj);
                // Announces VoteTally, the computed score that changes with the new vote.
                OnPropertyChanged("VoteTally");
                return true;
            }

            return false;
        }

        public bool VoteDown()
        {
            if (CurrentUserVoteStatus != VoteStatus.VotedDown)
            {
                MessageWithUserID voteMsg = VoteQuestionDown(m_host, ChannelID, QuestionID);
                QandAVote voteObj = new QandAVote(voteMsg);
                voteObj.SetIsOwner(m_host);
                voteObj.Parent = this;
                m_votes.Add(voteObj);
                OnPropertyChanged("VoteTally");
                return true;
            }

            return false;
        }

        public VoteStatus CurrentUserVoteStatus
        {
            get
            {
                // Only the current user's own votes count: a positive net gives VotedUp, a
                // negative net VotedDown and zero NoVotes.
                int CurrentUserVoteTally = 0;
                foreach (QandAVote v in m_votes)
                {
                    if (v.IsOwner)
                    {
                        switch ((MessageTypes)v.MsgType)
                        {
                            case MessageTypes.QuestionVoteUp:
                                CurrentUserVoteTally += 1;
                                break;
                            case MessageTypes.QuestionVoteDown:
                                CurrentUserVoteTally += -1;
                                break;
                        }

                    }
                }
                if (CurrentUserVoteTally == 0)
                    return VoteStatus.NoVotes;
                else
                    if (CurrentUserVoteTally < 0)
                    return VoteStatus.VotedDown;

                return VoteStatus.VotedUp;
            }
        }

        public bool CurrentUserIsFollowing
        {
			get
			{
				// Looks up the current user's master profile ID in the replayed Followers set.
				MasterProfileSettings local = m_host.PeerCache.GetMasterProfileCurrentUser();
				return Followers.Contains(local.MasterProfileID);
			}
        }

        /// <summary>
        /// A null or empty ID defaults to the current user. Nothing is sent and false is returned
        /// when the ID already follows, so repeated calls don't add duplicate events.
        /// </summary>
        public bool AddFollower(string masterProfileID = "")
        {
            if (string.IsNullOrEmpty(masterProfileID))
                masterProfileID = m_host.PeerCache.GetMasterProfileCurrentUser().MasterProfileID;

            if (!Followers.Contains(masterProfileID))
            {
                var followerMsg = FollowerAdd(m_host, ChannelID, QuestionID, masterProfileID);
                m_followerMsgs.Add(new QandAFollower(followerMsg));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same default as AddFollower, and a remove is sent only for a current follower,
        /// so events made here never trigger the removal warning in Followers.
        /// </summary>
        public bool RemoveFollower(string masterProfileID = "")
        {
            if (string.IsNullOrEmpty(masterProfileID))
                masterProfileID = m_host.PeerCache.GetMasterProfileCurrentUser().MasterProfileID;

            if (Followers.Contains(masterProfileID))
            {
                var followerMsg = FollowerRemove(m_host, ChannelID, QuestionID, masterProfileID);
                m_followerMsgs.Add(new QandAFollower(followerMsg));
                return true;
            }

            return false;
        }
    }
}
