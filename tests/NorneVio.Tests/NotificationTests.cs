using System.Collections.Concurrent;
using MessagesPCL;
using NorneVio.Platform;
using ProtoBuf;
using Xunit;

namespace NorneVio.Tests;

/// <summary>
/// The J20 test takes its messages from a device joined through the invite flow; the rule tests
/// deliver other members' messages as the real-time channel hands them on (BackendProcessNewMessage,
/// already decrypted) after the sender's master profile file has arrived.
/// </summary>
public class NotificationTests
{
    const string General = "87654321-a314-4202-b959-c981a6bc3c24";

    static NotificationHubLocalDb LocalDb => NotificationHubGlobal.Instance.LocalDb;

    static FendaDorHost NewSyncedCircle(string name)
    {
        var host = TestClient.NewCircle(name);
        var deadline = DateTime.UtcNow.AddSeconds(60);
        while (!host.GetHasCompletedPvmSyncEver(false) && DateTime.UtcNow < deadline) Thread.Sleep(200);
        Assert.True(host.GetHasCompletedPvmSyncEver(false));
        return host;
    }

    /// <summary>
    /// Another member's device: its master profile file arrives in the circle's SysFiles folder.
    /// </summary>
    static (string deviceID, string mpfID) Member(FendaDorHost host, string userName)
    {
        var mpf = new MasterProfileSettings { MasterProfileID = Guid.NewGuid().ToString(), MasterProfileUserName = userName, DateLastWrittenUTC = DateTime.UtcNow };
        mpf.MasterProfileDeviceProfiles.Add(new DeviceProfileInfo { DeviceProfileID = Guid.NewGuid().ToString(), DeviceJoinStatus = MemberJoinStatus.Member_Joined });
        var path = Path.Combine(PaConverters.GetSysFolderForCircleOrTopic(host, string.Empty), MasterProfileSettings.GetMasterProfileFileName(mpf.MasterProfileID));
        mpf.SetJsonFilePath(path);
        mpf.Save();
        host.PeerCache.ProfileFileArrived(path);
        return (mpf.MasterProfileDeviceProfiles[0].DeviceProfileID, mpf.MasterProfileID);
    }

    static MessageWithUserID Deliver(FendaDorHost host, string deviceID, MessageTypes type, string text, string context = "", string json = "", string topic = General)
    {
        var msg = new MessageWithUserID { MsgID = Guid.NewGuid().ToString(), AppID = host.AppID, ChannelID = topic, UserID = deviceID, MsgType = (int)type, MsgSubType = (int)(QandAConstants.IsQAMsg(type) ? MessageSubTypes.QAndA : MessageSubTypes.ChannelMessaging), MarkupText = text, Context = context, ObjectPath = context, AdditionalDataJson = json, MsgTime = DateTime.UtcNow };
        host.BackendProcessNewMessage(msg);
        return msg;
    }

    /// <summary>
    /// Appends records to the device's PVM file of the topic (4-byte little-endian length, then the
    /// protobuf message) and hands the file to the store as a download would.
    /// </summary>
    static void PvmArrives(FendaDorHost host, string deviceID, params SavedMessage[] messages)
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

    static bool Notified(MessageWithUserID msg) => LocalDb.AllNotifications.ContainsKey(msg.MsgID);

