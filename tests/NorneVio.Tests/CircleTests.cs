/*
 * Creating a circle writes CircleSAS-2.json in its folder, registers the host with ClientShared
 * and in the settings' circle list, and a bad token makes CreateNewCircle fail with a null host.
 */
using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

public class CircleTests
{
    [Fact]
    public void J2_CreateNewCircle_ProvisionsFolderSasAndSettings()
    {
        var host = TestClient.NewCircle("J2 circle");
        Assert.True(File.Exists(Path.Combine(host.GetAppFolder(), "CircleSAS-2.json")));
        Assert.Equal("J2 circle", host.GetCircleName());
        Assert.Same(host, ClientShared.Instance.GetFendadorHostByID(host.AppID));
        Assert.Contains(FendaDorConfig.Settings.ClientCircleInfo_z4, c => c.CircleID == host.AppID);

        // The token "not-a-token" must be refused.
        var refused = FendaDorHost.CreateNewCircle("no", "no", FendaDorConfig.DeviceProfileID, TestClient.Customer, "not-a-token", out FendaDorHost none);
        Assert.False(refused.Result);
        Assert.Null(none);
    }
}
