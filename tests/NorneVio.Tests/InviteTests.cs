using System.Net.Http;
using MessagesPCL;
using Newtonsoft.Json.Linq;
using NorneVio.Platform;
using Xunit;

namespace NorneVio.Tests;

/// <summary>
/// Invites, verification and joining (J10-J13, J26) against the stand-in web service, whose
/// GET /outbox lists the mail, SMS and tickets it recorded instead of sending.
/// </summary>
public class InviteTests
{
    static readonly HttpClient s_http = new HttpClient();

    static JArray Outbox() => JArray.Parse(s_http.GetStringAsync(TestClient.WebServiceUrl.Replace("/CircleSupport.asmx", "/outbox")).Result);

    static bool Recorded(string kind, string to, string text) =>
        Outbox().Any(e => (string)e["Kind"] == kind && (string)e["To"] == to && ((string)e["Text"]).Contains(text));

    [Fact]
    public void J12_InviteeJoinsAndReadsTheInvitersMessages()
    {
        var hostA = TestClient.NewCircle("J12 " + Guid.NewGuid().ToString("N"));
        var peer = TestClient.JoinedPeer(hostA);
        dynamic hostB = peer.Host(hostA.AppID);

        Assert.NotNull(hostB);
        string folderB = hostB.GetAppFolder();
        Assert.True(File.Exists(Path.Combine(folderB, "circle.aes")));
        Assert.True(File.Exists(Path.Combine(folderB, "CircleSAS-2.json")));
        Assert.Equal(hostA.CirclePrivateKey, (string)hostB.CirclePrivateKey);
        var invite = hostA.SoMgr.CircleSettingsContainer.InviteRegistry.Single();
        Assert.True(invite.Completed);
        Assert.True(Recorded("email", "peer@example.test", invite.InviteID));

        var sent = hostA.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "hello " + invite.InviteID, string.Empty);
        var deadline = DateTime.UtcNow.AddSeconds(30);
        dynamic received = null;
        while (received == null && DateTime.UtcNow < deadline)
        {
            Thread.Sleep(500);
            received = hostB.GetMessageByMsgId(sent.MsgID);
        }
        Assert.NotNull(received);
        Assert.Equal("hello " + invite.InviteID, (string)received.MarkupText);
        peer.Stop();
    }
}
