using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio
{
  /// <summary>
  /// Single responsibility is to enable us to decide whether a push notification should be fired.
  /// This includes QandA messages and other message types that we may implement in the future.
  /// Idea here was to isolate q and a business logic for future re-implementation in the cloud
  /// </summary>
  public class NotificationHubQandA
  {
    private static IPALog m_log;
    static IPALog log
    {
      get
      {
        if (m_log == null) m_log = Logging.GetClassLogger("");

        return m_log;
      }
    }

    /// <summary>
    /// Master profile IDs to notify for one message. The constructor fills it once, and later
    /// lookups are exact and case-sensitive.
    /// </summary>
    List<string> m_MpfsInterested = new List<string>();

    public NotificationHubQandA(MessageWithUserID msg, FendaDorHost host)
    {
      // init to safe values
      m_MpfsInterested = new List<string>();

      // Messages that are not QandA notification-worthy leave the list empty, so nobody counts as
      // interested.
      if (msg.IsQandA_NotifWorthy())
      {
        if (msg.MsgType == (int)MessageTypes.Question)
        {
          CalculateInterestedMpfsForQuestion(msg, host);
        }
        else if (
          msg.MsgType == (int)MessageTypes.Answer
           || msg.MsgType == (int)MessageTypes.QuestionComment
           || msg.MsgType == (int)MessageTypes.AnswerComment
           || msg.MsgType == (int)MessageTypes.QandAFileMessage
           )
        {
          CalculateInterestedMpfsForAnswerOrComment(msg, host);
        }
        else if (
        msg.MsgType == (int)MessageTypes.QuestionAnswer
         || msg.MsgType == (int)MessageTypes.Answer
         || msg.MsgType == (int)MessageTypes.QuestionComment
         || msg.MsgType == (int)MessageTypes.AnswerComment
         || msg.MsgType == (int)MessageTypes.QandAFileMessage
         )
        {
          // Accepted-answer messages are handled here. Answer, comment and file types are taken by
          // the branch above.
          CalculateInterestedMpfsForQuestionAnswerAkaMarkSelectedAnswer(msg, host);
        }
      }
    }
    
    public Boolean IsMpfInterested(string mpfId)
    {
      return m_MpfsInterested.Contains(mpfId);
    }

    /// <summary>
    /// Only ever clears notifyNeeded and never sets it. Non-QandA messages leave it as passed in.
    /// QandA messages keep it only for profiles in the interested list, so an empty list silences
    /// every candidate.
    /// </summary>
    public  void DecideIfNotifyNeededAllActivity(MessageWithUserID msg, string masterProfileNotifyCandidate, ref bool notifyNeeded)
    {
      if (msg.IsQandA_NotifWorthy())
      {
        if(m_MpfsInterested.Contains(masterProfileNotifyCandidate))
        {
          // do notify
        }
        else
        {
          notifyNeeded = false;
        }
      }
    }

    /// <summary>
    /// Collects the topic followers for the whole channel. Follow and unfollow messages are
    /// replayed oldest first, so each profile's latest action wins. For example, follow then
    /// unfollow leaves that profile out.
    /// </summary>
    void CalculateInterestedMpfsForQuestion(MessageWithUserID msg, FendaDorHost host)
    {
      string msgIdForLog = string.Empty;
      try
      {
        msgIdForLog = msg.MsgID;
        // NB at the time of writing we neglected to include triggers for removeing follow actions when users delete their accounts

        // Don't announce follow/unfollow actions so iterate over all leader boards in channel context to account for all notifications
        var followMessages = host.PaSql.GetMessagesWithUserIdForObjectContext(msg.ChannelID, new List<MessageTypes>() { MessageTypes.QandATopicFollowerAdd, MessageTypes.QandATopicFollowerRemove }, new ElapsedTimer(EH.MethodName("CalculateInterestedMpfsForQuestion")));
        var sorted = from o in followMessages orderby o.MsgTime select o;
        var followingByAccount = new Dictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);

        foreach (var followMsg in sorted)
        {
          // MarkupText carries the master profile ID. Profiles unknown to the peer cache are
          // skipped.
          var followerProfile = host.PeerCache.GetMasterProfileByID(followMsg.MarkupText);
          if (followerProfile != null)
            followingByAccount[followerProfile.MasterProfileID] = followMsg.MsgType == (int)MessageTypes.QandATopicFollowerAdd ? true : false;
        }

        var activeQandAAccounts = (from qry in followingByAccount  where qry.Value == true select qry.Key).ToList();

        m_MpfsInterested.AddRange(activeQandAAccounts);
        log.InfoFormat("#2677 {0} found {1} topic followers", EH.MethodName("CalculateInterestedMpfsForQuestion"), m_MpfsInterested.Count);
      }
      catch (Exception ex)
      {
        // The list is only added to at the end, so a failure leaves nobody interested.
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msgIdForLog));
      }
    }

    /// <summary>
    /// Stakeholders are the question followers, the question author, every answer author and
    /// everyone who commented on the question or on any answer.
    /// </summary>
    void CalculateInterestedMpfsForAnswerOrComment(MessageWithUserID msg, FendaDorHost host)
    {
      string msgIdForLog = string.Empty;
      try
      {
        msgIdForLog = msg.MsgID;
        // At time of writing we neglected to include triggers for removeing follow actions when users delete their accounts

        // Don't announce follow/unfollow actions so iterate over all leader boards in channel context to account for all notifications
        var questionId = msg.ObjectPath;

        var unfollowMPFs = new List<string>();
        var activeMPFs = CalculateInterestedMpfFollowUnfollow(host, msg, questionId, unfollowMPFs);

        // ensure that the question author is counted as a stakeholder
        var question = QandAQuestion.GetQandaObjectGraph(host, msg.ChannelID, questionId);
        if (question != null)
        {
          var questionAuthor = host.PeerCache.GetMasterProfileForDeviceID(question.UserID);
          if (questionAuthor != null) activeMPFs.Add(questionAuthor.MasterProfileID);

          RecordCommenters(host, activeMPFs, question.Comments);

          foreach (var answer in question.Answers)
          {
            var answerAuthor = host.PeerCache.GetMasterProfileForDeviceID(answer.UserID);
            if(answerAuthor != null)activeMPFs.Add(answerAuthor.MasterProfileID);

            RecordCommenters(host, activeMPFs, answer.Comments);
          }
        }
        else
        {
          log.WarnFormat("{0} unable to find question for ID {1}", EH.MethodName("CalculateInterestedMpfsForAnswerOrComment"), questionId);
        }

        log.InfoFormat("#2677 Active MPFs count {0}", activeMPFs.Count);
        // Unfollowers are removed last, so an explicit unfollow overrides being the author, an
        // answerer or a commenter.
        activeMPFs.ExceptWith(unfollowMPFs);
        log.InfoFormat("#2677 Active MPFs ExceptUnFollowers count {0}", activeMPFs.Count);

        m_MpfsInterested.AddRange(activeMPFs);
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msgIdForLog));
      }
    }

    /// <summary>
    /// Stakeholders are the question followers plus the author of the selected answer, minus
    /// unfollowers. A failure before the final AddRange adds nobody.
    /// </summary>
    void CalculateInterestedMpfsForQuestionAnswerAkaMarkSelectedAnswer(MessageWithUserID msg, FendaDorHost host)
    {
      string msgIdForLog = string.Empty;
      try
      {
        msgIdForLog = msg.MsgID;
        // At time of writing we neglected to include triggers for removeing follow actions when users delete their accounts

        // Don't announce follow/unfollow actions so iterate over all leader boards in channel context to account for all notifications
        var questionId = msg.ObjectPath;

        var unfollowMPFs = new List<string>();
        var activeMPFs = CalculateInterestedMpfFollowUnfollow(host, msg, questionId, unfollowMPFs);

        // ensure that the selected answer author is counted as a stakeholder
        var question = QandAQuestion.GetQandaObjectGraph(host, msg.ChannelID, questionId);
        if (question != null)
        {
          // the answer this message selects: the message itself reaches the store only later, with its sender's PVM file
          var selected = question.Answers.FirstOrDefault(a => a.AnswerID.EqualsInsensitive(msg.MarkupText));
          if(selected != null)
          {
            var answerAuthor = host.PeerCache.GetMasterProfileForDeviceID(selected.UserID);
            if (answerAuthor != null) activeMPFs.Add(answerAuthor.MasterProfileID);
          }
        }
        else
        {
          log.WarnFormat("{0} unable to find question for ID {1}", EH.MethodName("CalculateInterestedMpfsForQuestionAnswerAkaMarkSelectedAnswer"), questionId);
        }

        log.InfoFormat("#2677 Active MPFs count {0}", activeMPFs.Count);
        activeMPFs.ExceptWith(unfollowMPFs);
        log.InfoFormat("#2677 Active MPFs ExceptUnFollowers count {0}", activeMPFs.Count);

        m_MpfsInterested.AddRange(activeMPFs);
      }
      catch (Exception ex)
      {
        EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msgIdForLog));
      }
    }

    static void RecordCommenters(FendaDorHost host, HashSet<string> activeMPFs, List<QandAComment> comments)
    {
      foreach (var comment in comments)
      {
        var commenter = host.PeerCache.GetMasterProfileForDeviceID(comment.UserID);
        if (commenter != null) activeMPFs.Add(commenter.MasterProfileID);
      }
    }

    /// <summary>
    /// Replays follow and unfollow messages for one question, oldest first. Profiles whose last
    /// action was an unfollow go to unfollowMPFs; those whose last action was a follow are
    /// returned. Each profile appears in exactly one of the two.
    /// </summary>
    HashSet<string> CalculateInterestedMpfFollowUnfollow(FendaDorHost host, MessageWithUserID msg, string questionId, List<string> unfollowMPFs)
    {
      var activeMPFs = new HashSet<string>();

      var followMessages = host.PaSql.GetMessagesWithUserIdForObjectContext(msg.ChannelID, new List<MessageTypes>() { MessageTypes.QuestionFollowerAdd, MessageTypes.QuestionFollowerRemove }, new ElapsedTimer(EH.MethodName("CalculateInterestedMpfFollowUnfollow")), questionId);
      var sorted = from o in followMessages orderby o.MsgTime select o;
      var followingByAccount = new Dictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);

      foreach (var followMsg in sorted)
      {
        var followerProfile = host.PeerCache.GetMasterProfileByID(followMsg.MarkupText);
        if (followerProfile != null)
          followingByAccount[followerProfile.MasterProfileID] = followMsg.MsgType == (int)MessageTypes.QuestionFollowerAdd ? true : false;
      }

      unfollowMPFs.AddRange((from qry in followingByAccount where qry.Value == false select qry.Key).ToList());
      var activeQandAAccounts = (from qry in followingByAccount where qry.Value == true select qry.Key).ToList();
      foreach (var follower in activeQandAAccounts)
      {
        activeMPFs.Add(follower);
      }

      return activeMPFs;
    }
  }
}
