using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

public static partial class TestClient
{
    /// <summary>
    /// A second device joined to hostA's circle through the real invite flow: A sends an invite,
    /// the peer asks to join with the invite and auth codes (the app's InviteRequestJob), A
    /// verifies the request, the peer's pending job completes with a host for the circle
    /// (peer.Host(hostA.AppID)). The peer checks its job in its own periodic work; waits are
    /// bounded. The caller stops the peer (peer.Stop()).
    /// </summary>
    public static PeerDevice JoinedPeer(FendaDorHost hostA)
    {
        var peer = new PeerDevice("nornevio-peer-" + Guid.NewGuid().ToString("N"));
        var invite = SendInvite(hostA, new dtoInvite { InviteeName = "peer", EmailAddress = "peer@example.test" });
        dynamic request = peer.Call("NorneVio.Platform.JoinRequest", "Send", invite.InviteID, invite.AuthCode, hostA.CustomerID);
        Assert.True(request.Result, (string)request.MessageText);
        Assert.Equal(RAVStatusType.SUCCESS, DriveJoin(hostA, peer, invite.InviteID));
        return peer;
    }

    public static dtoInvite SendInvite(FendaDorHost host, dtoInvite invite)
    {
        var sent = host.SendInvite(invite);
        Assert.True(sent.Result, sent.MessageText);
        return (dtoInvite)sent.ObjectData2;
    }

    /// <summary>
    /// Lets A verify while the peer's periodic work checks its job for inviteID, until the job
    /// ends; its final status.
    /// </summary>
    public static RAVStatusType DriveJoin(FendaDorHost hostA, PeerDevice peer, string inviteID)
    {
        var deadline = DateTime.UtcNow.AddSeconds(60);
        while (DateTime.UtcNow < deadline)
        {
            hostA.ProcessVerificationRequestsAndExternalObjectRequests();
            dynamic job = Job(peer, inviteID);
            if (job == null)
                return RAVStatusType.SUCCESS;
            if ((int)job.CurrentStatus == (int)RAVStatusType.FAILED)
                return RAVStatusType.FAILED;
            Thread.Sleep(200);
        }
        return RAVStatusType.PENDING;
    }

    /// <summary>
    /// The peer's InviteRequestJob for inviteID, null once it completed.
    /// </summary>
    public static dynamic Job(PeerDevice peer, string inviteID)
    {
        foreach (dynamic job in peer.Static("NorneVio.FendaDorConfig", "Settings").InviteRequestJobs.ToArray())
            if ((string)job.InviteID == inviteID)
                return job;
        return null;
    }
}
