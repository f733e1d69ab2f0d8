using MessagesPCL;
using NorneVio;
using Xunit;

namespace NorneVio.Tests
{
    /// <summary>
    /// ProvisionAzureNewCircle when the web service refuses CreateCircleWithID: CreateNewCircle
    /// checks the token first, so J2's refusal never reaches it. Uses the stand-in web service
    /// (.ci/run starts it; README says how by hand).
    /// </summary>
    public class CloudServicesTests
    {
        static readonly string Url = Environment.GetEnvironmentVariable("CIRCLE_SUPPORT_URL") ?? "http://127.0.0.1:5089/CircleSupport.asmx";

        static IPAWebService WebService()
        {
            var ws = new CircleSupportWebService();
            ws.SetURI(Url);
            ws.SetWsTimeout(30);
            return ws;
        }

        /// <summary>
        /// A new circle's folder and what ProvisionAzureNewCircle answers for it.
        /// </summary>
        static (string folder, dtoResult result) ProvisionCircle(IPAWebService ws, string token)
        {
            var folder = Path.Combine(Path.GetTempPath(), "cloudtest-" + Guid.NewGuid().ToString("N"));
            var fs = new AzureBlobFileSystem();
            fs.Initialize(folder, "device-a", Guid.NewGuid().ToString(), "pub", "circlepub", "testcustomer", token, false).Wait();
            return (folder, fs.ProvisionAzureNewCircle(Path.Combine(folder, "CircleSAS-2.json"), ws));
        }

        [Fact]
        public void ProvisionAzureNewCircle_WithoutValidToken_FailsAndWritesNoSasFile()
        {
            var (folder, result) = ProvisionCircle(WebService(), "not-issued");

            Assert.False(result.Result);
            Assert.False(File.Exists(Path.Combine(folder, "CircleSAS-2.json")));
        }
    }
}
