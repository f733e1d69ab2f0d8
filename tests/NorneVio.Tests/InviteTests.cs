/*
 * Drives circle invites end to end between an in-process host and peer devices: sending,
 * resending, revoking and expiring invites, joining with invite and auth codes, a join that must
 * wait while settings are held, a queued completion that outlives a restart, objects posted to a
 * circle, and support tickets. Recorded reads the service's outbox to prove mail, SMS or tickets
 * went out. Verification and delivery happen in periodic work, so most checks poll through
 * Eventually or TestClient.DriveJoin, pumping the host's verification processing until the state
 * shows up or a deadline passes. Peer objects are reached as dynamic values through PeerDevice's
 * Call, Static and Enum helpers.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using MessagesPCL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NorneVio.Platform;
using Xunit;

namespace NorneVio.Tests;

/// <summary>
/// Invites, verification and joining (J10-J13, J26) against the stand-in web service, whose
/// GET /outbox lists the mail, SMS and tickets it recorded instead of sending them.
/// </summary>
public class InviteTests
{
    /// <summary>
    /// One shared client serves every outbox read and every post in the class.
    /// </summary>
    static readonly HttpClient s_http = new HttpClient();
    /// <summary>
    /// Removing the endpoint path leaves the site root, so /outbox and /PostToCircle resolve beside
    /// the service.
    /// </summary>
    static readonly string s_site = TestClient.WebServiceUrl.Replace("/CircleSupport.asmx", "");

    /// <summary>
    /// Each call fetches the whole outbox and looks for an entry whose kind and recipient match
    /// exactly and whose text contains the fragment, such as an invite ID; .Result blocks the test
    /// thread until the request ends.
    /// </summary>
    static bool Recorded(string kind, string to, string text) =>
        JArray.Parse(s_http.GetStringAsync(s_site + "/outbox").Result).Any(e => (string)e["Kind"] == kind && (string)e["To"] == to && ((string)e["Text"]).Contains(text));

    /// <summary>
    /// Polls every 300 ms for up to 30 seconds and then asserts once more, so a condition still
    /// false at the deadline fails the fact instead of passing quietly.
    /// </summary>
    static void Eventually(Func<bool> done)
    {
        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (!done() && DateTime.UtcNow < deadline)
            Thread.Sleep(300);
        Assert.True(done());
    }

    /// <summary>
    /// The GUID suffix keeps circle names unique across facts and runs.
    /// </summary>
    static string NewName(string job) => job + " " + Guid.NewGuid().ToString("N");

    [Fact]
    public void J12_InviteeJoinsAndReadsTheInvitersMessages()
    {
        var hostA = TestClient.NewCircle(NewName("J12"));
        var peer = TestClient.JoinedPeer(hostA);
        dynamic hostB = peer.Host(hostA.AppID);

        Assert.NotNull(hostB);
        string folderB = hostB.GetAppFolder();
        // The joined device must have the circle key file and the settings file in its app folder,
        // and the same circle private key as A.
        Assert.True(File.Exists(Path.Combine(folderB, "circle.aes")));
        Assert.True(File.Exists(Path.Combine(folderB, "CircleSAS-2.json")));
        Assert.Equal(hostA.CirclePrivateKey, (string)hostB.CirclePrivateKey);
        // A marks the invite completed asynchronously, so the check is polled; Single also
        // requires that A made exactly one invite.
        Eventually(() => hostA.SoMgr.CircleSettingsContainer.InviteRegistry.Single().Completed);
        var invite = hostA.SoMgr.CircleSettingsContainer.InviteRegistry.Single();
        Assert.True(Recorded("email", "peer@example.test", invite.InviteID));

        // The invite ID in the text keeps this message from matching one sent by another fact.
        var sent = hostA.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.NoSubType, "hello " + invite.InviteID, string.Empty);
        Eventually(() => hostB.GetMessageByMsgId(sent.MsgID) != null);
        Assert.Equal("hello " + invite.InviteID, (string)hostB.GetMessageByMsgId(sent.MsgID).MarkupText);
        peer.Stop();
    }

    /// <summary>
    /// While another thread of the invitee holds its settings past the short wait, the verified
    /// join is not written into them: the job waits and completes once they are free.
    /// </summary>
    [Fact]
    public void J12_JoinWaitsWhileTheInviteesSettingsAreHeld()
    {
        var hostA = TestClient.NewCircle(NewName("J12 held"));
        var peer = new PeerDevice("nornevio-peer-" + Guid.NewGuid().ToString("N"));
        var invite = TestClient.SendInvite(hostA, new dtoInvite { InviteeName = "held" });
        // The join request goes out directly and succeeds, so the held settings are the only thing
        // that can stop it from finishing.
        Assert.True(((dynamic)peer.Call("NorneVio.Platform.JoinRequest", "Send", invite.InviteID, invite.AuthCode, hostA.CustomerID)).Result);
        // The mutex type comes from the peer's own assembly, so the holder locks the same settings
        // mutex the peer's code waits on.
        var mutex = ((object)peer.Client).GetType().Assembly.GetType("NorneVio.PaMutex");
        using var held = new ManualResetEventSlim();
        using var release = new ManualResetEventSlim();
        // The holder thread creates that mutex on the settings name, signals held, and keeps it
        // until release is set; leaving the using frees it.
        var holder = new Thread(() => { using ((IDisposable)Activator.CreateInstance(mutex, ClientSettings.MOD_SETTINGS_MUTEX, TimeSpan.FromSeconds(5), true)) { held.Set(); release.Wait(); } });
        holder.Start();
        // Waiting for held ensures the mutex is owned before A starts verifying.
        held.Wait();
        bool Joined()
        {
            // Joined looks for a circle entry with A's ID in the peer's settings and iterates a
            // ToArray snapshot of the list.
            foreach (dynamic circle in peer.Static("NorneVio.FendaDorConfig", "Settings").ClientCircleInfo_z4.ToArray())
                if ((string)circle.CircleID == hostA.AppID)
                    return true;
            return false;
        }
        try
        {
            // A keeps processing verification for twelve seconds, so the request is verified while
            // the settings stay held.
            var until = DateTime.UtcNow.AddSeconds(12);
            while (DateTime.UtcNow < until)
            {
                hostA.ProcessVerificationRequestsAndExternalObjectRequests();
                Thread.Sleep(200);
            }
            // Afterwards the circle is still missing from the peer's settings while the invite job
            // still exists, so the job waited instead of failing or being dropped.
            Assert.False(Joined());
            Assert.NotNull(TestClient.Job(peer, invite.InviteID));
        }
        finally
        {
            // The finally frees the holder even when an assert fails, so the thread ends and Join
            // returns.
            release.Set();
            holder.Join();
        }
        // With the settings free, driving the join now completes it.
        Assert.Equal(RAVStatusType.SUCCESS, TestClient.DriveJoin(hostA, peer, invite.InviteID));
        Assert.True(Joined());
        peer.Stop();
    }

    [Fact]
    public void J11_WrongAuthCodeAndRevokedInviteAreRefused()
    {
        var hostA = TestClient.NewCircle(NewName("J11"));
        var peer = new PeerDevice("nornevio-peer-" + Guid.NewGuid().ToString("N"));
        var wrong = TestClient.SendInvite(hostA, new dtoInvite { InviteeName = "wrong code" });
        var revoked = TestClient.SendInvite(hostA, new dtoInvite { InviteeName = "revoked" });
        // The second invite is revoked before any request is made.
        Assert.True(JsonConvert.DeserializeObject<dtoResult>(hostA.RevokeInvite(revoked.InviteID)).Result);

        // "0" is not in the auth code alphabet, so this code is never the right one.
        peer.Call("NorneVio.Platform.JoinRequest", "Send", wrong.InviteID, "0000", hostA.CustomerID);
        peer.Call("NorneVio.Platform.JoinRequest", "Send", revoked.InviteID, revoked.AuthCode, hostA.CustomerID);

        // Both jobs end FAILED, the peer gets no host for the circle, and on A the wrong-code
        // invite stays uncompleted.
        Assert.Equal(RAVStatusType.FAILED, TestClient.DriveJoin(hostA, peer, wrong.InviteID));
        Assert.Equal(RAVStatusType.FAILED, TestClient.DriveJoin(hostA, peer, revoked.InviteID));
        Assert.Null(peer.Host(hostA.AppID));
        Assert.False(hostA.SoMgr.CircleSettingsContainer.InviteRegistry.Single(i => i.InviteID == wrong.InviteID).Completed);
        peer.Stop();
    }

    [Fact]
    public void J11_ExternalObjectHandedBackIsOfferedAgainUntilTaken()
    {
        var host = TestClient.NewCircle(NewName("J11 object"));
        var offered = new ConcurrentQueue<ExternalObject>();
        // The handler records every offer and takes the object only when it is offered a second
        // time for this circle; returning false the first time hands it back.
        host.OnExternalObject = (appID, obj) => { offered.Enqueue(obj); return appID == host.AppID && offered.Count > 1; };
        string payload = "payload " + Guid.NewGuid().ToString("N");
        var post = new PostToCircle { CircleID = host.AppID, CustomerCode = host.CustomerID, ObjectName = "form", PayLoad = payload };
        // Posting to PostToCircle queues the form payload for the circle.
        s_http.PostAsync(s_site + "/PostToCircle", new StringContent(JsonConvert.SerializeObject(post))).Result.EnsureSuccessStatusCode();

        // Processing runs inside the poll, so the handed-back object gets its chance to be offered
        // again.
        Eventually(() => { host.ProcessVerificationRequestsAndExternalObjectRequests(); return offered.Count >= 2; });
        // One more pass after the object was taken must offer nothing new, which keeps the count
        // at two.
        host.ProcessVerificationRequestsAndExternalObjectRequests();
        Assert.Equal(2, offered.Count);
        Assert.All(offered, o => Assert.Equal(payload, o.Payload));
        // Both offers carry the same message ID, so the same object was offered again rather than
        // a new one.
        Assert.Single(offered.Select(o => o.MessageId).Distinct());
    }

    [Fact]
    public void J10_InvitesAreSentResentRevokedAndExpiredOnesCleanedUp()
    {
        var host = TestClient.NewCircle(NewName("J10"));
        var invite = TestClient.SendInvite(host, new dtoInvite { InviteeName = "Ann", EmailAddress = "ann@example.test", SMSNumber = "+15550001234" });
        // The four-character auth code goes out by SMS and the invite ID by email.
        Assert.Equal(4, invite.AuthCode.Length);
        Assert.True(Recorded("email", "ann@example.test", invite.InviteID));
        Assert.True(Recorded("sms", "+15550001234", invite.AuthCode));
        Assert.Contains(host.GetPendingInvites(), i => i.InviteID == invite.InviteID);

        // Resending to another address records a new email to that address.
        Assert.True(JsonConvert.DeserializeObject<dtoResult>(host.ResendInvite(invite.InviteID, "ann@other.test")).Result);
        Assert.True(Recorded("email", "ann@other.test", invite.InviteID));
        Assert.True(JsonConvert.DeserializeObject<dtoResult>(host.RevokeInvite(invite.InviteID)).Result);
        Assert.DoesNotContain(host.GetPendingInvites(), i => i.InviteID == invite.InviteID);
        // Revoking the same invite a second time fails.
        Assert.False(host.RevokeInviteDto(invite.InviteID).Result);

        // An invite past its own expiry date: refused to the invitee, cleaned up by the inviter.
        var old = TestClient.SendInvite(host, new dtoInvite { InviteeName = "Bob" });
        // Setting the expiry in A's registry to a minute ago makes the invite expired without any
        // waiting.
        host.SoMgr.CircleSettingsContainer.InviteRegistry.Single(i => i.InviteID == old.InviteID).DateExpiresUTC = DateTime.UtcNow.AddMinutes(-1);
        Assert.True(JsonConvert.DeserializeObject<dtoResult>(host.ResendInvite(old.InviteID, string.Empty)).Result);
        Assert.False(JoinRequest.Send(old.InviteID, old.AuthCode, host.CustomerID).Result);
        // Cleanup is retried inside the poll until the expired invite leaves the pending list.
        Eventually(() => { host.CleanupInvalidInvites(); return host.GetPendingInvites().All(i => i.InviteID != old.InviteID); });
    }

    [Fact]
    public void J13_QueuedInviteCompletionRunsAfterRestart()
    {
        string folder = "nornevio-peer-" + Guid.NewGuid().ToString("N");
        var first = new PeerDevice(folder);
        // The token lets the first device create a circle for the test customer on its own.
        string token = first.Client.m_webService.GenerateToken(TestClient.Customer, "test-app-key");
        // The array is CreateNewCircle's argument list; the host comes back in its sixth element,
        // filled by the call.
        object[] args = { NewName("J13"), "J13", first.Static("NorneVio.FendaDorConfig", "DeviceProfileID"), TestClient.Customer, token, null, 0 };
        Assert.True(((dynamic)first.Call("NorneVio.FendaDorHost", "CreateNewCircle", args)).Result);
        dynamic host = args[5];
        string circleID = host.AppID;
        var types = ((object)host).GetType().Assembly;
        dynamic invite = Activator.CreateInstance(types.GetType("NorneVio.dtoInvite"));
        invite.InviteeName = "later";
        string inviteID = host.SendInvite(invite).ObjectData2.InviteID;

        // Tried while the circle's settings cannot be saved (the file held by another process), the
        // job stays queued however often it runs, so only the restarted client can complete it.
        dynamic job = Activator.CreateInstance(types.GetType("NorneVio.QueuedCloudUpdateJob"), first.Enum(QueuedCloudUpdateJobType.QCUJT_MarkInviteCompleted), circleID);
        job.Data1 = inviteID;
        // Opening the settings file with FileShare.None blocks every other open of it while the
        // stream lives.
        using (new FileStream((string)host.SoMgr.CircleSettingsContainer.PathOnDisk, FileMode.Open, FileAccess.Read, FileShare.None))
        {
            Assert.True((bool)first.Call("NorneVio.QueuedCloudUpdateJob", "AddJob", (object)job));
            // Running the queue twice shows that a failed attempt leaves the job queued instead of
            // dropping it.
            first.Call("NorneVio.QueuedCloudUpdateJob", "ProcessQueuedJobs", (object)host);
            first.Call("NorneVio.QueuedCloudUpdateJob", "ProcessQueuedJobs", (object)host);
            Assert.False((bool)job.Completed);
            // The first device stops while the file is still held, so nothing can complete the job
            // before the restart.
            first.Stop();
        }

        // A new device on the same folder must pick the queued job up and complete it.
        var second = new PeerDevice(folder);
        dynamic again = second.Host(circleID);
        second.Call("NorneVio.QueuedCloudUpdateJob", "ProcessQueuedJobs", (object)again);
        // Exactly one registry entry with the invite's ID must be marked completed.
        int completed = 0;
        foreach (dynamic entry in again.SoMgr.CircleSettingsContainer.InviteRegistry)
            completed += entry.InviteID == inviteID && entry.Completed ? 1 : 0;
        Assert.Equal(1, completed);
        second.Stop();
    }

    [Fact]
    public void J26_SupportTicketReachesTheServiceWithItsText()
    {
        var host = TestClient.NewCircle(NewName("J26"));
        string text = "the sync is stuck " + Guid.NewGuid().ToString("N");
        var result = host.SendTicket(dtoCustomerCommunication.CustomerCommunicationTypes.CCT_Feedback, dtoCustomerCommunication.FEEDBACK_REPORT_PROBLEM, text);
        // The service's message text is shown when the send fails.
        Assert.True(result.Result, result.MessageText);
        // The ticket is recorded under the customer code, with the unique text in it.
        Assert.True(Recorded("ticket", TestClient.Customer, text));
    }
}
