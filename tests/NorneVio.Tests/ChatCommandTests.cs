/*
 * Checks the chat slash commands. Type sends a line with SaveMessageSendEncrypted and requires a
 * null result and no stored message with that text, then returns the newest reply from
 * OnSystemInternalInfoMessage. The first test runs its commands in order on one circle, checks the
 * replies and the settings reloaded from disk, and toggles each switch back. The second test
 * starts the test assembly itself as a child process through Program.Main and checks that
 * /crashnow ends it.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MessagesPCL;
using NorneVio.Platform;
using Xunit;

namespace NorneVio.Tests;

/// <summary>
/// J9: slash commands typed into the chat. They change process-wide state (log level, client
/// settings, the UDP sender, pub/sub), so they share the process-wide collection.
/// </summary>
[Collection("process-wide")]
public class ChatCommandTests
{
    FendaDorHost m_host;
    string m_topic;
    /// <summary>
    /// Every system info text lands here, in arrival order. Type returns the last one, so a command
    /// without a reply returns the previous reply, and with no replies at all Last throws.
    /// </summary>
    readonly List<string> m_replies = new();

    string Type(string markup)
    {
        Assert.Null(m_host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, markup, m_topic));
        Assert.DoesNotContain(m_host.PaSql.GetMessagesWithUserIdForObjectContext(m_topic, null, null), m => m.MarkupText == markup);
        return m_replies.Last();
    }

    [Fact]
    public void J9_EachCommandTakesEffectAndIsNotSent()
    {
        m_host = TestClient.NewCircle("J9 " + Guid.NewGuid().ToString("N").Substring(0, 6));
        m_topic = m_host.CreateDefaultTopic().ID;
        // Subscribes before the first command so the first reply is not missed.
        m_host.OnSystemInternalInfoMessage += (s, e) => m_replies.Add(e.SystemInternalInfoMessageText);
        try
        {
            // The leading space shows a command is still recognised after whitespace.
            Assert.Equal("Loglevel is now set to DEBUG", Type(" /setlog:debug"));
            // Reloads ClientSettings from disk, so the level must have been saved, not only set in
            // memory.
            Assert.Equal(PALogLevel.Debug, BasePersistedJson.LoadJsonObject<ClientSettings>().PaConfiguredLogLevel);
            Assert.Equal("Invalid command, refer to /help", Type("/setlog:"));
            // An unknown level name must leave Debug in place, as the next line checks.
            Type("/setlog:loud");
            Assert.Equal(PALogLevel.Debug, FendaDorConfig.Settings.PaConfiguredLogLevel);

            bool devMode = FendaDorConfig.Settings.IsDevMode;
            // The expected text depends on the current mode. The second /devmode restores it for
            // later tests.
            Assert.Equal(devMode ? "Developer mode is now disabled." : "Developer mode is now enabled.", Type("/devmode"));
            Assert.Equal(!devMode, BasePersistedJson.LoadJsonObject<ClientSettings>().IsDevMode);
            Type("/devmode");

            Type("/dumpcfg");
            // /dumpcfg hands a file to OpenExternalFileWithViewer, which the stub handler queues
            // in OpenedFiles. The newest one must contain the device profile ID.
            Assert.Contains(FendaDorConfig.DeviceProfileID, File.ReadAllText(App.Handler.OpenedFiles.Last()));

            string channel = null;
            ClientShared.Instance.OnReleaseChannelUpdated += (s, e) => channel = e.ReleaseChannel;
            Assert.Equal("Release channel is now set to 'beta'", Type(" /updatechannel:beta"));
            Assert.Equal("beta", channel);

            // Expects pubsub to be on at the start; the second toggle turns it back on.
            Assert.Equal("Pubsub is now disabled.", Type("/togglepubsub"));
            Assert.False(FendaDorHost.PubSubEnabled);
            Assert.Equal("Pubsub is now enabled.", Type("/togglepubsub"));

            // The stub handler reports Windows by default, so the command is refused here.
            Assert.Equal("Screen capture blocking is an Android-only feature.", Type("/screencap"));
            // Switches the stub to Android so the command acts; the finally block switches it
            // back.
            App.Handler.Platform = DevicePlatform.PLATFORM_ANDROID;
            bool blocking = SpecialCommands.IsFeature8257Enabled(FendaDorConfig.Settings.UserInterfaceoption8725);
            Assert.StartsWith("Android screen capture blocking is now " + (blocking ? "disabled" : "enabled"), Type("/screencap"));
            Assert.Equal(!blocking, SpecialCommands.IsFeature8257Enabled(BasePersistedJson.LoadJsonObject<ClientSettings>().UserInterfaceoption8725));
            Type("/screencap");

            // Port 0 lets the OS pick a free loopback port. The 5 second timeout makes Receive
            // throw rather than hang if no log arrives.
            using var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            listener.Client.ReceiveTimeout = 5000;
            Assert.StartsWith("Invalid command", Type("/udplogging:"));
            Assert.Equal("UDP logging is now sent to 127.0.0.1:" + ((IPEndPoint)listener.Client.LocalEndPoint).Port, Type("/udplogging:127.0.0.1:" + ((IPEndPoint)listener.Client.LocalEndPoint).Port));
            string marker = Guid.NewGuid().ToString("N");
            Logging.GetClassLogger("J9").Warn(marker);
            IPEndPoint from = null;
            // Other log lines may arrive first, so datagrams are read until one contains the
            // marker.
            while (!Encoding.UTF8.GetString(listener.Receive(ref from)).Contains(marker)) { }
            Assert.Equal("UDP logging is now off", Type("/udplogging:off"));

            // Text that only contains a command is sent as a normal message and gets a non-null
            // result.
            Assert.NotNull(m_host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "try /dumpcfg", m_topic));
            Type("/gochatcrazy1");
            Type("/gochatcrazy3");
            var deadline = DateTime.UtcNow.AddSeconds(15);
            // Polls every 200 ms, for up to 15 seconds, until three stored messages start with
            // "entry #".
            while (m_host.PaSql.GetMessagesWithUserIdForObjectContext(m_topic, null, null).Count(m => m.MarkupText.StartsWith("entry #")) < 3 && DateTime.UtcNow < deadline)
                Thread.Sleep(200);
            // Only the first eight characters are compared, so "entry #1" to "entry #3" must be
            // stored in this order and text after them is ignored.
            Assert.Equal(new[] { "entry #1", "entry #2", "entry #3" }, m_host.PaSql.GetMessagesWithUserIdForObjectContext(m_topic, null, null).Select(m => m.MarkupText.Substring(0, 8)).Where(t => t.StartsWith("entry #")));
        }
        finally
        {
            App.Handler.Platform = DevicePlatform.PLATFORM_WINDOWS;
            // Sends /setlog:info to set the log level back for later tests; the result is not
            // checked.
            m_host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "/setlog:info", m_topic);
        }
    }

    [Fact]
    public void J9_CrashNowEndsTheProcessWithItsText()
    {
        string marker = Guid.NewGuid().ToString("N");
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        // Runs the test assembly under dotnet with "crashnow", an app folder name unique to this
        // run, and the marker as the crash text.
        foreach (var arg in new[] { typeof(Program).Assembly.Location, "crashnow", "nornevio-test-crash-" + marker, marker })
            start.ArgumentList.Add(arg);
        using var child = Process.Start(start);
        // Both redirected streams are drained asynchronously, so the child cannot block on a full
        // pipe.
        var stderr = child.StandardError.ReadToEndAsync();
        child.StandardOutput.ReadToEndAsync();
        Assert.True(child.WaitForExit(60000));
        // The process must end with a non-zero code; if /crashnow did nothing, Main would return
        // normally after its sleep.
        Assert.NotEqual(0, child.ExitCode);
        // stderr must carry the unhandled exception text built from the marker.
        Assert.Contains("System.Exception: " + marker, stderr.Result);
    }
}

/// <summary>
/// Entry point of the test assembly when run as a child process: "crashnow appFolder text" starts
/// a device and types "/crashnow:text" into a circle's chat, which must end this process.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Any other arguments make Main return at once.
        if (args.Length == 3 && args[0] == "crashnow")
        {
            App.Start(args[1], TestClient.WebServiceUrl);
            var host = ClientShared.Instance.CreateNewHost(TestClient.Customer, string.Empty, Guid.NewGuid().ToString(), false, string.Empty);
            host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.ChannelMessaging, "/crashnow:" + args[2], host.CreateDefaultTopic().ID);
            // Keeps the process alive for 30 seconds so the command has time to end it.
            Thread.Sleep(30000);
        }
    }
}
