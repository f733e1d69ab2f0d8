/*
 * Tests the client-side chat cache, link formatting and push-to-talk playback. The J8 test stores
 * messages with different times and types, loads pages of them into ClientSideMessageCache, and
 * checks order, day dividers, the file-add text, live updates, edits and deletes. A fresh cache
 * then has to load the same final state from storage. J25 uses the stub handler's PlayedRecordings
 * queue to see which files were handed to the player and what they hold.
 */
using MessagesPCL;
using Newtonsoft.Json;
using NorneVio.Platform;
using Xunit;

namespace NorneVio.Tests;

public class ChatTests
{
    /// <summary>
    /// A short random suffix keeps circle names unique between runs.
    /// </summary>
    static FendaDorHost NewCircle(string name) => TestClient.NewCircle(name + " " + Guid.NewGuid().ToString("N").Substring(0, 6));

    /// <summary>
    /// Keeps only Message entries, so day dividers drop out, and uses the text before enhancement.
    /// </summary>
    static string[] Texts(ClientSideMessageCache cache) => cache.CurrentMessages.Where(e => e.ClientEntryType == EntryTypeEnum.Message).Select(e => e.MarkupTextNotEnhanced).ToArray();

    [Fact]
    public void J8_PageOfChatInOrderWithDayDividersAnEditAndADelete()
    {
        var host = NewCircle("J8");
        string topic = host.CreateDefaultTopic().ID;
        // SaveMessage takes a time, so this message is dated two days back and ends up on an
        // earlier page and another day.
        var old = host.SaveMessage(DateTime.UtcNow.AddDays(-2), MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, topic, "", "", "two days ago", "");
        // A FileAdd message whose JSON names the file. The cache shows it as the "added a file"
        // text checked below.
        var file = host.SaveMessage(DateTime.UtcNow.AddMinutes(-1), MessageTypes.FileAdd, MessageSubTypes.ChannelMessaging, topic, "", "", "", "", JsonConvert.SerializeObject(new FileDetailsForMessage { FDFM_FileName = "plan.txt" }));
        var first = host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "first", topic);
        var second = host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "second", topic);

        var cache = new ClientSideMessageCache(host);
        host.OnNewMessage += (s, e) => cache.HandleChatStreamRelatedMessage(e.Message);
        // With four messages and a page size of 3, page 1 holds the newest three in time order:
        // file, first, second.
        cache.LoadPageOfMessages(topic, 1, 3, null, ClientSideMessageCache.NO_TARGET_OBJECTID, null, null, null);
        string user = host.MasterProfile().MasterProfileUserName;
        Assert.Equal(new[] { $"'{user}' added a file: 'plan.txt'.", "first", "second" }, Texts(cache));
        Assert.Equal(EntryTypeEnum.DayDivider, cache.CurrentMessages[0].ClientEntryType);
        // The entry's text is transformed, but MsgTypePreTransform still holds FileAdd.
        Assert.Equal((int)MessageTypes.FileAdd, cache.GetMsgById(file.MsgID).MsgTypePreTransform);
        Assert.False(UserInterfaceShared.CanEditDeleteMessage(cache.GetMsgById(file.MsgID), host));
        var issue = new MessageWithUserID { MsgType = (int)MessageTypes.IssueOpened, MsgSubType = (int)MessageSubTypes.DocumentComment };
        // An IssueOpened message becomes MarkupText, keeps its DocumentComment subtype, and the
        // call returns true.
        Assert.True(UserInterfaceShared.TransformSpecialMessageTypesForTopicChat(ref issue, user));
        Assert.Equal(((int)MessageTypes.MarkupText, (int)MessageSubTypes.DocumentComment), (issue.MsgType, issue.MsgSubType));

        // Page 2 brings the two-day-old message to the front, adding a second day divider.
        cache.LoadPageOfMessages(topic, 2, 3, null, ClientSideMessageCache.NO_TARGET_OBJECTID, null, null, null);
        Assert.Equal("two days ago", Texts(cache)[0]);
        Assert.Equal(2, cache.CurrentMessages.Count(e => e.ClientEntryType == EntryTypeEnum.DayDivider));

        var third = host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "third", topic);
        cache.HandleChatStreamRelatedMessage(third);
        // third and first may already be in the cache. Each must still appear exactly once.
        cache.HandleChatStreamRelatedMessage(first);
        Assert.Single(Texts(cache), "first");
        Assert.Equal("third", Texts(cache).Single(t => t == "third"));

        // Editing a recent message succeeds, and the cache shows the new text.
        Assert.True(cache.SaveEditedMessage(host, topic, ChatHostType.ChatHostTypeChannelMessaging, "", "second, edited", second.MsgID).Result);
        Assert.True(cache.MarkMessageDeleted(host, topic, ChatHostType.ChatHostTypeChannelMessaging, "", third.MsgID).Result);
        Assert.Equal("second, edited", cache.GetMsgById(second.MsgID).MarkupTextNotEnhanced);
        Assert.True(cache.GetMsgById(third.MsgID).Deleted);
        // Editing the two-day-old message is refused.
        Assert.False(cache.SaveEditedMessage(host, topic, ChatHostType.ChatHostTypeChannelMessaging, "", "too late", old.MsgID).Result);
        // Deleting an unknown message ID is refused.
        Assert.False(cache.MarkMessageDeleted(host, topic, ChatHostType.ChatHostTypeChannelMessaging, "", "no-such-message").Result);

        var fresh = new ClientSideMessageCache(host);
        fresh.LoadPageOfMessages(topic, 1, 10, null, ClientSideMessageCache.NO_TARGET_OBJECTID, null, null, null);
        // A new cache with a page size of 10 reads everything back from storage: the edit is kept
        // and the deleted message is still listed.
        Assert.Equal(new[] { "two days ago", $"'{user}' added a file: 'plan.txt'.", "first", "second, edited", "third" }, Texts(fresh));
        // The deleted message keeps its Deleted flag after reloading.
        Assert.True(fresh.GetMsgById(third.MsgID).Deleted);
    }

    [Fact]
    public void J8_LinksBecomeClickableOnlyInPlainMarkup()
    {
        string text = "see http://example.org/a?b=1 or mail bob@example.org";
        string linked = ChatStringManipulation.MakeLinksClickable(text, text);
        // A plain URL becomes an anchor with the URL as its text.
        Assert.Contains("<a href='http://example.org/a?b=1'>http://example.org/a?b=1</a>", linked);
        // A bare e-mail address becomes a mailto link with the pa-mailto class.
        Assert.Contains("<a class='pa-mailto' href='mailto:bob@example.org'>bob@example.org</a>", linked);
        string shared = "http://example.org/share?to=bob@example.org";
        // An address inside a URL is not linked a second time.
        Assert.Equal($"<a href='{shared}'>{shared}</a>", ChatStringManipulation.MakeLinksClickable(shared, shared));
        // Text containing an HTML tag comes back unchanged.
        Assert.Equal("<img src='x'> http://example.org", ChatStringManipulation.MakeLinksClickable("<img src='x'> http://example.org", "<img src='x'> http://example.org"));
        // A URL inside triple backticks is left alone.
        Assert.Equal("```http://example.org```", ChatStringManipulation.MakeLinksClickable("```http://example.org```", "```http://example.org```"));
        // A number gets " secs" added; other text comes back as it is.
        Assert.Equal("12 secs", UserInterfaceShared.GetSecondsAgo("12"));
        Assert.Equal("a while", UserInterfaceShared.GetSecondsAgo("a while"));
    }

    [Fact]
    public void J25_PushToTalkClipIsWrittenAndHandedToThePlayer()
    {
        var host = NewCircle("J25");
        byte[] clip = Guid.NewGuid().ToByteArray();
        // The clip is written to a file under the circle's public temp folder, and that path goes
        // to the handler.
        Assert.True(UserInterfaceShared.PaPttPlayRecordingBase64(Convert.ToBase64String(clip), host));
        // App.Handler is shared by all tests, so paths are filtered by this circle's temp folder.
        string played = App.Handler.PlayedRecordings.Single(p => p.StartsWith(host.GetPublicCircleTempFolder()));
        Assert.Equal(clip, File.ReadAllBytes(played));
        // An empty Base64 string plays nothing and gives false.
        Assert.False(UserInterfaceShared.PaPttPlayRecordingBase64("", host));

        byte[] live = Guid.NewGuid().ToByteArray();
        var msg = new MessageWithUserID { MsgType = (int)MessageTypes.PaPttAudioRecording, AppID = host.AppID, UserID = Guid.NewGuid().ToString(), IsRealTimeMessage = true, Base64Data = Convert.ToBase64String(live) };
        bool local = true;
        // Real-time audio from another user is played: the call returns true and sets local to
        // false.
        Assert.True(UserInterfaceShared.HandleRealTimeAudio(msg, ref local));
        Assert.False(local);
        msg.UserID = FendaDorConfig.DeviceProfileID;
        // Audio carrying this device's profile ID is not played: the call returns false and local
        // is true, so only two clips are played.
        Assert.False(UserInterfaceShared.HandleRealTimeAudio(msg, ref local));
        Assert.True(local);
        Assert.Equal(new[] { clip, live }, App.Handler.PlayedRecordings.Where(p => p.StartsWith(host.GetPublicCircleTempFolder())).Select(File.ReadAllBytes));
    }
}
