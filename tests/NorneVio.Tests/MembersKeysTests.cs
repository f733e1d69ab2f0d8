/*
 * Checks how the circle's and topics' AES keys reach a second joined device, and how removing a
 * member cuts that device off. Each fact creates circle A in-process, joins a peer with
 * TestClient.JoinedPeer and reaches B's host as a dynamic value. Key files on each side are
 * unprotected with that side's own ProtectDataType, and the raw bytes are compared. Progress
 * depends on message checking, which the facts trigger by calling CheckMessages on one or both
 * hosts inside Eventually polls. The peer is stopped in a finally block.
 */
using MessagesPCL;
using Xunit;
using static NorneVio.Tests.MessagingTests;

namespace NorneVio.Tests;

/// <summary>
/// Topic keys reach the joined device B (J15); a removed member's device learns it and reads no
/// more (J14).
/// </summary>
public class MembersKeysTests
{
    /// <summary>
    /// Creates an instance of the given protection type, unprotects the file's bytes with it and
    /// returns the raw key material, asserted below to be 48 bytes.
    /// </summary>
    static byte[] KeyAndIV(object protectDataType, string keyFile) => (byte[])((dynamic)Activator.CreateInstance((Type)protectDataType)).Unprotect(File.ReadAllBytes(keyFile));

    /// <summary>
    /// Builds a request that adds one master profile to one topic.
    /// </summary>
    static TopicMemberManage Add(string topicID, string mpfID) => new TopicMemberManage { Action = MemberManageAction.MEMBER_ADD, TopicIDs = new List<string> { topicID }, MemberMPFIDs = new List<string> { mpfID } };

