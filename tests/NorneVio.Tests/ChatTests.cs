using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

public class ChatTests
{
    static FendaDorHost NewCircle(string name) => TestClient.NewCircle(name + " " + Guid.NewGuid().ToString("N").Substring(0, 6));

    [Fact]
    public void J8_PageOfChatInOrderWithDayDividersAnEditAndADelete()
    {
        var host = NewCircle("J8");
        string topic = host.CreateDefaultTopic().ID;
        var old = host.SaveMessage(DateTime.UtcNow.AddDays(-2), MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, topic, "", "", "two days ago", "");
        var first = host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "first", topic);
        var second = host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "second", topic);
        var third = host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "third", topic);

        var cache = new ClientSideMessageCache(host);
        host.OnNewMessage += (s, e) => cache.HandleChatStreamRelatedMessage(e.Message);
        var page = cache.LoadPageOfMessages(topic, 1, 3, null, ClientSideMessageCache.NO_TARGET_OBJECTID, null, null, null);
        var entries = cache.CurrentMessages;
        Assert.Equal(new[] { "first", "second", "third" }, entries.Where(e => e.ClientEntryType == EntryTypeEnum.Message).Select(e => e.MarkupTextNotEnhanced));
        Assert.Equal(EntryTypeEnum.DayDivider, entries[0].ClientEntryType);

        cache.LoadPageOfMessages(topic, 2, 3, null, ClientSideMessageCache.NO_TARGET_OBJECTID, null, null, null);
        entries = cache.CurrentMessages;
        Assert.Equal(new[] { "two days ago", "first", "second", "third" }, entries.Where(e => e.ClientEntryType == EntryTypeEnum.Message).Select(e => e.MarkupTextNotEnhanced));
        Assert.Equal(2, entries.Count(e => e.ClientEntryType == EntryTypeEnum.DayDivider));

        Assert.True(cache.SaveEditedMessage(host, topic, ChatHostType.ChatHostTypeChannelMessaging, "", "second, edited", second.MsgID).Result);
        Assert.True(cache.MarkMessageDeleted(host, topic, ChatHostType.ChatHostTypeChannelMessaging, "", third.MsgID).Result);
        Assert.Equal("second, edited", cache.GetMsgById(second.MsgID).MarkupTextNotEnhanced);
        Assert.True(cache.GetMsgById(third.MsgID).Deleted);
        Assert.False(cache.SaveEditedMessage(host, topic, ChatHostType.ChatHostTypeChannelMessaging, "", "too late", old.MsgID).Result);

        var fresh = new ClientSideMessageCache(host);
        fresh.LoadPageOfMessages(topic, 1, 10, null, ClientSideMessageCache.NO_TARGET_OBJECTID, null, null, null);
        Assert.Equal(new[] { "two days ago", "first", "second, edited", "third" }, fresh.CurrentMessages.Where(e => e.ClientEntryType == EntryTypeEnum.Message).Select(e => e.MarkupTextNotEnhanced));
        Assert.True(fresh.GetMsgById(third.MsgID).Deleted);
    }
}
