/*
 * Covers one circle host's message store: saving and reading messages and their metadata, unread
 * counts driven by last-read times, and the search-index work queue. The first test saves a
 * message and finds it by ID, by host and by topic context, then sets and reads tags, user tags,
 * stars and user stars on it. The second builds a peer device's .pvm file, copies it into the
 * host's topic folder and passes it to PrivateMessageFileArrived, so the unread counts include
 * messages from another device. The third checks that two saves queue one index work item for the
 * device's .pvm file, that a truncated work file still loads, and that the pvm read index is kept
 * per tracker type.
 */
using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

public class StoreTests
{
    const string DefaultTopicID = "87654321-a314-4202-b959-c981a6bc3c24";

    [Fact]
    public void J6_HistoryTagsStarsMetadata_ReadBack()
    {
        var host = TestClient.NewCircle("J6 circle");
        var sent = host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "hello J6", DefaultTopicID, "ctx-1", "path/1");
        Assert.NotNull(sent);
        Assert.Equal("hello J6", host.GetMessageByMsgId(sent.MsgID).MarkupText);
        Assert.Contains(host.GetMessagesWithUserIdForHost(null, null), m => m.MsgID == sent.MsgID);
        // The path matches ignoring case: the message was saved with "path/1" and is found with
        // "PATH/1".
        var byContext = host.GetMessagesWithUserIdForObjectContext(DefaultTopicID, new List<MessageTypes> { MessageTypes.MarkupText }, null, "PATH/1", "ctx-1");
        Assert.Equal(new[] { sent.MsgID }, byContext.Select(m => m.MsgID));
        // An empty path does not match the saved "path/1", so nothing is returned.
        Assert.Empty(host.GetMessagesWithUserIdForObjectContext(DefaultTopicID, null, null, "", "ctx-1"));

        string obj = sent.MsgID;
        host.SetTags(DefaultTopicID, obj, new[] { "red", "green" });
        host.SetUserTags(DefaultTopicID, obj, new[] { "mine" });
        host.SetStars(DefaultTopicID, obj, 4);
        host.SetUserStars(DefaultTopicID, obj, 2);
        Assert.Equal(new[] { "red", "green" }, host.GetTags(obj));
        Assert.Equal(new[] { "mine" }, host.GetUserTags(obj));
        Assert.Equal(4, host.GetStars(obj));
        Assert.Equal(2, host.GetUserStars(obj));
        // Four entries: tags, user tags, stars and user stars.
        Assert.Equal(4, host.GetMetadata(obj).Count);
        // An unknown object gives zero stars and no tags instead of an error.
        Assert.Equal(0, host.GetStars("no-such-object"));
        Assert.Empty(host.GetTags("no-such-object"));