    [Fact]
    public void J15_TopicKeysReachTheOtherDevice_AndAMissingKeyIsAskedFor()
    {
        var hostA = TestClient.NewCircle(NewName("J15"));
        var peer = TestClient.JoinedPeer(hostA);
        try
        {
            dynamic hostB = peer.Host(hostA.AppID);
            var received = Raised((object)hostB, "OnNewMessage");
            // Checked runs message checking on both hosts before testing the condition, so each
            // poll also moves the exchange forward.
            bool Checked(Func<bool> done)
            {
                CheckMessages(hostA);
                CheckMessages((object)hostB);
                return done();
            }
            // An empty topic ID selects the circle folder and circle.aes; every other topic keeps
            // topic.aes in its own folder.
            byte[] KeyOfA(string topicID) => KeyAndIV(ClientShared.Instance.ProtectDataType, Path.Combine(hostA.GetChannelOrCircleFolder(topicID), topicID == "" ? "circle.aes" : "topic.aes"));
            string KeyFileOfB(string topicID) => Path.Combine((string)hostB.GetChannelOrCircleFolder(topicID), topicID == "" ? "circle.aes" : "topic.aes");
            string deviceB = peer.Static("NorneVio.FendaDorConfig", "DeviceProfileID");
            string masterB = hostB.GetMasterID();
            // A keeps B's device public key as the device ID plus .pub in its app folder; it must
            // match the peer's User.pub.
            string pubB = Path.Combine(hostA.GetAppFolder(), deviceB + ".pub");
            Eventually(() => File.Exists(pubB) && hostA.PeerCache.GetMasterProfileByID(masterB) != null);
            Assert.Equal(File.ReadAllText((string)peer.Call("NorneVio.FendaDorConfig", "DataFile", "User.pub")), File.ReadAllText(pubB));
            // The circle key is 48 bytes, and B holds exactly the same bytes.
            Assert.Equal(48, KeyOfA("").Length);
            Assert.Equal(KeyOfA(""), KeyAndIV(peer.Client.ProtectDataType, KeyFileOfB("")));

            // A topic made on A and given B's member: B writes its key from its own entry, also
            // again once its key file is lost.
            var given = hostA.TopicCreate("J15 given", "", FendaDorConfig.DeviceProfileID, false, (int)TopicType.NormalTopic, null);
            var result = new dtoResult();
            // Adding B's master profile to the topic on A is what must give B the topic key.
            hostA.SoMgr.SCU_TopicMembersManage(Add(given.ID, masterB), result);
            Assert.True(result.Result, result.MessageText);
            Eventually(() => Checked(() => File.Exists(KeyFileOfB(given.ID))));
            Assert.Equal(48, KeyOfA(given.ID).Length);
            Assert.Equal(KeyOfA(given.ID), KeyAndIV(peer.Client.ProtectDataType, KeyFileOfB(given.ID)));
            var sent = hostA.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "given " + given.ID, given.ID);
            Eventually(() => Checked(() => received.Any(e => (string)e.Message.MsgID == sent.MsgID && (string)e.Message.MarkupText == "given " + given.ID)));
            // Deleting B's key file checks that B writes it again from its own entry, with no new
            // membership change.
            File.Delete(KeyFileOfB(given.ID));
            Eventually(() => Checked(() => File.Exists(KeyFileOfB(given.ID))));
            Assert.Equal(KeyOfA(given.ID), KeyAndIV(peer.Client.ProtectDataType, KeyFileOfB(given.ID)));

            // B's member joins a topic on B, which has no key to give itself: B asks, A answers,
            // but not for a topic B's member is not in.
            var asked = hostA.TopicCreate("J15 asked", "", FendaDorConfig.DeviceProfileID, false, (int)TopicType.NormalTopic, null);
            var other = hostA.TopicCreate("J15 other", "", FendaDorConfig.DeviceProfileID, false, (int)TopicType.NormalTopic, null);
            Eventually(() => Checked(() => hostB.GetMergedTopicByID(asked.ID) != null && hostB.GetMergedTopicByID(other.ID) != null));
            dynamic join = Activator.CreateInstance(((object)hostB).GetType().Assembly.GetType("NorneVio.TopicMemberManage"));
            join.Action = (dynamic)peer.Enum(MemberManageAction.MEMBER_ADD);
            join.TopicIDs = new List<string> { asked.ID };
            join.MemberMPFIDs = new List<string> { masterB };
            // The result object is built from the peer's assembly, so the call binds to B's method
            // signature.
            hostB.SoMgr.SCU_TopicMembersManage(join, (dynamic)Activator.CreateInstance(peer.Enum(MessageTypes.MarkupText).GetType().Assembly.GetType("MessagesPCL.dtoResult")));
            // Right after joining, B has no key for the asked topic.
            Assert.True((bool)hostB.IsAESKeyMissingForTopic(asked.ID));
            Eventually(() => Checked(() => hostA.GetMergedTopicByID(asked.ID).PublicSettings.MembersMasterProfileIDs.Contains(masterB)));
            // B also asks for the key of other, a topic its member is not in; A must not give it.
            hostB.SendTransientEncrypted((dynamic)peer.Enum(MessageTypes.AESKeyNotFound), (dynamic)peer.Enum(MessageSubTypes.NoSubType), "", "", "", "", "", "[\"" + other.ID + "\"]");
            hostB.TestForMissingAESKeysBroadcastIfNeeded();
            // The throttled broadcast is due now rather than in 20 seconds.
            ((dynamic)((object)hostB).GetType().GetField("m_broadcastAESKeyNotFound", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue((object)hostB)).RequestAction(true);
            Eventually(() => Checked(() => File.Exists(KeyFileOfB(asked.ID))));
            Assert.False((bool)hostB.IsAESKeyMissingForTopic(asked.ID));
            Assert.Equal(KeyOfA(asked.ID), KeyAndIV(peer.Client.ProtectDataType, KeyFileOfB(asked.ID)));
            // A adds no key entry for device B to the other topic.
            Assert.DoesNotContain(deviceB, hostA.GetMergedTopicByID(other.ID).PublicSettings.DeviceAESKeys.Keys);
        }
        finally
        {
            peer.Stop();
        }
    }

