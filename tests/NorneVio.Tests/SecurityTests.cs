/*
 * Checks SecurityCommon.DemandSecurity against ACLs set directly on a circle's settings container,
 * keyed by the circle ID, a topic ID and a folder ID. Acl builds the settings for one context from
 * an owner and principal/permission pairs, and Demand passes the host's circle ID through to
 * DemandSecurity. The first test checks which permissions the current user gets in each context
 * and in contexts with no ACL of their own. The second checks that a circle with no ACL at all
 * grants full control.
 */
using MessagesPCL;
using Xunit;

namespace NorneVio.Tests;

public class SecurityTests
{
    /// <summary>
    /// The owner becomes CreatorOwnerID, and each pair becomes an ACE that grants exactly those
    /// permissions to that principal.
    /// </summary>
    static SecuritySettingsForContext Acl(string owner, params (string principal, SecPermission[] perms)[] aces)
    {
        var acl = new SecuritySettingsForContext() { CreatorOwnerID = owner };
        foreach (var (principal, perms) in aces)
            acl.SecurityACEs.Add(new SecurityACE() { PrincipalID = principal, PermissionsGranted = perms.ToList() });
        return acl;
    }

    /// <summary>
    /// The topic and the object type pick which ACLs apply to the context ID; the circle comes from
    /// the host.
    /// </summary>
    static bool Demand(FendaDorHost host, string topic, PaObjectType type, string ctx, params SecPermission[] perms)
    {
        return SecurityCommon.DemandSecurity(host.AppID, topic, type, ctx, perms.ToList());
    }

    [Fact]
    public void J23_DemandSecurityByCircleTopicAndFolderAcl()
    {
        var host = TestClient.NewCircle("J23 acl " + Guid.NewGuid().ToString("N"));
        string me = host.PeerCache.GetMasterProfileCurrentUser().MasterProfileID;
        string other = Guid.NewGuid().ToString();
        string group = Guid.NewGuid().ToString();
        string topic = Guid.NewGuid().ToString(), plainTopic = Guid.NewGuid().ToString();
        string folder = Guid.NewGuid().ToString(), plainFolder = Guid.NewGuid().ToString();
        var read = SecPermission.SecPerm_Read;
        var write = SecPermission.SecPerm_Write;
        var full = SecPermission.SecPerm_FullControl;

        // The current user is a member of this group, so the group's ACE on the circle applies to
        // them.
        host.SoMgr.CircleSettingsContainer.CirclePaGroups[group] = new PaGroupInfo() { PaGroupId = group, PaGroupMembers = { other, me } };
        // The circle ACL is owned by the other user, the topic ACL by the current user and the
        // folder ACL by the other user; keys compare ignoring case.
        host.SoMgr.CircleSettingsContainer.SecurityACL = new Dictionary<string, SecuritySettingsForContext>(StringComparer.CurrentCultureIgnoreCase)
        {
            [host.AppID] = Acl(other, (SecuritySpecialPrincipal.EVERYONE_ID, new[] { read }), (group, new[] { write })),
            [topic] = Acl(me, (SecuritySpecialPrincipal.OWNER_ID, new[] { read }), (other, new[] { full })),
            [folder] = Acl(other, (me, new[] { write }), (SecuritySpecialPrincipal.OWNER_ID, new[] { full })),
        };

        // Read comes from Everyone and write from the group, so both are granted on the circle; no
        // ACE grants full control there.
        Assert.True(Demand(host, "", PaObjectType.ContextCircle, host.AppID, read, write));
        Assert.False(Demand(host, "", PaObjectType.ContextCircle, host.AppID, full));
        // On the topic the current user is the owner, so the OWNER_ID ACE gives read; full control
        // goes only to the other user, so write is denied.
        Assert.True(Demand(host, topic, PaObjectType.ContextChannel, topic, read));
        Assert.False(Demand(host, topic, PaObjectType.ContextChannel, topic, write));
        // A topic with no ACL of its own takes the circle's, where the group grants write.
        Assert.True(Demand(host, plainTopic, PaObjectType.ContextChannel, plainTopic, write));
        // The folder grants the current user write, but read is denied: the OWNER_ID full-control
        // ACE does not reach them because the folder's owner is the other user.
        Assert.True(Demand(host, topic, PaObjectType.ContextFolder, folder, write));
        Assert.False(Demand(host, topic, PaObjectType.ContextFolder, folder, read));
        // A folder with no ACL of its own takes the topic's: read through the owner ACE, but not
        // write.
        Assert.True(Demand(host, topic, PaObjectType.ContextFolder, plainFolder, read));
        Assert.False(Demand(host, topic, PaObjectType.ContextFolder, plainFolder, write));
        // The same ID asked for as a document context is denied read.
        Assert.False(Demand(host, topic, PaObjectType.ContextDocument, folder, read));
        Assert.False(SecurityCommon.DemandSecurity("no-such-circle", topic, PaObjectType.ContextChannel, topic, new List<SecPermission> { read }));

        // An unknown device ID gets no ACE; this device's own profile ID resolves to the Everyone
        // entry.
        Assert.Null(SecurityCommon.GetACEforDeviceId(host.AppID, Guid.NewGuid().ToString()));
        Assert.Equal(SecuritySpecialPrincipal.EVERYONE_ID, SecurityCommon.GetACEforDeviceId(host.AppID, FendaDorConfig.DeviceProfileID).PrincipalID);
        // Only the special principals have display names; a group ID maps to "(Unknown)".
        Assert.Equal(new[] { "Everyone", "Owner", "(Unknown)" }, new[] { SecuritySpecialPrincipal.EVERYONE_ID, SecuritySpecialPrincipal.OWNER_ID, group }.Select(SecuritySpecialPrincipal.GetDisplayNameById));
    }

    [Fact]
    public void J23_CircleWithoutAclIsPermissive()
    {
        var host = TestClient.NewCircle("J23 open " + Guid.NewGuid().ToString("N"));
        string topic = Guid.NewGuid().ToString();
        // With no ACL anywhere, even full control on an unknown folder is granted.
        Assert.True(Demand(host, topic, PaObjectType.ContextFolder, Guid.NewGuid().ToString(), SecPermission.SecPerm_FullControl));
        // the topic's exact ACL is the empty one that inherits all, not the circle's
        Assert.Empty(SecurityCommon.GetACLForExactContext(host.AppID, topic, PaObjectType.ContextChannel, topic).SecurityACEs);
    }
}
