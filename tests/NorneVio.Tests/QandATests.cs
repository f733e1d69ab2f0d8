/*
 * Exercises the question-and-answer model end to end: one device builds a question with two
 * answers, comments, votes, an answer selection and a follower, then reads the whole graph back
 * through GetQandaObjectGraph and checks its fields. The second half joins a peer device, asks the
 * host for a file sync and polls the peer's copy of the graph until its Shape string matches the
 * host's. It then checks that ownership, following and vote status are reported for the peer's own
 * user, not the host's. Shape flattens a dynamically typed graph into one string so the peer's
 * objects can be compared with the local ones.
 */
using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

public class QandATests
{
    /// <summary>
    /// TopicTests reads this same ID back as the circle's default topic named General, so the
    /// question lives in a topic every new circle already has.
    /// </summary>
    const string General = "87654321-a314-4202-b959-c981a6bc3c24";

    [Fact]
    public void J19_QuestionWithAnswersCommentsVotesAndSelection_ReadsBackWhole()
    {
        var host = TestClient.NewCircle("J19 circle");
        var question = new QandAQuestion(host, General, "Which port?", "Which port does it use?", "port, network");
        // The first answer is added through the question and the second is built from the question
        // ID alone; the read-back expects both in the question's list, in creation order.
        var first = question.AddAnswer("5089");
        var second = new QandAAnswer(host, General, question.QuestionID, "10000");
        Assert.True(question.AddComment("asked twice").IsOwner);
        first.AddComment("for the web service");
        Assert.True(question.VoteUp());
        // A second up-vote by the same user returns false, so the question's tally stays at 1.
        Assert.False(question.VoteUp());
        Assert.True(first.VoteUp());
        Assert.True(second.VoteDown());
        // Select, unselect, then select the other answer: in the end only the first answer is
        // confirmed, which the read-back checks on both answers.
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
        // Answer votes are signed: one up-vote gives 1 and one down-vote gives -1.
        Assert.Equal((1, -1), (read.Answers[0].Vote, read.Answers[1].Vote));
        Assert.Equal(VoteStatus.VotedDown, read.Answers[1].CurrentUserVoteStatus);
        Assert.Equal(first.AnswerID, read.AnswerID);
        Assert.True(read.Answers[0].IsAnswerConfirmedByOwner);
        Assert.False(read.Answers[1].IsAnswerConfirmedByOwner);
        Assert.True(read.CurrentUserIsFollowing);

        Assert.True(read.RemoveFollower());
        Assert.False(QandAQuestion.GetQandaObjectGraph(host, General, question.QuestionID).CurrentUserIsFollowing);
        // Starting from a comment on an answer, two levels below the question, still finds the
        // question.
        Assert.Equal(question.QuestionID, QandAQuestion.QandAQuestionByDescendantMsgId(host, General, read.Answers[0].Comments[0].MsgID).QuestionID);

        // device B reads the graph whole from A's PVM file as file sync brings it; none of it is B's
        var peer = TestClient.JoinedPeer(host);
        try
        {
            dynamic hostB = peer.Host(host.AppID);
            host.DoFileSyncSoon(true);
            dynamic onB = null;
            var deadline = DateTime.UtcNow.AddSeconds(60);
            // A null result means the synced file has not arrived yet, and a different Shape means
            // it has arrived only in part; the loop polls every 300 ms for up to 60 seconds.
            while ((onB = peer.Call("NorneVio.QandAQuestion", "GetQandaObjectGraph", hostB, General, question.QuestionID)) == null || Shape(onB) != Shape(read))
            {
                Assert.True(DateTime.UtcNow < deadline, "device B did not read the question whole");
                Thread.Sleep(300);
            }
            // The content matches, but on the peer the ownership and follow flags are all false
            // because they are computed for the reading user.
            Assert.False(onB.IsOwner || onB.Comments[0].IsOwner || onB.Answers[0].IsOwner || onB.CurrentUserIsFollowing);
            // The cast through int turns the value read through dynamic into the local VoteStatus
            // so it can be compared.
            Assert.Equal(VoteStatus.NoVotes, (VoteStatus)(int)onB.CurrentUserVoteStatus);
            Assert.Equal(VoteStatus.NoVotes, (VoteStatus)(int)onB.Answers[1].CurrentUserVoteStatus);
        }
        finally
        {
            // Stop runs even when an assert fails, so the peer device does not outlive the test.
            peer.Stop();
        }
    }

    /// <summary>
    /// Joins titles, IDs, user IDs, votes, the selected answer, comment texts and followers into
    /// one string, with '+' between comments and '; ' between answers. Per-user flags such as
    /// IsOwner and CurrentUserVoteStatus are left out, so the host and peer graphs compare equal
    /// when their shared content matches.
    /// </summary>
    static string Shape(dynamic q)
    {
        var answers = new List<string>();
        foreach (var a in q.Answers)
            answers.Add($"{a.AnswerID}/{a.UserID}/{a.MarkupText}/{a.Vote}/{a.IsAnswerConfirmedByOwner}/{string.Join("+", ((IEnumerable<dynamic>)a.Comments).Select(c => (string)c.MarkupText))}");
        return $"{q.Title}/{q.Keywords}/{q.Description}/{q.UserID}/{q.VoteTally}/{q.AnswerID}/{string.Join("+", ((IEnumerable<dynamic>)q.Comments).Select(c => (string)c.MarkupText))}/{string.Join("+", (IEnumerable<string>)q.Followers)}[{string.Join("; ", answers)}]";
    }
}
