/*
 * Takes a topic through creation, renaming and leaving on a new circle. It checks the default
 * General topic, then creates a topic whose name is trimmed and whose AES key file and device key
 * are written, and renames it. A second topic posts one audit event to the default topic. Topics
 * are then left one at a time and in a batch, with the joined list and the peers-not-in-channel
 * list checked after each step.
 */
using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

public class TopicTests
{
    const string DefaultTopicID = "87654321-a314-4202-b959-c981a6bc3c24";

    [Fact]
    public void J4_Topics_CreateRenameLeave()
    {
        var host = TestClient.NewCircle("J4 circle");
        var general = host.GetMergedTopicByID(DefaultTopicID);
        Assert.Equal("General", general.PrivateSettings.Name);
        Assert.True(general.PublicSettings.IsDefaultChannel);

        // The spaces around the name are trimmed when it is saved.
        var created = host.TopicCreate2(" Plans ", "the plans", FendaDorConfig.DeviceProfileID, false, (int)TopicType.NormalTopic, null);
        Assert.True(created.Result, created.MessageText);
        var topic = (TopicPublicSettings)created.ObjectData1;
        Assert.Equal("Plans", host.GetMergedTopicByID(topic.ID).PrivateSettings.Name);
        Assert.False(new TopicForJS(new TopicMergedSettings(new TopicPublicSettings { ID = topic.ID }, host), host).IsPublicTopic);
        Assert.True(File.Exists(Path.Combine(host.GetChannelOrCircleFolder(topic.ID), "topic.aes")));
        Assert.Contains(FendaDorConfig.DeviceProfileID, host.GetMergedTopicByID(topic.ID).PublicSettings.DeviceAESKeys.Keys);

        host.TopicUpdate(topic.ID, "Plans 2", "the plans");
        Assert.Equal("Plans 2", host.GetMergedTopicByID(topic.ID).PrivateSettings.Name);
        Assert.Equal("the plans", host.GetMergedTopicByID(topic.ID).PrivateSettings.Description);

        var other = host.TopicCreate("Other", "", FendaDorConfig.DeviceProfileID, true, (int)TopicType.NormalTopic, null);
        // Exactly one audit event is found on the default topic, and it is for "Other"; none is
        // found there for "Plans", which was created with TopicCreate2.
        var audits = host.GetMessagesWithUserIdForObjectContext(DefaultTopicID, null, null, null, null, new List<MessageSubTypes> { MessageSubTypes.PaAuditEvents });
        Assert.StartsWith("A new topic 'Other'", Assert.Single(audits).MarkupText);
        var joined = host.GetTopicsUserIsJoinedTo().Select(t => t.PublicSettings.ID).ToList();
        Assert.Equal(new[] { DefaultTopicID, topic.ID, other.ID }.OrderBy(i => i), joined.OrderBy(i => i));
        Assert.Empty(host.GetPeersNotInChannel(topic));

        Assert.True(host.LeaveTopic(topic.ID).Result);
        Assert.DoesNotContain(host.GetTopicsUserIsJoinedTo(), t => t.PublicSettings.ID == topic.ID);
        var left = host.GetMergedTopicByID(topic.ID).PublicSettings;
        // After leaving, the host's own master profile is listed among the peers not in that
        // topic.
        Assert.Contains(host.GetPeersNotInChannel(left), p => p.MasterProfileID == host.GetMasterID());
        Assert.Empty(host.GetPeersNotInChannel(host.GetMergedTopicByID(DefaultTopicID).PublicSettings));

        // The batch also names the default topic, but afterwards the default topic is still the
        // only one joined.
        Assert.True(host.LeaveChannels(new[] { other.ID, DefaultTopicID }).Result);
        Assert.Equal(new[] { DefaultTopicID }, host.GetTopicsUserIsJoinedTo().Select(t => t.PublicSettings.ID));
    }
}
