/*
 * Tests file sync between two devices of a circle, download progress, cleaning of temp folders,
 * encryption of what reaches the cloud, and files left unchanged. Device B runs with its own
 * copies of the types, so tests reach it through dynamic, peer.Call and the reflection-based
 * Subscribe, and wait on it with Eventually. Some tests reach private members by reflection:
 * m_fmaps, m_LastCleaned, GetPercentDoneForFile, DecryptCircleFileToByteStream and the
 * ClientStarted setter.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using Xunit;

namespace NorneVio.Tests;

/// <summary>
/// File sync between two devices of a circle through Azurite (J16), download progress (J17) and
/// the circles' temp folders (J18).
/// </summary>
public class FileSyncTests
{
    /// <summary>
    /// Polls every 300 ms until done() is true or the seconds run out, then asserts done() once
    /// more. A condition met just at the deadline still passes, and a failure shows up as a failed
    /// assertion.
    /// </summary>
    static void Eventually(Func<bool> done, int seconds = 60)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        while (!done() && DateTime.UtcNow < deadline)
            Thread.Sleep(300);
        Assert.True(done());
    }

    static string NewName(string job) => job + " " + Guid.NewGuid().ToString("N");

    static string NewSourceFile(string name, byte[] content)
    {
        // Each source file gets its own new temp folder, so the same file name can be used again
        // and revised.
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, content);
        return path;
    }

    /// <summary>
    /// The events of an object of either device, whatever its load context.
    /// </summary>
    static ConcurrentQueue<EventArgs> Subscribe(object target, string eventName)
    {
        var raised = new ConcurrentQueue<EventArgs>();
        // The event is looked up on the runtime type, since B's types cannot be named at compile
        // time.
        var evt = target.GetType().GetEvent(eventName);
        Action<object, EventArgs> handler = (sender, e) => raised.Enqueue(e);
        // An Action<object, EventArgs> cannot be added to an event of another delegate type. A
        // delegate of the event's own type is built from the lambda's target and method instead,
        // which needs the event's argument type to derive from EventArgs.
        evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, handler.Target, handler.Method));
        return raised;
    }

    /// <summary>
    /// The file in clear on B once B has its record and its copy, else null.
    /// </summary>
    static string ReadOnB(PeerDevice peer, dynamic hostB, string fmapID)
    {
        dynamic rec = hostB.GetGlobalFileRecordFromFMAP(fmapID);
        // Returns null until B has both the record and its local copy, so Eventually keeps
        // waiting.
        if (rec == null || !File.Exists((string)rec.GetLocalFullPath(hostB)))
            return null;
        // B's own decrypt method is used. A failed result also gives null.
        dynamic read = peer.Call("NorneVio.FendaDorEncryption", "DecryptCircleFileToByteStream", hostB, rec);
        return read.Result ? Encoding.UTF8.GetString((byte[])read.ObjectData1) : null;
    }

    [Fact]
    public void J16_FileRecordedOnAIsReadOnB_RevisedAndDeleted()
    {
        var hostA = TestClient.NewCircle(NewName("J16"));
        var peer = TestClient.JoinedPeer(hostA);
        try
        {
            dynamic hostB = peer.Host(hostA.AppID);
            var updatedOnB = Subscribe(hostB, "FileUpdated");
            var source = NewSourceFile("report.txt", Encoding.UTF8.GetBytes("first revision"));
            // The returned fmap ID names the file in every later step.
            string fmapID = hostA.RecordPrivateFile(string.Empty, source, true, true, false, false);
            Assert.NotEmpty(fmapID);
            // The local copy on A must not be plain text.
            Assert.NotEqual("first revision", File.ReadAllText(hostA.GetGlobalFileRecordFromFMAP(fmapID).GetLocalFullPath(hostA)));
            hostA.DoFileSyncSoon(true);

            Eventually(() => ReadOnB(peer, hostB, fmapID) == "first revision");
            // B must also raise FileUpdated, not only hold the file.
            Eventually(() => !updatedOnB.IsEmpty);
            dynamic recB = hostB.GetGlobalFileRecordFromFMAP(fmapID);
            // a fresh dtoResult of the peer's own
            dynamic copied = Activator.CreateInstance(peer.Call("NorneVio.FendaDorEncryption", "DecryptCircleFileToByteStream", hostB, recB).GetType());
            var clearCopy = Path.Combine(Path.GetDirectoryName(source), "copy.txt");
            peer.Call("NorneVio.FendaDorEncryption", "GetCircleFileToLocalFile", copied, hostB, recB, clearCopy, false);
            Assert.True((bool)copied.Result);
            Assert.Equal("first revision", File.ReadAllText(clearCopy));
            // B must hold exactly one record for this name in the topic.
            Assert.Single(hostB.PaSql.PaSqlFmap.GetFileRecsForTopicAndFile(string.Empty, "report.txt"));

            var updates = updatedOnB.Count;
            File.WriteAllText(source, "second revision");
            // Recording the same path again keeps the same fmap ID.
            Assert.Equal(fmapID, hostA.RecordPrivateFile(string.Empty, source, true, true, false, false));
            hostA.DoFileSyncSoon(true);
            Eventually(() => ReadOnB(peer, hostB, fmapID) == "second revision");
            Eventually(() => updatedOnB.Count > updates);

            // The file maps are private, so they are read by reflection to find the map holding
            // this file.
            var fmaps = (Dictionary<string, FileMap>)typeof(FileMapManager).GetField("m_fmaps", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hostA.FileMapManager);
            var fmap = fmaps.Values.Single(m => m.Files.ContainsKey(fmapID));
            Assert.True(fmap.DeleteEntry(fmap.Files[fmapID]));
            // The deletion is saved and published before the sync, so B removes its record.
            hostA.FileMapManager.SaveToDiskUpdateGlobal(fmap);
            hostA.DoFileSyncSoon(true);
            Eventually(() => hostB.GetGlobalFileRecordFromFMAP(fmapID) == null);
            Assert.Empty(hostB.PaSql.PaSqlFmap.GetFileRecsForTopicAndFile(string.Empty, "report.txt"));
        }
        finally
        {
            peer.Stop();
        }
    }

    [Fact]
    public void J17_DownloadProgressOfAPeersFileReachesAllOfIt()
    {
        var hostA = TestClient.NewCircle(NewName("J17"));
        var statuses = new ConcurrentQueue<FileSyncStatus>();
        // Subscribes before the peer joins, so no status is missed.
        hostA.SyncStatusUpdated += (sender, e) => statuses.Enqueue(e.SyncStatus);
        var peer = TestClient.JoinedPeer(hostA);
        try
        {
            dynamic hostB = peer.Host(hostA.AppID);
            // A 300 KiB file of random bytes, seeded with 17 so every run has the same content.
            var content = new byte[300 * 1024];
            new Random(17).NextBytes(content);
            // B records the file, so A is the device that downloads it.
            string fmapID = hostB.RecordPrivateFile(string.Empty, NewSourceFile("scan.bin", content), true, true, false, false);
            hostB.DoFileSyncSoon(true);

            // Looks only at statuses from the first one naming this file onward, until one has the
            // ALL_COMPLETE flag.
            Eventually(() => statuses.SkipWhile(s => s.CurrentDownloadFmapID != fmapID).Any(s => s.SyncState.HasFlag(FileSyncState.FILE_SYNC_STATE_ALL_COMPLETE)));
            var during = SyncStatusForUI.GetSyncStatusForUI(statuses.First(s => s.CurrentDownloadFmapID == fmapID));
            // The first status naming the file must show a sync in progress and the file's name.
            Assert.True(during.SSJS_SyncInProgress);
            Assert.Equal("scan.bin", during.SSJS_CurrentFile);
            var done = SyncStatusForUI.GetSyncStatusForUI(statuses.SkipWhile(s => s.CurrentDownloadFmapID != fmapID).First(s => s.SyncState.HasFlag(FileSyncState.FILE_SYNC_STATE_ALL_COMPLETE)));
            Assert.False(done.SSJS_SyncInProgress);
            // After completion the UI status shows 100 percent and "0" files remaining.
            Assert.Equal(100, done.SSJS_PercentDone);
            Assert.Equal("0", done.SSJS_FileCountRemaining);

            var ofFile = new FileSyncStatus { CurrentDownloadFmapID = fmapID };
            var tracker = typeof(FileMapManagerBandwidthTracker);
            // The private GetPercentDoneForFile of the tracker singleton must also give 100 for
            // this file.
            Assert.Equal(100, tracker.GetMethod("GetPercentDoneForFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(FileMapManagerBandwidthTracker.Instance, new object[] { ofFile }));
        }
        finally
        {
            peer.Stop();
        }
    }

    [Fact]
    public void J18_OldCircleTempFilesAreRemoved_RecentOnesKept()
    {
        var host = TestClient.NewCircle(NewName("J18"));
        var old = host.GetCircleInternalTempForFileName("old.txt");
        File.WriteAllText(old, "old");
        // The old file is dated four days back, while the recent one keeps the current time.
        File.SetLastWriteTimeUtc(old, DateTime.UtcNow.AddDays(-4));
        var recent = host.GetCircleInternalTempFileName();
        File.WriteAllText(recent, "recent");

        // The cleaning waits for the client to run a few minutes and cleans a folder once a day.
        var clientStarted = typeof(ClientShared).GetProperty("ClientStarted");
        var started = ClientShared.ClientStarted;
        // ClientStarted is set ten minutes earlier through its setter by reflection; the finally
        // block sets it back.
        clientStarted.SetValue(null, started.AddMinutes(-10));
        try
        {
            var lastCleaned = (ConcurrentDictionary<string, DateTime>)typeof(TempFileManager).GetField("m_LastCleaned", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Forgets when this temp folder was last cleaned, so a cleaning is due at once.
            lastCleaned.TryRemove(host.GetPublicCircleTempFolder(), out _);
            Eventually(() => !File.Exists(old), 30);
        }
        finally
        {
            clientStarted.SetValue(null, started);
        }
        // The old file's whole folder must be gone, while the recent file is kept with its
        // content.
        Assert.False(Directory.Exists(Path.GetDirectoryName(old)));
        Assert.Equal("recent", File.ReadAllText(recent));
    }

    [Fact]
    public void SystemFilesTravelEncrypted_NoMessageOrSettingInClearInTheCloud()
    {
        var name = NewName("sealed");
        var host = TestClient.NewCircle(name);
        var marker = Guid.NewGuid().ToString("N");
        // Saves a message with a unique marker in the same topic ID the board tests use.
        host.SaveMessageSendEncrypted(MessagesPCL.MessageTypes.MarkupText, MessagesPCL.MessageSubTypes.ChannelMessaging, "secret " + marker, "87654321-a314-4202-b959-c981a6bc3c24");
        // Syncs now so the message and the settings are uploaded before the blobs are listed.
        host.FileMapManager.SyncNow();

        var blobs = host.CloudFS.GetFileList(string.Empty).Result;
        // The listing must include at least one .pvm file and the shared settings file.
        Assert.Contains(blobs, b => b.FileName.EndsWith(".pvm"));
        Assert.Contains(blobs, b => b.FileName.Contains(SharedSettingManager.SHARED_SETTINGS_FILE_NAME));
        foreach (var blob in blobs)
        {
            var got = host.CloudFS.DownloadFileWithCancelSupport(blob.FileName, string.Empty, new CancellationTokenSource()).Result;
            // Each blob is downloaded to a local file and read as UTF-8. Neither the marker nor
            // the circle name may appear in any of them.
            var text = Encoding.UTF8.GetString(File.ReadAllBytes(got.StringData1));
            Assert.DoesNotContain(marker, text);
            Assert.DoesNotContain(name, text);
        }
    }

    [Fact]
    public void UnchangedFileIsNotRecordedAgain_MissingCopyComesBackFromTheCloud()
    {
        var host = TestClient.NewCircle(NewName("on demand"));
        var source = NewSourceFile("notes.txt", Encoding.UTF8.GetBytes("kept in the cloud"));
        // The file is recorded and synced, so its record is marked as uploaded.
        string fmapID = host.RecordPrivateFile(string.Empty, source, true, true, false, false);
        host.FileMapManager.SyncNow();
        var rec = host.GetGlobalFileRecordFromFMAP(fmapID);
        Assert.True(rec.Uploaded);
        // Recording the unchanged file again gives the same ID, and the record still shows
        // Uploaded.
        Assert.Equal(fmapID, host.RecordPrivateFile(string.Empty, source, true, true, false, false));
        Assert.True(rec.Uploaded);

        // The local copy is deleted, so decrypting has to get the file back from the cloud.
        File.Delete(rec.GetLocalFullPath(host));
        // The decrypt method is private and static, so it is called by reflection.
        var read = (MessagesPCL.dtoResult)typeof(FendaDorEncryption).GetMethod("DecryptCircleFileToByteStream", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { host, rec });
        // On failure, the result's message text is shown.
        Assert.True(read.Result, read.MessageText);
        Assert.Equal("kept in the cloud", Encoding.UTF8.GetString((byte[])read.ObjectData1));
    }
}