    [Fact]
    public void J14_RemovedMembersDeviceLearnsItAndReadsNoMore()
    {
        var hostA = TestClient.NewCircle(NewName("J14"));
        var peer = TestClient.JoinedPeer(hostA);
        try
        {
            dynamic hostB = peer.Host(hostA.AppID);
            var received = Raised((object)hostB, "OnNewMessage");
            // Both events are recorded from B's host, so B's own view of the removal is tested.
            var changed = Raised((object)hostB, "CircleMemberStatusChanged");
            string deviceB = peer.Static("NorneVio.FendaDorConfig", "DeviceProfileID");
            string masterB = hostB.GetMasterID();
            // A must know B's master profile before it can remove it.
            Eventually(() => hostA.PeerCache.GetMasterProfileByID(masterB) != null);

            // Removal marks both B's master profile and B's device as removed in A's roster and
            // drops B from the joined members.
            Assert.True(hostA.RemoveMember(masterB).Result);
            var roster = hostA.SoMgr.CircleSettingsContainer.MemberRoster;
            Assert.Contains(roster, r => r.MemberID == masterB && r.JoinStatus == MemberJoinStatus.Member_Removed);
            Assert.Contains(roster, r => r.MemberID == deviceB && r.JoinStatus == MemberJoinStatus.Member_Removed);
            Assert.DoesNotContain(hostA.SoMgr.GetJoinedMembers(), m => m.MasterProfileID == masterB);

            // B learns of the removal through exactly one status change, carrying Member_Removed
            // and A's circle ID.
            Eventually(() => { CheckMessages((object)hostB); return changed.Count == 1; });
            Assert.Equal((int)MemberJoinStatus.Member_Removed, (int)changed.Single().MemberJoinStatus);
            Assert.Equal(hostA.AppID, (string)changed.Single().AppID);

            var after = hostA.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "after removal", DefaultTopicID);
            // A plain marker follows the encrypted message; once B shows the marker, B has checked
            // past that message, so its absence means B could not read it.
            hostA.SendMessage(MessageTypes.MarkupText, "marker " + after.MsgID);
            Eventually(() => { CheckMessages((object)hostB); return received.Any(e => (string)e.Message.MarkupText == "marker " + after.MsgID); });
            CheckMessages((object)hostB);
            Assert.DoesNotContain(received, e => (string)e.Message.MsgID == after.MsgID);
            // Further checking raised no second change event.
            Assert.Single(changed);

            // nor does file sync bring it: A's PVM file goes up, B's next sync leaves it out
            hostA.FileMapManager.SyncNow();
            hostB.FileMapManager.SyncNow();
            // After both syncs B still has no copy of the message.
            Assert.Null(hostB.GetMessageByMsgId(after.MsgID));
        }
        finally
        {
            peer.Stop();
        }
    }

    [Fact]
    public void J14_RemovingOnesOwnMemberTellsOnceAfterBothSteps()
    {
        var host = TestClient.NewCircle(NewName("J14 self"));
        var removedAtEvent = new List<string>();
        // Each event records, at the moment it fires, the sorted IDs of roster entries that share
        // the event's join status.
        host.CircleMemberStatusChanged += (sender, e) => removedAtEvent.Add(string.Join(",", host.SoMgr.CircleSettingsContainer.MemberRoster.Where(r => r.JoinStatus == e.MemberJoinStatus).Select(r => r.MemberID).OrderBy(r => r)));

        Assert.True(host.RemoveMember(host.GetMasterID()).Result);
        // Exactly one event fired, and by then the master and this device were both marked, so it
        // came only after both steps.
        Assert.Equal(string.Join(",", new[] { host.GetMasterID(), FendaDorConfig.DeviceProfileID }.OrderBy(r => r)), Assert.Single(removedAtEvent));
        // The removed member is left joined to no topics.
        Assert.Empty(host.GetTopicsUserIsJoinedTo());
    }
}