    /// <summary>
    /// Device B, joined through the invite flow, asks a question of its own (which A does not
    /// follow) and answers A's question; both reach A over the real-time channel.
    /// </summary>
    [Fact]
    public void J20_AnswerFromDeviceB_NotifiesAsker_NotANonFollower_DismissalHidesAndSurvivesRestart()
    {
        var host = NewSyncedCircle("J20 circle");
        var question = new QandAQuestion(host, General, "Where are the logs?", "Where does it write its logs?", "logs");
        var peer = TestClient.JoinedPeer(host);
        (string deviceID, string mpfID) bob;
        var arrived = new ConcurrentDictionary<string, MessageWithUserID>();
        host.OnNewMessage += (s, e) => arrived[e.Message.MsgID] = e.Message;
        MessageWithUserID answer, theirs;
        try
        {
            dynamic hostB = peer.Host(host.AppID);
            bob = (peer.Static("NorneVio.FendaDorConfig", "DeviceProfileID"), hostB.GetMasterID());
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (host.PeerCache.GetMasterProfileForDeviceID(bob.deviceID) == null && DateTime.UtcNow < deadline) Thread.Sleep(300);
            string theirsID = Activator.CreateInstance(hostB.GetType().Assembly.GetType("NorneVio.QandAQuestion"), hostB, General, "Lunch?", "Where is lunch?", "").QuestionID;
            string answerID = peer.Call("NorneVio.QandAQuestion", "AddAnswer", hostB, General, question.QuestionID, "in the temp folder").MsgID;
            while (!(arrived.TryGetValue(answerID, out answer) & arrived.TryGetValue(theirsID, out theirs)) && DateTime.UtcNow < deadline) Thread.Sleep(300);
        }
        finally
        {
            peer.Stop();
        }
        Assert.True(answer != null && theirs != null, "device B's messages did not reach A");
        Assert.False(Notified(theirs));

        var entry = LocalDb.AllNotifications[answer.MsgID];
        Assert.Equal(("in the temp folder", host.AppID, bob.mpfID), (entry.paqre_NotifEntryMessage, entry.paqre_AppID, entry.paqre_SourceMPFID));
        Assert.Equal(("J20 circle", "General", question.QuestionID), (entry.paqre_CircleName, entry.paqre_ChannelName, entry.paqre_Context));
        host.BackendProcessNewMessage(answer);
        Assert.Single(App.Handler.Toasts, t => t.paqre_SourceMsgID == answer.MsgID);

        LocalDb.RecordMpnWorkItemAndSave(new NotificationHubMpnWorkItemRecord { psnhubr_NotificationID = answer.MsgID, psnhubr_AppID = host.AppID, psnhubr_NeedsCloudUpSync = true, psnhubr_SourceCreateDateUTC = DateTime.UtcNow, DeviceIDs = new List<string> { bob.deviceID } });

        LocalDb.RecordLocalDismissalAndSave(entry);
        Assert.True(entry.paqre_Dismissed_transient);
        Assert.Contains(answer.MsgID, File.ReadAllText(NotificationHubSharedDb.GetMasterProfileNTFFilePath(host, host.GetMasterID())));
        Assert.False(LocalDb.LocalDismissals[answer.MsgID].psnhubr_NeedsCloudUpSync);

        var restarted = BasePersistedJson.LoadJsonObject<NotificationHubLocalDb>();
        Assert.Equal("in the temp folder", restarted.AllNotifications[answer.MsgID].paqre_NotifEntryMessage);
        Assert.True(restarted.LocalDismissals.ContainsKey(answer.MsgID));
        Assert.Equal(bob.deviceID, Assert.Single(restarted.LocalMpnWorkItems[answer.MsgID].DeviceIDs));

        // once dismissed, the same message delivered again is not recorded again
        using (new PaMutex(NotificationHubGlobal.NOTIF_HUB_MUTEX, PaConstants.Threading.MUTEX_MEDIUM_WAIT)) LocalDb.AllNotifications.Remove(answer.MsgID);
        host.BackendProcessNewMessage(answer);
        Assert.False(Notified(answer));
    }

    [Fact]
    public void NotificationHubQandA_NotifiesStakeholdersAndFollowersOnly()
    {
        var host = NewSyncedCircle("J20 who is interested");
        var bob = Member(host, "bob");
        var carol = Member(host, "carol");
        var me = host.PeerCache.GetMasterProfileCurrentUser().MasterProfileID;
        string Title(string title) => "{\"Title\":\"" + title + "\"}";

        // someone else's question: only topic followers hear of it
        var theirs = Deliver(host, bob.deviceID, MessageTypes.Question, "?", json: Title("VPN?"));
        Assert.False(Notified(theirs));
        QandAQuestion.FollowTopic(host, General, me);
        var next = Deliver(host, bob.deviceID, MessageTypes.Question, "?", json: Title("Printer?"));
        Assert.Equal("Printer?", LocalDb.AllNotifications[next.MsgID].paqre_NotifEntryMessage);

        // an answer to it: not to us until we follow the question
        Assert.False(Notified(Deliver(host, carol.deviceID, MessageTypes.Answer, "use the VPN app", theirs.MsgID)));
        QandAQuestion.FollowerAdd(host, General, theirs.MsgID, me);
        Assert.True(Notified(Deliver(host, carol.deviceID, MessageTypes.Answer, "or the web portal", theirs.MsgID)));

        // our own question: we hear of comments, unless we unfollowed it
        var mine = new QandAQuestion(host, General, "Disk full?", "The disk is full", "");
        Assert.True(Notified(Deliver(host, bob.deviceID, MessageTypes.QuestionComment, "same here", mine.QuestionID)));
        mine.AddFollower();
        mine.RemoveFollower();
        Assert.False(Notified(Deliver(host, bob.deviceID, MessageTypes.Answer, "clean the temp folder", mine.QuestionID)));

        // their question (stored from their PVM file) with our answer: we hear when they accept it
        var stored = new SavedMessage(DateTime.UtcNow, MessageTypes.Question, MessageSubTypes.QAndA, General, "", "", "?", "", Title("Toner?"));
        PvmArrives(host, bob.deviceID, stored);
        var ours = QandAQuestion.AddAnswer(host, General, stored.MsgID, "in the cupboard");
        var accepted = Deliver(host, bob.deviceID, MessageTypes.QuestionAnswer, ours.MsgID, stored.MsgID);
        Assert.Equal("An answer was accepted for: 'Toner?'", LocalDb.AllNotifications[accepted.MsgID].paqre_NotifEntryMessage);

        // nothing from another device of our own
        var myOther = Guid.NewGuid().ToString();
        host.PeerCache.GetMasterProfileCurrentUser().MasterProfileDeviceProfiles.Add(new DeviceProfileInfo { DeviceProfileID = myOther });
        Assert.False(Notified(Deliver(host, myOther, MessageTypes.Question, "?", json: Title("Mine?"))));
    }

