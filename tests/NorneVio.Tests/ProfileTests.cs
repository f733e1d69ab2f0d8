/*
 * These tests cover user profile properties. A circle gets a custom schema, and
 * SetCurrentUserProfileProperties saves the values and image into the user's master profile file.
 * The file is read back directly and through GetSchemaAndUserProfile, and unknown IDs or bad
 * images are checked to fall back to the default avatar. A second test lets a joined device B poll
 * until it sees A's profile. It also checks that each device generates its own fixed identicon.
 */
using MessagesPCL;
using Newtonsoft.Json;
using NorneVio.Platform;
using Xunit;

namespace NorneVio.Tests;

public class ProfileTests
{
    /// <summary>
    /// Checks only the PNG signature, the IHDR chunk type and width, and that the second-to-last 4
    /// bytes spell IEND. Height is not checked.
    /// </summary>
    static void AssertPng(byte[] png, int size)
    {
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, png.Take(8));
        Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
        // The width is read big-endian from bytes 16–19. For example, 200 is 00 00 00 C8, so
        // png[19] is 0xC8.
        Assert.Equal(size, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        Assert.Equal("IEND", System.Text.Encoding.ASCII.GetString(png, png.Length - 8, 4));
    }

    [Fact]
    public void J24_ProfilePropertiesAreSavedInTheMpfAndShown()
    {
        // The first 6 hex digits of a GUID keep the name short but distinct.
        var host = TestClient.NewCircle("J24 " + Guid.NewGuid().ToString("N").Substring(0, 6));
        Assert.True(host.SetCustomSchema("colour|Favourite colour|text").Result);

        // An empty master ID yields the current user's profile, as the ID assertion shows.
        var before = (Dictionary<string, object>)UserInterfaceShared.GetSchemaAndUserProfile("", host).ObjectData1;
        Assert.Equal(host.GetMasterID(), before[MasterProfileSettings.USER_PROFILE_ID]);
        // The four built-in keys come first in this order, followed by the custom key.
        Assert.Equal(new[] { "builtin-fullname", "builtin-username", "builtin-email", "builtin-phone", "colour" }, ((UserProfileCustomSchema)before[MasterProfileSettings.CUSTOM_PROPERTY_SCHEMA]).Properties.Select(p => p.Key));
        if ((bool)before[MasterProfileSettings.IS_DEFAULT_PROFILE_IMAGE])
            Assert.Equal(UserInterfaceShared.GenerateIdenticon(), File.ReadAllBytes((string)before[MasterProfileSettings.USER_PROFILE_IMAGE]));

        // Sixteen random bytes, not a real image. The test expects them to be stored and returned
        // unchanged.
        byte[] image = Guid.NewGuid().ToByteArray();
        var properties = new Dictionary<string, object>
        {
            ["builtin-fullname"] = "Ada", ["builtin-username"] = "ada", ["builtin-email"] = "ada@example.org", ["builtin-phone"] = "1815",
            ["colour"] = "teal", ["UserProfileImgCropped"] = Convert.ToBase64String(image),
        };
        var saved = UserInterfaceShared.SetCurrentUserProfileProperties(host, properties);
        // On failure, the returned message text is shown.
        Assert.True(saved.Result, saved.MessageText);
        properties["builtin-fullname"] = "Ada Lovelace";
        // An invalid base64 image is still accepted as a save. The assertions below show that the
        // first image is kept.
        properties["UserProfileImgCropped"] = "not an image";
        Assert.True(UserInterfaceShared.SetCurrentUserProfileProperties(host, properties).Result);

        var mpf = JsonConvert.DeserializeObject<MasterProfileSettings>(File.ReadAllText(Path.Combine(PaConverters.GetSysFolderForCircleOrTopic(host, ""), MasterProfileSettings.GetMasterProfileFileName(host.GetMasterID()))));
        Assert.Equal("Ada Lovelace", mpf.MasterProfileDisplayName);
        Assert.Equal("teal", mpf.ExtendedProperties["colour"]);
        // Exactly one device profile exists, and it is this device, marked as joined.
        var device = Assert.Single(mpf.MasterProfileDeviceProfiles);
        Assert.Equal((FendaDorConfig.DeviceProfileID, MemberJoinStatus.Member_Joined), (device.DeviceProfileID, device.DeviceJoinStatus));

        var after = (Dictionary<string, object>)UserInterfaceShared.GetSchemaAndUserProfile(host.GetMasterID(), host).ObjectData1;
        Assert.Equal(("Ada Lovelace", "teal", false), ((string)after["builtin-fullname"], (string)after["colour"], (bool)after[MasterProfileSettings.IS_DEFAULT_PROFILE_IMAGE]));
        Assert.Equal(image, File.ReadAllBytes((string)after[MasterProfileSettings.USER_PROFILE_IMAGE]));
        Assert.Equal(image, UserInterfaceShared.GetMPF_ImageBytesForDeviceProfileID(host, FendaDorConfig.DeviceProfileID));
        // With a null ID and a null host, the current user's profile is still found.
        Assert.Equal("ada", ((Dictionary<string, object>)UserInterfaceShared.GetSchemaAndUserProfile(null, null).ObjectData1)["builtin-username"]);

        // Master ID comparison ignores case.
        Assert.True(UserInterfaceShared.IsMyMasterProfileId(host, host.GetMasterID().ToUpper()));
        Assert.False(UserInterfaceShared.IsMyMasterProfileId(host, Guid.NewGuid().ToString()));
        Assert.False(UserInterfaceShared.GetSchemaAndUserProfile(Guid.NewGuid().ToString(), host).Result);
        // Both an unknown device and an unparsable thumbnail ("%%") fall back to the default
        // avatar bytes.
        Assert.Equal(ClientShared.Instance.ImageRelated.GetDefaultAvatarBytes(), UserInterfaceShared.GetMPF_ImageBytesForDeviceProfileID(host, "unknown-device"));
        Assert.Equal(ClientShared.Instance.ImageRelated.GetDefaultAvatarBytes(), UserInterfaceShared.GetMasterProfileImageBytesSafe(new MasterProfileSettings { MasterProfileImageThumbnailBase64 = "%%" }));
    }

