/*
 * Checks process-wide building blocks: log level filtering and trimming of buffered log entries,
 * UDP log forwarding switched on and off by special commands, the online guess drawn from recent
 * network call results, small conversion, range, ordering and queue helpers, merging JSON that
 * holds unknown properties, and a named mutex held across threads. The static constructor makes
 * sure one shared AppLogger exists before any fact logs. Several facts change shared singletons
 * such as the logger level and the online status oracle, so the class sits in the process-wide
 * collection, whose tests xUnit runs one after another.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using NorneVio;
using NorneVio.Platform;
using Xunit;

namespace NorneVio.Tests;

[Collection("process-wide")]
public class FoundationTests
{
    static FoundationTests()
    {
        // The ??= keeps a logger that is already set, so the level change below acts on whichever
        // logger the process uses.
        Logging.AppLogger ??= new ConsoleLogger();
    }

    [Fact]
    public void J28_LevelFiltersEntriesAndUdpLoggingSendsLines()
    {
        var log = Logging.GetClassLogger("J28");
        Logging.AppLogger.SetLevel(PALogLevel.Info);
        // The fresh marker makes each line unique, so entries left in the shared buffer by other
        // facts cannot satisfy these asserts.
        string marker = Guid.NewGuid().ToString("N");
        log.Debug("debug " + marker);
        log.Warn("warn " + marker);
        log.Error("error " + marker);
        // The limit is far above what this fact writes, so the whole buffer at Info and above
        // comes back; with the level at Info the debug line must be missing while the warn line is
        // present.
        string all = log.GetMostRecentEntriesForLogLevel(1_000_000, PALogLevel.Info);
        Assert.DoesNotContain("debug " + marker, all);
        Assert.Contains("warn " + marker, all);
        Assert.Contains("warn " + marker, log.GetMostRecentEntriesForLogLevel(1_000_000, PALogLevel.Warn));
        // Querying at Error leaves the warn line out, so the level argument works as a minimum
        // severity.
        Assert.DoesNotContain("warn " + marker, log.GetMostRecentEntriesForLogLevel(1_000_000, PALogLevel.Error));
        Assert.Contains("error " + marker, log.GetMostRecentEntriesForLogLevel(1_000_000, PALogLevel.Error));
        // with a limit below the buffered log, the newest entries come back
        for (int i = 0; i < 50; i++)
            log.Error("filler " + i);
        log.Error("newest " + marker);
        // Fifty filler lines push the buffer past the limit of 1000, yet the newest line must
        // still be in the result.
        Assert.Contains("newest " + marker, log.GetMostRecentEntriesForLogLevel(1000, PALogLevel.Error));

        // Port 0 lets the OS choose a free loopback port, which is read back and put into the
        // command.
        using var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        int port = ((IPEndPoint)listener.Client.LocalEndPoint).Port;
        var sender = new UdpTextSender();
        var info = new SpecialCommandInfo();
        // This line is queued before any target is set; the first datagram received must be the
        // one queued after the command.
        sender.QueueSendOperation("before the command");
        sender.ProcessSpecialCommand("/udplogging:127.0.0.1:" + port, info);
        Assert.True(info.DidProcess);
        sender.QueueSendOperation("line " + marker);
        // The five-second timeout makes Receive throw instead of hanging when a line never
        // arrives.
        listener.Client.ReceiveTimeout = 5000;
        IPEndPoint from = null;
        Assert.Equal("line " + marker, Encoding.UTF8.GetString(listener.Receive(ref from)));
        // Turned off and on again, it still sends every line.
        for (int i = 0; i < 3; i++)
        {
            sender.ProcessSpecialCommand("/udplogging:off", new SpecialCommandInfo());
            sender.ProcessSpecialCommand("/udplogging:127.0.0.1:" + port, new SpecialCommandInfo());
        }
        // Each Receive must match the next index, so after the toggling no line may be lost,
        // repeated or reordered.
        for (int i = 0; i < 6; i++)
            sender.QueueSendOperation("again " + i);
        for (int i = 0; i < 6; i++)
            Assert.Equal("again " + i, Encoding.UTF8.GetString(listener.Receive(ref from)));

        var bad = new SpecialCommandInfo();
        // A target with no port still counts as processed, and the error goes to the user in
        // EndUserMessage.
        sender.ProcessSpecialCommand("/udplogging:nowhere", bad);
        Assert.True(bad.DidProcess);
        Assert.StartsWith("Invalid command", bad.EndUserMessage);
    }

    [Fact]
    public void J27_OfflineAfterFailuresOnlineAgainAfterSuccess()
    {
        // The oracle is a singleton, so thirty failures first push out whatever other calls left
        // in its history.
        var oracle = OnlineStatusOracle.Instance;
        for (int i = 0; i < 30; i++)
            oracle.NetCallReportSuccess(false);
        Assert.False(oracle.IsDeviceLikelyOnline());
        // A single success is enough to report online again.
        oracle.NetCallReportSuccess(true);
        Assert.True(oracle.IsDeviceLikelyOnline());
        // The ratio is taken over the latest ten calls: 9 of them succeeded, the last one failed.
        for (int i = 0; i < 20; i++)
            oracle.NetCallReportSuccess(false);
        for (int i = 0; i < 9; i++)
            oracle.NetCallReportSuccess(true);
        oracle.NetCallReportSuccess(false);
        Assert.True(oracle.IsDeviceLikelyOnline());
    }

    [Fact]
    public void J29_ValueAndTextHelpers()
    {
        // Unparsable input falls back to the given default, while parsable input ignores it.
        Assert.Equal(7, ConvertSafe.ToInt32("x", 7));
        Assert.Equal(12, ConvertSafe.ToInt32("12", 7));
        // A value above the range is clamped to its upper bound, 10000.
        Assert.Equal(10000, 99999.LimitToRange(1, 10000));
        // The expected order puts G3 before G31 and both before GB4, even though the input lists
        // them in reverse.
        Assert.Equal(new[] { "G3", "G31", "GB4" }, new[] { "GB4", "G31", "G3" }.OrderByNatural(s => s, StringComparer.Ordinal));
        Assert.Equal("Alpha One", NatoPhonetic.GetPhoneticForCode("a1"));
        Assert.True(BadWordsChecker.IsBadWord("CRAP"));
        // CRAP matches regardless of case, but a longer word that contains it does not.
        Assert.False(BadWordsChecker.IsBadWord("crapper"));
        // With capacity 2 the third Enqueue drops the oldest item, leaving 2 and 3.
        var q = new FixedSizedQueue<int>(2);
        q.Enqueue(1); q.Enqueue(2); q.Enqueue(3);
        Assert.Equal(new List<int> { 2, 3 }, q.GetContents());
        string id = IdGenerator.GetInviteId(8);
        Assert.Equal(8, id.Length);
        Assert.Equal(1.5, ConvertSafe.ToDouble("x", 1.5));
        // An unparsable string returns the default, here true.
        Assert.True(ConvertSafe.ToBool("maybe", true));

        var copy = new Copied();
        // Name is non-null in the source, so it is copied into the empty target.
        ReflectionHelper.CopyNonNullProps(new Copied { Name = "copied" }, copy);
        Assert.Equal("copied", copy.Name);
        // A dictionary entry whose value is null clears the Name copied above.
        ReflectionHelper.JsDictToStringyCSharp(copy, new Dictionary<string, object> { ["Name"] = null });
        Assert.Null(copy.Name);
    }

    /// <summary>
    /// Gives the reflection helpers one get-only property and one settable string property.
    /// </summary>
    class Copied
    {
        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; set; }
    }

    [Fact]
    public void J29_FutureSchemaKeepsUnknownJsonProperties()
    {
        // Known is the only property in the rewritten text, so FromNewerCode can only come back
        // from the original.
        string original = "{\"Known\":1,\"FromNewerCode\":\"keep me\"}";
        string rewritten = "{\"Known\":2}";
        var support = new JsonFutureSchemaSupport(new List<string>(), new List<Tuple<string, string>>(), new List<string>());
        // The merge reports success, and in the returned JObject the rewritten value 2 wins for
        // Known.
        Assert.True(support.RestoreJsonBitsWeDontKnowAbout(original, rewritten, out object merged));
        var jo = (Newtonsoft.Json.Linq.JObject)merged;
        Assert.Equal(2, (int)jo["Known"]);
        Assert.Equal("keep me", (string)jo["FromNewerCode"]);
    }

    [Fact]
    public void J29_PaMutexExcludesOtherThreadsUntilDisposed()
    {
        // A unique name keeps this mutex apart from any other run.
        string name = "test-" + Guid.NewGuid();
        using (var first = new PaMutex(name, TimeSpan.FromSeconds(1), false))
        {
            Assert.True(first.OwnsMutex);
            // While the first holder is alive, another thread waiting 200 ms cannot take the
            // mutex.
            Assert.False(OwnsOnAnotherThread(name));
        }
        // Once the first holder is disposed, the same name can be taken.
        Assert.True(OwnsOnAnotherThread(name));
    }

    static bool OwnsOnAnotherThread(string name)
    {
        bool owns = false;
        // Each check runs on a new thread, so ownership is tested from outside the thread holding
        // the mutex; Join waits until the result has been written before it is read.
        var t = new Thread(() => { using var m = new PaMutex(name, TimeSpan.FromMilliseconds(200), false); owns = m.OwnsMutex; });
        t.Start();
        t.Join();
        return owns;
    }
}