    [Fact]
    public void TopicKeywords_DecideForChat()
    {
        var host = NewSyncedCircle("J20 keywords");
        var bob = Member(host, "bob");
        host.PeerCache.GetMasterProfileCurrentUser().NotificationSettings = new Dictionary<string, NotificationSettingsForContext>
        {
            [General] = new NotificationSettingsForContext { ComputerKeywordMatch = "deploy; Release" },
        };

        var hit = Deliver(host, bob.deviceID, MessageTypes.MarkupText, "the release is out");
        Assert.Equal("the release is out", LocalDb.AllNotifications[hit.MsgID].paqre_NotifEntryMessage);
        Assert.False(Notified(Deliver(host, bob.deviceID, MessageTypes.MarkupText, "lunch?")));

        // a deleted topic shows no toast
        var gone = host.TopicCreate("Gone", "", FendaDorConfig.DeviceProfileID, true, (int)TopicType.NormalTopic, null);
        var deleted = TopicPublicSettings.GetBlank();
        (deleted.ID, deleted.IsDeleted) = (gone.ID, true);
        host.SoMgr.SCU_ChannelAddUpdatePublicSettings(deleted);
        Deliver(host, bob.deviceID, MessageTypes.MarkupText, "deploy it", topic: gone.ID);
        Assert.DoesNotContain(App.Handler.Toasts, t => t.paqre_TopicID == gone.ID);

        // chat sent without a MsgID (SendMarkupTextMessage) can be neither recorded nor dismissed: passed by
        string marker = "deploy " + Guid.NewGuid().ToString("N");
        host.BackendProcessNewMessage(new MessageWithUserID(bob.deviceID, host.AppID, marker) { ChannelID = General, MsgType = (int)MessageTypes.MarkupText });
        Assert.DoesNotContain(marker, Logging.GetClassLogger("J20").GetMostRecentEntriesForLogLevel(1_000_000, PALogLevel.Error));
    }

    /// <summary>
    /// Another device of ours writes its dismissals into the circle's SYS.mpf.NTF file; when the file
    /// arrives (file sync hands it to NotificationHub.LoadOnDiskNTF) they hide our entries, and ours are
    /// merged into the same file without losing theirs. Shared dismissals older than the age limit
    /// are groomed out of the file.
    /// </summary>
    [Fact]
    public void SharedDismissals_FromOurOtherDevice_HideEntries_AndMergeWithOurs()
    {
        var host = NewSyncedCircle("J20 shared dismissals");
        var bob = Member(host, "bob");
        var question = new QandAQuestion(host, General, "Coffee?", "Where is the coffee?", "");
        var first = Deliver(host, bob.deviceID, MessageTypes.Answer, "kitchen", question.QuestionID);
        var second = Deliver(host, bob.deviceID, MessageTypes.Answer, "second floor", question.QuestionID);

        var path = NotificationHubSharedDb.GetMasterProfileNTFFilePath(host, host.GetMasterID());
        var shared = new NotificationHubSharedDb();
        shared.SetJsonFilePath(path);
        shared.AllEntries[first.MsgID] = new NotificationHubDismissalRecord { psnhubr_NotificationID = first.MsgID, psnhubr_AppID = host.AppID, psnhubr_SourceCreateDateUTC = DateTime.UtcNow };
        shared.AllEntries["old"] = new NotificationHubDismissalRecord { psnhubr_NotificationID = "old", psnhubr_AppID = host.AppID, psnhubr_SourceCreateDateUTC = DateTime.UtcNow.AddDays(-40) };
        shared.Save();
        host.NotificationHub.LoadOnDiskNTF();
        Assert.True(LocalDb.AllNotifications[first.MsgID].paqre_Dismissed_transient);
        Assert.False(LocalDb.LocalDismissals[first.MsgID].psnhubr_NeedsCloudUpSync);
        Assert.False(LocalDb.AllNotifications[second.MsgID].paqre_Dismissed_transient);

        LocalDb.RecordLocalDismissalAndSave(LocalDb.AllNotifications[second.MsgID]);
        var text = File.ReadAllText(path);
        Assert.Contains(first.MsgID, text);
        Assert.Contains(second.MsgID, text);
        Assert.DoesNotContain("\"old\"", text);
    }
}