        // a value older than the stored one is ignored
        host.SaveMessage(DateTime.UtcNow.AddMinutes(-5), MessageTypes.SetMetaData, MessageSubTypes.MetaDataMsg, DefaultTopicID, "", obj, "", "", "{\"2\":\"1\"}");
        Assert.Equal(4, host.GetStars(obj));
        host.SetStars(DefaultTopicID, obj, 5);
        Assert.Equal(5, host.GetStars(obj));
    }

    [Fact]
    public void J7_UnreadCounts_FollowSetLastReadTime()
    {
        var host = TestClient.NewCircle("J7 circle");
        var peer = new PeerDevice("nornevio-j7-" + Guid.NewGuid().ToString("N"));
        string pvm;
        // t0 is ten minutes back, so both peer messages (t0 and t0 + 2 min) come before the host's
        // own message, and a last-read time can fall between them.
        var t0 = DateTime.UtcNow.AddMinutes(-10);
        try
        {
            dynamic peerHost = peer.Client.CreateNewHost(TestClient.Customer, "", host.AppID, false, "");
            foreach (int minutes in new[] { 0, 2 })
                peerHost.SaveMessage(t0.AddMinutes(minutes), (dynamic)peer.Enum(MessageTypes.MarkupText), (dynamic)peer.Enum(MessageSubTypes.NoSubType), DefaultTopicID, "", "", "from peer", "", "");
            string peerDevice = peer.Static("NorneVio.FendaDorConfig", "DeviceProfileID");
            pvm = Path.Combine(host.GetChannelOrCircleFolder(DefaultTopicID), peerDevice + ".pvm");
            // The file is copied into the host's topic folder under the peer's device ID, as file
            // sync would place it.
            File.Copy(Path.Combine((string)peerHost.GetChannelOrCircleFolder(DefaultTopicID), peerDevice + ".pvm"), pvm);
        }
        finally
        {
            peer.Stop();
        }
        // The host reads the copied file into its store only when this call is made.
        host.PaSql.PrivateMessageFileArrived(pvm);
        host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "own message", DefaultTopicID);

        // Two unread: the peer's two messages. The host's own message is not counted as unread,
        // though it is among the 3 total messages.
        Assert.Equal(2, host.GetUnreadCountForCircle());
        Assert.Equal(3, host.GetUnreadStats()[DefaultTopicID].TotalMessages);
        // Last read at t0 + 1 min leaves only the message at t0 + 2 min unread.
        host.SetLastReadTime(DefaultTopicID, t0.AddMinutes(1), MessageSubTypes.NoSubType);
        Assert.Equal(1, host.GetUnreadCountForCircle());
        Assert.Equal(1, host.GetUnreadStats()[DefaultTopicID].MessagesUnread);
        host.SetLastReadTime(DefaultTopicID, t0, MessageSubTypes.NoSubType);
        Assert.Equal(1, host.GetUnreadCountForCircle());
        // A last-read time of now covers all three messages, so nothing is unread.
        host.SetLastReadTime(DefaultTopicID, DateTime.UtcNow, MessageSubTypes.NoSubType);
        Assert.Equal(0, host.GetUnreadCountForCircle());
        Assert.Equal(0, host.GetUnreadStats()[DefaultTopicID].MessagesUnread);
    }

    [Fact]
    public void J30_SaveMessage_LeavesOneIndexWorkItemPerPvm()
    {
        var host = TestClient.NewCircle("J30 circle");
        host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "index me", DefaultTopicID);
        host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "index me too", DefaultTopicID);
        string pvm = Path.Combine(host.GetChannelOrCircleFolder(DefaultTopicID), FendaDorConfig.DeviceProfileID + ".pvm");
        List<PaSearchIndexWorkItem> queued;
        string work = new PaLuceneIndexLocalDb().GetJsonFilePath();
        // The work file is read and overwritten while holding a mutex named by its path, with a
        // short wait.
        using (new PaMutex(work, PaConstants.Threading.MUTEX_SHORT_WAIT))
        {
            queued = BasePersistedJson.LoadJsonObject<PaLuceneIndexLocalDb>().WorkItems;
            // a save cut short: the file is read from its backup
            File.WriteAllText(work, File.ReadAllText(work).Substring(0, 10));
            Assert.Equal(queued.Count, BasePersistedJson.LoadJsonObject<PaLuceneIndexLocalDb>().WorkItems.Count);
        }
        // Two saves to the same .pvm file leave one work item for it, not two.
        Assert.Single(queued, w => w.PvmFilePath == pvm && w.AppId == host.AppID);

        var tracker = new SysObjectTrackerHost(host);
        // Index 2 is recorded for the new-events tracker and a fresh tracker reads it back, while
        // the Lucene tracker for the same file still reads 0, so each tracker type keeps its own
        // index.
        Assert.True(tracker.RecordPvmReadIndex(pvm, 2, DateTime.UtcNow, PvmTrackerType.PvmProcessedForNewEvents));
        Assert.Equal(2, new SysObjectTrackerHost(host).GetPvmReadIndex(pvm, PvmTrackerType.PvmProcessedForNewEvents));
        Assert.Equal(0, new SysObjectTrackerHost(host).GetPvmReadIndex(pvm, PvmTrackerType.PvmProcessedForLuceneIndex));
    }
}
