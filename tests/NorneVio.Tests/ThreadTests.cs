/*
 * Builds a thread with two posts and a follower, plus an empty second thread, on one topic. It
 * reloads both through GetThreadsOnTopic and checks thread names, post texts and followers in
 * creation order. It then unfollows and checks that a fresh reload shows no followers.
 */
using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

public class ThreadTests
{
    const string Topic = "87654321-a314-4202-b959-c981a6bc3c24";

    [Fact]
    public void J22_ThreadWithPostsAndFollowReloadsAsWritten()
    {
        var host = TestClient.NewCircle("J22 thread " + Guid.NewGuid().ToString("N"));
        var thread = PVThreads.NewThread(host, Topic, "Release plan");
        thread.LoadItUp();
        thread.AddMessaage("first post");
        thread.AddMessaage("second post");
        var follow = thread.Follow();
        PVThreads.NewThread(host, Topic, "Other").LoadItUp();

        var reloaded = PVThreads.GetThreadsOnTopic(host, Topic);
        Assert.Equal(new[] { "Release plan", "Other" }, reloaded.Select(t => t.ThreadName));
        Assert.Equal(new[] { "first post", "second post" }, reloaded[0].Messages.Select(m => m.MarkupText));
        Assert.Equal(new[] { follow.UserID }, reloaded[0].Followers);
        Assert.Empty(reloaded[1].Messages);

        reloaded[0].Unfollow();
        Assert.Empty(PVThreads.GetThreadsOnTopic(host, Topic)[0].Followers);
    }
}
