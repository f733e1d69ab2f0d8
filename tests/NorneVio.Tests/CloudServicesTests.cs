using MessagesPCL;
using Newtonsoft.Json;
using NorneVio;
using Xunit;

namespace NorneVio.Tests
{
    /// <summary>
    /// Needs the stand-in web service and Azurite running (.ci/run starts both; README says how by
    /// hand). Customers and app keys are those of stubs/CircleSupportServer/appsettings.json.
    /// </summary>
    public class CloudServicesTests
    {
        static readonly string Url = Environment.GetEnvironmentVariable("CIRCLE_SUPPORT_URL") ?? "http://127.0.0.1:5089/CircleSupport.asmx";

        static IPAWebService WebService()
        {
            var ws = new CircleSupportWebService();
            ws.SetURI(Url);
            ws.SetWsTimeout(30);
            try
            {
                ws.GetServerTime();
            }
            catch (Exception ex)
            {
                Assert.Fail($"The stand-in web service is not reachable at {Url} (see README, 'Services for the tests'): {ex.Message}");
            }
            return ws;
        }

        static bool CheckToken(IPAWebService ws, string customerID, string token)
        {
            var answer = ws.DoWebStuff("unknown", JsonConvert.SerializeObject(new dtoCheckCustomerAuthToken { customerID = customerID, customerAuthToken = token }));
            return JsonConvert.DeserializeObject<dtoResult>(answer).Result;
        }

        /// <summary>
        /// A new circle's folder with CircleSAS-2.json written by ProvisionAzureNewCircle.
        /// </summary>
        static (string folder, dtoResult result) ProvisionCircle(IPAWebService ws, string token)
        {
            var folder = Path.Combine(Path.GetTempPath(), "cloudtest-" + Guid.NewGuid().ToString("N"));
            var fs = new AzureBlobFileSystem();
            fs.Initialize(folder, "device-a", Guid.NewGuid().ToString(), "pub", "circlepub", "testcustomer", token, false).Wait();
            return (folder, fs.ProvisionAzureNewCircle(Path.Combine(folder, "CircleSAS-2.json"), ws));
        }

        [Fact]
        public void CustomerToken_IsValidOnlyForTheCustomerItWasIssuedFor()
        {
            var ws = WebService();
            var token = ws.GenerateToken("testcustomer", "test-app-key");

            Assert.True(CheckToken(ws, "testcustomer", token));
            Assert.False(CheckToken(ws, "othercustomer", token));
            Assert.False(CheckToken(ws, "testcustomer", Guid.NewGuid().ToString("N")));
            Assert.Equal("testcustomer", ws.Clone().ValidateToken("test-app-key", token));
            Assert.Equal(string.Empty, ws.ValidateToken("other-app-key", token));
        }

        [Fact]
        public void ProvisionAzureNewCircle_WithoutValidToken_FailsAndWritesNoSasFile()
        {
            var (folder, result) = ProvisionCircle(WebService(), "not-issued");

            Assert.False(result.Result);
            Assert.False(File.Exists(Path.Combine(folder, "CircleSAS-2.json")));
        }

        [Fact]
        public async Task ProvisionedCircle_SasLetsTheRemoteFileSystemUploadListDownloadRenameDelete()
        {
            var ws = WebService();
            var (folder, result) = ProvisionCircle(ws, ws.GenerateToken("testcustomer", "test-app-key"));
            Assert.True(result.Result, result.MessageText);

            var fs = new AzureBlobFileSystem();
            await fs.Initialize(folder, "device-b", "unused", "pub", "circlepub", "testcustomer");
            var source = Path.Combine(folder, "source.txt");
            File.WriteAllText(source, "hello circle");

            Assert.True(await fs.UploadFile(source, "docs/a.txt", new CancellationTokenSource()));
            Assert.True(await fs.RenameFile("docs/a.txt", "docs/b.txt"));
            var list = await fs.GetFileList("docs/");
            Assert.Equal(new[] { "docs/b.txt" }, list.Select(f => f.FileName));
            Assert.Equal(12, list[0].FileSize);
            var download = await fs.DownloadFileWithCancelSupport("docs/b.txt", string.Empty, new CancellationTokenSource());
            Assert.True(download.Result, download.MessageText);
            Assert.Equal("hello circle", File.ReadAllText(download.StringData1));
            Assert.True(await fs.DeleteFile("docs/b.txt"));
            Assert.Empty(await fs.GetFileList("docs/"));
        }

        [Fact]
        public async Task PushedObject_ReachesAnotherDevicesCallbackOnce()
        {
            var ws = WebService();
            var (folder, result) = ProvisionCircle(ws, ws.GenerateToken("testcustomer", "test-app-key"));
            Assert.True(result.Result, result.MessageText);
            var sender = new BlobMessagePushPop();
            sender.Initialize(folder, "device-a", "unused");
            var receiver = new BlobMessagePushPop();
            receiver.Initialize(folder, "device-b", "unused");
            var received = new List<(string name, string json)>();
            receiver.SetNewCloudRealTimeMessageCallback((name, json) => received.Add((name, json)));

            await sender.PushObject(MessageWithUserID.MessageName, new MessageWithUserID("device-a", "circle", "hi"));

            Assert.True(receiver.CheckForNewMessage());
            Assert.False(receiver.CheckForNewMessage());
            var (objName, objJson) = Assert.Single(received);
            Assert.Equal(MessageWithUserID.MessageName, objName);
            Assert.Equal("hi", JsonConvert.DeserializeObject<MessageWithUserID>(objJson).MarkupText);
            Assert.Contains("device-a", (await receiver.GetLastAccessTimes()).Keys);
        }
    }
}
