/*
 * Wraps one answer message in a Q&A thread and rebuilds its comments and votes from the flat
 * message list that its question hands it. QandAQuestion.LoadItUp creates each answer, sets Parent
 * and then calls LoadItUp here. New answers, comments and votes are first written through
 * QandAQuestion's static helpers and then appended to the local lists. The vote total and the
 * current user's vote status are recomputed from the vote list on every read, and PropertyChanged
 * announces "Vote" after each new vote.
 */
using MessagesPCL;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio
{
    public class QandAAnswer : BaseMsgForWrapper,INotifyPropertyChanged
    {
        /// <summary>
        /// Host passed to every save call and to SetIsOwner, so each loaded or new child can be
        /// marked as owned or not by the current user.
        /// </summary>
        private FendaDorHost m_host;
        private List<QandAComment> m_comments;
        /// <summary>
        /// Every up and down vote message cast on this answer, by any user; scores are derived from
        /// this list and never stored.
        /// </summary>
        private List<QandAVote> m_votes = new List<QandAVote>();

        public string QuestionID
        {
            get
            {
                // The answer's Context holds the ID of the question it answers, the key
                // QandAQuestion.LoadItUp uses to collect answers.
                return Context;
            }
        }

        public string AnswerID
        {
            get
            {
                return MsgID;
            }
        }


        public List<QandAComment> Comments
        {
            get
            {
                return m_comments;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // helper
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsAnswerConfirmedByOwner
        {
            get
            {
                // Parent must be a QandAQuestion or the cast throws; the result is true only when
                // this exact instance is the parent's selected Answer, compared by reference.
                QandAQuestion parentQuestion = (QandAQuestion)Parent;
                if (this == parentQuestion.Answer)
                    return true;

                return false;
            }
        }

        public List<QandAVote> Votes
        {
            get
            {
                return m_votes;
            }
        }

        public int Vote
        {
            get
            {
                // Net score: each up vote adds one and each down vote subtracts one, so two ups
                // and one down give 1; any other type is logged and not counted.
                int Vote = 0;
                foreach (QandAVote v in m_votes)
                {
                    if (v.MsgType == (int)MessageTypes.AnswerVoteUp)
                        Vote += 1;
                    else if (v.MsgType == (int)MessageTypes.AnswerVoteDown)
                        Vote += -1;
                    else
                        log.Warn("Unknown type in Answer voting collection.");
                }
                return Vote;
            }
        }

        public int VotesCount
        {
            get
            {
                return Votes.Count;
            }
        }

        public QandAAnswer Self
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Creates a brand-new answer: the message is saved first through QandAQuestion.AddAnswer,
        /// and this object then loads from the returned message. Parent is not set here.
        /// </summary>
        public QandAAnswer(FendaDorHost host, string topicID, string questionID, string answerText)
        {
            m_host = host;

            MessageWithUserID answerMsg = QandAQuestion.AddAnswer(m_host, topicID, questionID, answerText);

            // The list must exist before LoadItUp or AddComment append to it.
            m_comments = new List<QandAComment>();

            LoadFromMsg(answerMsg);

            SetIsOwner(m_host);

        }
        public QandAAnswer(FendaDorHost host, MessageWithUserID msg)
        {
            m_host = host;

            m_comments = new List<QandAComment>();
            LoadFromMsg(msg);
            SetIsOwner(m_host);
        }

        /// <summary>
        /// From the whole thread's messages, takes only the comments and votes whose Context equals
        /// this answer's ID, so children of other answers or of the question are skipped. Nothing
        /// checks for items already present, so a second call adds them again.
        /// </summary>
        public void LoadItUp(List<MessageWithUserID> msgs)
        {
            var answerCommentMsgs = msgs.Where(m => (m.MsgType == (int)MessageTypes.AnswerComment) && (m.Context == AnswerID)).ToList();
            foreach (MessageWithUserID answerCommentMsg in answerCommentMsgs)
            {
                QandAComment commentObj = new QandAComment(answerCommentMsg);
                commentObj.Parent = this;
                commentObj.SetIsOwner(m_host);
                m_comments.Add(commentObj);
            }

            var answerVotesMsgs = msgs.Where(m => ((m.MsgType == (int)MessageTypes.AnswerVoteDown) 
                                                || (m.MsgType == (int)MessageTypes.AnswerVoteUp))
                                                && (m.Context == AnswerID)).ToList();
            foreach (MessageWithUserID answerVoteMsg in answerVotesMsgs)
            {
                QandAVote voteObj = new QandAVote(answerVoteMsg);
                voteObj.Parent = this;
                voteObj.SetIsOwner(m_host);
                m_votes.Add(voteObj);
            }
        }

        public QandAComment AddComment(string comment)
        {
            // An answer comment carries the answer ID and then the question ID, and LoadItUp later
            // matches it on Context equal to this answer's ID.
            MessageWithUserID commentMsg = QandAQuestion.AddAnswerComment(m_host, ChannelID, AnswerID, comment, QuestionID);
            QandAComment commentObj = new QandAComment(commentMsg);
            commentObj.Parent = this;
            commentObj.SetIsOwner(m_host);
            m_comments.Add(commentObj);
            return commentObj;
        }

        public bool VoteUp()
        {
            // Refused only when the user's net vote is already up. From a net of -1, an up vote
            // brings the tally to 0, so the status becomes NoVotes rather than VotedUp.
            if (CurrentUserVoteStatus != VoteStatus.VotedUp)
            {
                MessageWithUserID voteMsg = QandAQuestion.VoteAnswerUp(m_host, ChannelID, AnswerID, QuestionID);
                QandAVote voteObj = new QandAVote(voteMsg);
                voteObj.SetIsOwner(m_host);
                voteObj.Parent = this;
                m_votes.Add(voteObj);
                OnPropertyChanged("Vote");
                return true;
            }

            return false;
        }

        public bool VoteDown()
        {
            // Mirror of VoteUp: refused only when the user's net vote is already down.
            if (CurrentUserVoteStatus != VoteStatus.VotedDown)
            {
                MessageWithUserID voteMsg = QandAQuestion.VoteAnswerDown(m_host, ChannelID, AnswerID, QuestionID);
                QandAVote voteObj = new QandAVote(voteMsg);
                voteObj.SetIsOwner(m_host);
                voteObj.Parent = this;
                m_votes.Add(voteObj);
                OnPropertyChanged("Vote");
                return true;
            }

            return false;
        }

        public VoteStatus CurrentUserVoteStatus
        {
            get
            {
                // Counts only the votes the current user owns, up as +1 and down as -1. Zero gives
                // NoVotes, a negative tally VotedDown and a positive one VotedUp, so voting up and
                // then down returns the status to NoVotes.
                int CurrentUserVoteTally = 0;
                foreach (QandAVote v in m_votes)
                {
                    if (v.IsOwner)
                    {
                        switch ((MessageTypes)v.MsgType)
                        {
                            case MessageTypes.AnswerVoteUp:
                                CurrentUserVoteTally += 1;
                                break;
                            case MessageTypes.AnswerVoteDown:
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

    }
}
