using MessagesPCL;
using ProtoBuf;
using Xunit;

namespace NorneVio.Tests;

public class QandATests
{
    const string General = "87654321-a314-4202-b959-c981a6bc3c24";

    [Fact]
    public void J19_QuestionWithAnswersCommentsVotesAndSelection_ReadsBackWhole()
    {
        var host = TestClient.NewCircle("J19 circle");
        var question = new QandAQuestion(host, General, "Which port?", "Which port does it use?", "port, network");
        var first = question.AddAnswer("5089");
        var second = new QandAAnswer(host, General, question.QuestionID, "10000");
        Assert.True(question.AddComment("asked twice").IsOwner);
        first.AddComment("for the web service");
        Assert.True(question.VoteUp());
        Assert.False(question.VoteUp());
        Assert.True(first.VoteUp());
        Assert.True(second.VoteDown());
        question.SelectAnswer(second.AnswerID);
        question.UnselectAnswer(second.AnswerID);
        question.SelectAnswer(first.AnswerID);
        Assert.True(question.AddFollower());
        Assert.False(question.AddFollower());

        var read = QandAQuestion.GetQandaObjectGraph(host, General, question.QuestionID);
        Assert.Equal(("Which port?", "port, network", "Which port does it use?"), (read.Title, read.Keywords, read.Description));
        Assert.True(read.IsOwner);
        Assert.Equal(new[] { "5089", "10000" }, read.Answers.Select(a => a.MarkupText));
        Assert.True(Assert.Single(read.Comments).IsOwner);
        Assert.Equal("for the web service", Assert.Single(read.Answers[0].Comments).MarkupText);
        Assert.Equal((1, VoteStatus.VotedUp), (read.VoteTally, read.CurrentUserVoteStatus));
        Assert.Equal((1, -1), (read.Answers[0].Vote, read.Answers[1].Vote));
        Assert.Equal(VoteStatus.VotedDown, read.Answers[1].CurrentUserVoteStatus);
        Assert.Equal(first.AnswerID, read.AnswerID);
        Assert.True(read.Answers[0].IsAnswerConfirmedByOwner);
        Assert.False(read.Answers[1].IsAnswerConfirmedByOwner);
        Assert.True(read.CurrentUserIsFollowing);

        Assert.True(read.RemoveFollower());
        Assert.False(QandAQuestion.GetQandaObjectGraph(host, General, question.QuestionID).CurrentUserIsFollowing);
        Assert.Equal(question.QuestionID, QandAQuestion.QandAQuestionByDescendantMsgId(host, General, read.Answers[0].Comments[0].MsgID).QuestionID);
    }

    /// <summary>
    /// Another device's answer, comment and votes reach this device in its PVM file (as file sync
    /// downloads it): they join the graph as not ours, and only our own votes make our vote status.
    /// </summary>
    [Fact]
    public void QandAGraph_WithAnotherDevicesMessages_KeepsOwnershipAndOwnVoteStatusApart()
    {
        var host = TestClient.NewCircle("J19 two devices");
        var question = new QandAQuestion(host, General, "Backups?", "Where are backups kept?", "");
        var mine = question.AddAnswer("in the blob container");
        Assert.True(question.VoteDown());

        var other = Guid.NewGuid().ToString();
        var answer = Saved(MessageTypes.Answer, "ask the admin", question.QuestionID, question.QuestionID);
        PvmArrives(host, other, answer,
            Saved(MessageTypes.AnswerComment, "agreed", answer.MsgID, question.QuestionID),
            Saved(MessageTypes.QuestionVoteUp, "", question.QuestionID, question.QuestionID),
            Saved(MessageTypes.QuestionVoteUp, "", question.QuestionID, question.QuestionID),
            Saved(MessageTypes.AnswerVoteUp, "", mine.AnswerID, question.QuestionID),
            Saved(MessageTypes.QuestionAnswer, answer.MsgID, question.QuestionID, question.QuestionID));

        var read = QandAQuestion.GetQandaObjectGraph(host, General, question.QuestionID);
        Assert.Equal(2, read.Answers.Count);
        var theirs = read.Answers.Single(a => a.AnswerID == answer.MsgID);
        Assert.Equal(other, theirs.UserID);
        Assert.False(theirs.IsOwner);
        Assert.False(theirs.Comments.Single().IsOwner);
        Assert.Equal((1, VoteStatus.VotedDown), (read.VoteTally, read.CurrentUserVoteStatus));
        Assert.Equal((1, VoteStatus.NoVotes), (read.Answers[0].Vote, read.Answers[0].CurrentUserVoteStatus));
        Assert.True(theirs.IsAnswerConfirmedByOwner);
    }

    internal static SavedMessage Saved(MessageTypes type, string text, string context, string objectPath)
    {
        return new SavedMessage(DateTime.UtcNow, type, MessageSubTypes.QAndA, General, objectPath, context, text, "");
    }

    /// <summary>
    /// Appends records to the device's PVM file of the topic (4-byte little-endian length, then the
    /// protobuf message) and hands the file to the store as a download would.
    /// </summary>
    internal static void PvmArrives(FendaDorHost host, string deviceID, params SavedMessage[] messages)
    {
        var path = PaConverters.GetMessageFilePathForUserTopic(host, deviceID, General);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var file = new FileStream(path, FileMode.Append))
        {
            foreach (var sm in messages)
            {
                var body = new MemoryStream();
                Serializer.Serialize(body, sm);
                file.Write(BitConverter.GetBytes((int)body.Length));
                file.Write(body.ToArray());
            }
        }
        host.PaSql.PrivateMessageFileArrived(path);
    }
}
