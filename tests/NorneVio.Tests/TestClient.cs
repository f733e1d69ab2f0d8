using NorneVio.Platform;
using Xunit;

namespace NorneVio.Tests;

/// <summary>
/// Device A: the client started once in the test process, as the platform app starts it, against
/// the stand-in web service and Azurite that .ci/run starts (README: "Services for the tests").
/// </summary>
public static partial class TestClient
{
    public static readonly string WebServiceUrl = Environment.GetEnvironmentVariable("CIRCLE_SUPPORT_URL") ?? "http://127.0.0.1:5089/CircleSupport.asmx";
    public const string Customer = "testcustomer";
    public static readonly string AppFolder = "nornevio-test-" + Guid.NewGuid().ToString("N");
    static readonly Lazy<bool> s_started = new(() => { App.Start(AppFolder, WebServiceUrl); return true; });

    public static void Start() => _ = s_started.Value;

    public static string Token()
    {
        Start();
        return ClientShared.Instance.m_webService.GenerateToken(Customer, "test-app-key");
    }

    public static FendaDorHost NewCircle(string name)
    {
        string token = Token();
        var result = FendaDorHost.CreateNewCircle(name, name + " description", FendaDorConfig.DeviceProfileID, Customer, token, out FendaDorHost host);
        Assert.True(result.Result, result.MessageText);
        return host;
    }
}
