/*
 * These tests run a circle on device A in this process and a joined device B, then poll until A's
 * sends or circle edits show up on B. B's objects are reached through dynamic and reflection.
 * Raised queues the argument of every event B raises. Eventually re-checks a condition until it
 * holds or its deadline passes. CheckMessages makes B's real-time channel check now, so a missing
 * message can be asserted absent. Each test stops the peer in finally, even when an assertion
 * fails.
 */
using System.Collections.Concurrent;
using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

/// <summary>
/// Messages from device A reach the joined device B over the real-time channel (J5), and circle
/// edits reach B's shared settings (J3).
/// </summary>
public class MessagingTests
{
    /// <summary>
    /// Topic ID that receives the saved, transient and markup messages that B is expected to get.
    /// </summary>
    internal const string DefaultTopicID = "87654321-a314-4202-b959-c981a6bc3c24";

    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens, e.g. "J5 3f2a…", so names from different
    /// runs differ.
    /// </summary>
    internal static string NewName(string job) => job + " " + Guid.NewGuid().ToString("N");

    /// <summary>
    /// Polls every 200 ms. After the deadline it evaluates done once more inside the assertion, so
    /// a condition that turns true at the last moment still passes. done may run several times and
    /// must tolerate that.
    /// </summary>
    internal static void Eventually(Func<bool> done, int seconds = 30)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        while (!done() && DateTime.UtcNow < deadline)
            Thread.Sleep(200);
        Assert.True(done());
    }

    /// <summary>
    /// The event arguments the peer's object raises for eventName, as they come.
    /// </summary>
    internal static ConcurrentQueue<dynamic> Raised(object target, string eventName)
    {
        // A concurrent queue, because B's events are raised on its own threads while the test
        // thread enumerates the queue.
        var queue = new ConcurrentQueue<dynamic>();
        var evt = target.GetType().GetEvent(eventName);
        // Typed as (object, object) because B's argument types belong to its own load context and
        // cannot be named here.
        Action<object, object> handler = (sender, args) => queue.Enqueue(args);
        // Binds the closure's method to the event's real handler type. Reference-type parameters
        // accept the peer's sender and argument types.
        evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, handler.Target, handler.Method));
        return queue;
    }

    /// <summary>
    /// B checks the real-time channel now, so what A sent before is handled when this returns.
    /// </summary>
    internal static void CheckMessages(object host)
    {
        // Reads B's private instance field by name through reflection. Renaming that field breaks
        // this helper.
        dynamic pusher = host.GetType().GetField("m_msgPusher", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(host);
        pusher.CheckForNewMessage();
    }

    [Fact]
    public void J5_MessagesFromAReachBDecrypted_OtherTopicsNotInClear()
    {
        var hostA = TestClient.NewCircle(NewName("J5"));
        var peer = TestClient.JoinedPeer(hostA);
        try
        {
            dynamic hostB = peer.Host(hostA.AppID);
            // Subscribes before anything is sent, so no early event is missed.
            var received = Raised((object)hostB, "OnNewMessage");
            // A unique suffix, so texts from earlier runs cannot satisfy the checks below.
            string id = Guid.NewGuid().ToString("N");
            var secret = hostA.TopicCreate("J5 secret", "", FendaDorConfig.DeviceProfileID, false, (int)TopicType.NormalTopic, null);
            // Sent into a topic that A created just now. The test expects B never to see it.
            var hidden = hostA.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "hidden " + id, secret.ID);

            var saved = hostA.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "saved " + id, DefaultTopicID);
            var circle = hostA.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "circle " + id, string.Empty);
            hostA.SendTransientEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "transient " + id, DefaultTopicID, "", "", "", "");
            hostA.SendMarkupTextMessage(DefaultTopicID, "", "", "markup " + id);
            hostA.SendMessage(MessageTypes.MarkupText, "legacy " + id);
            hostA.SendMessageForThisDevice(MessageTypes.TypingStarted);

            var texts = new[] { "saved", "circle", "transient", "markup", "legacy" }.Select(t => t + " " + id).ToList();
            // Waits for all five texts plus the TypingStarted message, which carries no text.
            Eventually(() => texts.All(t => received.Any(e => (string)e.Message.MarkupText == t)) && received.Any(e => (int)e.Message.MsgType == (int)MessageTypes.TypingStarted));
            // Every event must carry a decrypted message, including those sent with the encrypting
            // calls.
            Assert.All(received, e => Assert.False((bool)e.Message.Encrypted));
            // The saved message keeps the MsgID that A assigned.
            Assert.Equal(saved.MsgID, (string)received.First(e => (string)e.Message.MarkupText == "saved " + id).Message.MsgID);
            // A message of the circle itself (no topic) is a notification too.
            Eventually(() => ((IEnumerable<dynamic>)peer.Client.PlatformSpecificHandler.Toasts).Any(t => (string)t.paqre_SourceMsgID == circle.MsgID));

            // Forces a check, so the hidden message would have been handled by now if B were going
            // to get it.
            CheckMessages((object)hostB);
            Assert.DoesNotContain(received, e => (string)e.Message.MsgID == hidden.MsgID);
            Eventually(() => hostB.GetMessageByMsgId(saved.MsgID) != null);
            // The saved message becomes retrievable on B, but the hidden one is never stored.
            Assert.Null(hostB.GetMessageByMsgId(hidden.MsgID));
        }
        finally
        {
            peer.Stop();
        }
    }

    [Fact]
    public void J3_UpdateCircleOnAReachesSharedSettingsOnB()
    {
        var hostA = TestClient.NewCircle(NewName("J3 broadcast"));
        var peer = TestClient.JoinedPeer(hostA);
        try
        {
            dynamic hostB = peer.Host(hostA.AppID);
            string name = NewName("J3 renamed");
            // The circle ID is upper-cased, and the test expects the update to match anyway.
            hostA.UpdateCircle(hostA.AppID.ToUpper(), name, "new description", new Dictionary<string, string> { ["color"] = "green" });
            // An update for another circle must leave the name unchanged, as the next assertion
            // checks.
            hostA.UpdateCircle("other-circle", "wrong", "", null);
            Assert.Equal(name, hostA.GetCircleName());
            Assert.True(hostA.SetCustomSchema("dept|Department|text").Result);
            // The test expects this schema string to be rejected.
            Assert.False(hostA.SetCustomSchema("two words|x").Result);
            Assert.Contains(hostA.GetCustomSchema().Properties, p => p.Key == "dept");

            Eventually(() => (string)hostB.GetCircleName() == name);
            Assert.Equal("new description", (string)hostB.Settings.Description);
            Assert.Equal("green", (string)hostB.Settings.StrValuePairs["color"]);
            // Every settings file B was given is one it can load (read again while a sync rewrites one).
            string path = hostB.SoMgr.CircleSettingsContainer.PathOnDisk;
            // Polled because a sync may be rewriting a file while it is read. Each matching
            // settings file must start with "{".
            Eventually(() => File.ReadAllText(path).Contains(name) && Directory.GetFiles((string)hostB.GetAppFolder(), "SYS.8888bead-*", SearchOption.AllDirectories).All(f => File.ReadAllText(f).StartsWith("{")));
        }
        finally
        {
            peer.Stop();
        }
    }
}