    [Fact]
    public void J24_AProfileSetOnDeviceAIsSeenOnDeviceBAndIdenticonsDiffer()
    {
        var host = TestClient.NewCircle("J24 shared " + Guid.NewGuid().ToString("N").Substring(0, 6));
        // A schema line with only a key is accepted.
        Assert.True(host.SetCustomSchema("colour").Result);
        var peer = TestClient.JoinedPeer(host);
        try
        {
            // A random value, so B's match cannot come from an earlier run.
            string colour = Guid.NewGuid().ToString("N");
            byte[] image = Guid.NewGuid().ToByteArray();
            Assert.True(UserInterfaceShared.SetCurrentUserProfileProperties(host, new Dictionary<string, object> { ["builtin-fullname"] = "Grace", ["colour"] = colour, ["UserProfileImgCropped"] = Convert.ToBase64String(image) }).Result);

            dynamic hostB = peer.Host(host.AppID);
            dynamic seen = null;
            var deadline = DateTime.UtcNow.AddSeconds(60);
            // seen is reassigned on each pass. The loop ends only when B returns a result and its
            // dictionary holds this exact key and value pair.
            while ((seen = peer.Call("NorneVio.UserInterfaceShared", "GetSchemaAndUserProfile", host.GetMasterID(), hostB)).Result != true || !((Dictionary<string, object>)seen.ObjectData1).Contains(new KeyValuePair<string, object>("colour", colour)))
            {
                // Fails the test from inside the loop once the deadline has passed.
                Assert.True(DateTime.UtcNow < deadline, "device B did not see the profile");
                Thread.Sleep(300);
            }
            Assert.Equal("Grace", (string)seen.ObjectData1["builtin-fullname"]);
            // B looks up the image by A's device ID, which is the value of FendaDorConfig in this
            // process.
            Assert.Equal(image, (byte[])peer.Call("NorneVio.UserInterfaceShared", "GetMPF_ImageBytesForDeviceProfileID", hostB, FendaDorConfig.DeviceProfileID));
            // From B's side, A's master ID is not its own.
            Assert.False((bool)peer.Call("NorneVio.UserInterfaceShared", "IsMyMasterProfileId", hostB, host.GetMasterID()));

            byte[] mine = UserInterfaceShared.GenerateIdenticon(), theirs = (byte[])peer.Call("NorneVio.UserInterfaceShared", "GenerateIdenticon");
            AssertPng(mine, 200);
            AssertPng(theirs, 200);
            // On one device the identicon is the same on every call, but two devices produce
            // different ones.
            Assert.Equal(mine, UserInterfaceShared.GenerateIdenticon());
            Assert.NotEqual(mine, theirs);
        }
        finally
        {
            peer.Stop();
        }
    }
}
