/*
 * Checks that a device started twice on the same data folder comes back with the same identity and
 * data. The first PeerDevice reads its device ID and RSA keys, creates a circle and a topic
 * through its Call, Static and Host accessors, then stops. Stop must set ShuttingDown and leave no
 * hosts loaded. The second PeerDevice on that folder must report the same device ID, keys, circle
 * name, master ID, circle public key and topic name.
 */
using Xunit;

namespace NorneVio.Tests;

public class StartTests
{
    [Fact]
    public void J1_RestartOnSameFolder_FindsSameDeviceKeysCirclesAndTopics()
    {
        // A new folder name on each run makes the first start create new keys instead of loading
        // old ones.
        string folder = "nornevio-j1-" + Guid.NewGuid().ToString("N");
        var first = new PeerDevice(folder);
        string device = first.Static("NorneVio.FendaDorConfig", "DeviceProfileID");
        string publicKey = first.Static("NorneVio.FendaDorConfig", "PublicKey");
        string privateKey = first.Static("NorneVio.FendaDorConfig", "PrivateKey");
        string pvkFile = (string)first.Call("NorneVio.FendaDorConfig", "DataFile", "User.pvk");
        Assert.False(string.IsNullOrEmpty(device));
        Assert.Contains("<RSAKeyValue>", publicKey);
        Assert.Contains("<P>", privateKey);
        // The in-memory keys are RSA key XML, but the key file on disk must not hold that XML
        // text.
        Assert.DoesNotContain("RSAKeyValue", File.ReadAllText(pvkFile));

        string token = first.Client.m_webService.GenerateToken(TestClient.Customer, "test-app-key");
        // The sixth slot is the out host; after the call it holds the new host, which is how the
        // circle ID is read.
        var args = new object[] { "J1 circle", "d", device, TestClient.Customer, token, null, 0 };
        Assert.True(((dynamic)first.Call("NorneVio.FendaDorHost", "CreateNewCircle", args)).Result);
        string circleID = ((dynamic)args[5]).AppID;
        dynamic topic = first.Host(circleID).TopicCreate("J1 topic", "", device, false, 1, null, null);
        string topicID = topic.ID;
        string masterID = first.Host(circleID).GetMasterID();
        string circleKey = first.Host(circleID).CirclePublicKey;
        first.Stop();
        Assert.True((bool)first.Static("NorneVio.ClientShared", "ShuttingDown"));
        // With no hosts left in memory, the second device must load the circle from disk.
        Assert.Empty(first.Client.GetFendaDorHosts());

        var second = new PeerDevice(folder);
        try
        {
            Assert.Equal(device, (string)second.Static("NorneVio.FendaDorConfig", "DeviceProfileID"));
            Assert.Equal(publicKey, (string)second.Static("NorneVio.FendaDorConfig", "PublicKey"));
            Assert.Equal(privateKey, (string)second.Static("NorneVio.FendaDorConfig", "PrivateKey"));
            dynamic host = second.Host(circleID);
            Assert.NotNull(host);
            Assert.Equal("J1 circle", (string)host.GetCircleName());
            Assert.Equal(masterID, (string)host.GetMasterID());
            Assert.Equal(circleKey, (string)host.CirclePublicKey);
            Assert.Equal("J1 topic", (string)host.GetMergedTopicByID(topicID).PrivateSettings.Name);
        }
        finally
        {
            second.Stop();
        }
    }
}
