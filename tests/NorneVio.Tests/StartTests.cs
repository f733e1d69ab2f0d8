using Xunit;

namespace NorneVio.Tests;

public class StartTests
{
    [Fact]
    public void J1_RestartOnSameFolder_FindsSameDeviceKeysCirclesAndTopics()
    {
        string folder = "nornevio-j1-" + Guid.NewGuid().ToString("N");
        var first = new PeerDevice(folder);
        string device = first.Static("NorneVio.FendaDorConfig", "DeviceProfileID");
        string publicKey = first.Static("NorneVio.FendaDorConfig", "PublicKey");
        string privateKey = first.Static("NorneVio.FendaDorConfig", "PrivateKey");
        string pvkFile = (string)first.Call("NorneVio.FendaDorConfig", "DataFile", "User.pvk");
        Assert.False(string.IsNullOrEmpty(device));
        Assert.Contains("<RSAKeyValue>", publicKey);
        Assert.Contains("<P>", privateKey);
        Assert.DoesNotContain("RSAKeyValue", File.ReadAllText(pvkFile));

        string token = first.Client.m_webService.GenerateToken(TestClient.Customer, "test-app-key");
        var args = new object[] { "J1 circle", "d", device, TestClient.Customer, token, null, 0 };
        Assert.True(((dynamic)first.Call("NorneVio.FendaDorHost", "CreateNewCircle", args)).Result);
        string circleID = ((dynamic)args[5]).AppID;
        dynamic topic = first.Host(circleID).TopicCreate("J1 topic", "", device, false, 1, null, null);
        string topicID = topic.ID;
        string masterID = first.Host(circleID).GetMasterID();
        string circleKey = first.Host(circleID).CirclePublicKey;
        first.Stop();
        Assert.True((bool)first.Static("NorneVio.ClientShared", "ShuttingDown"));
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

    [Fact]
    public void J3_UpdateCircleAndSchema_ReachSharedSettings()
    {
        var host = TestClient.NewCircle("J3 circle");
        host.UpdateCircle(host.AppID.ToUpper(), "J3 renamed", host.Settings.Description, new Dictionary<string, string> { ["color"] = "blue" });
        Assert.Equal("J3 renamed", host.GetCircleName());
        Assert.Equal("blue", host.Settings.StrValuePairs["color"]);
        Assert.Contains("J3 renamed", File.ReadAllText(host.SoMgr.CircleSettingsContainer.PathOnDisk));

        host.UpdateCircle("other-circle", "wrong", "", null);
        Assert.Equal("J3 renamed", host.GetCircleName());

        Assert.True(host.SetCustomSchema("dept|Department|text").Result);
        Assert.Contains(host.GetCustomSchema().Properties, p => p.Key == "dept");
        Assert.False(host.SetCustomSchema("two words|x").Result);
        Assert.Contains(host.GetCustomSchema().Properties, p => p.Key == "dept");
    }
}
