using System.Reflection;
using System.Runtime.Loader;

namespace NorneVio.Tests;

/// <summary>
/// A second device of the client inside the test process. Its own load context gives it its own
/// copy of the project's assemblies and so its own statics (settings, base folder, hosts);
/// packages are shared, except WCF's (its client proxies are generated in the load context of
/// WCF's own assembly and must see the peer's service contract) and sqlite-net's (it caches its
/// table mappings by type name). Its objects are reached through dynamic, its statics and enums
/// here.
/// </summary>
public sealed class PeerDevice
{
    static readonly string[] Own = { "NorneVio", "MessagesPCL", "Platform", "Jdenticon", "SQLite-net" };
    readonly AssemblyLoadContext m_context = new PeerContext();

    class PeerContext : AssemblyLoadContext
    {
        public PeerContext() : base("peer-" + Guid.NewGuid().ToString("N")) { }

        protected override Assembly Load(AssemblyName name)
        {
            return Own.Contains(name.Name) || name.Name.StartsWith("System.ServiceModel") ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }

    public PeerDevice(string appFolderName)
    {
        // Its periodic work (joins, topic keys, queued jobs, sync) runs every second, not every five.
        Type("NorneVio.ClientShared").GetField("PeriodicWorkSeconds").SetValue(null, 1);
        Call("NorneVio.Platform.App", "Start", appFolderName, TestClient.WebServiceUrl);
    }

    Type Type(string name)
    {
        return Own.Select(a => m_context.LoadFromAssemblyName(new AssemblyName(a)).GetType(name)).First(t => t != null);
    }

    public object Call(string type, string method, params object[] args)
    {
        return Type(type).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    public dynamic Static(string type, string member)
    {
        var t = Type(type);
        var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
        return (object)t.GetProperty(member, flags)?.GetValue(null) ?? t.GetField(member, flags).GetValue(null);
    }

    /// <summary>
    /// The peer's own enum value for one of ours, e.g. Enum(MessageTypes.MarkupText).
    /// </summary>
    public object Enum<T>(T value) where T : System.Enum
    {
        return System.Enum.ToObject(Type(typeof(T).FullName), Convert.ToInt32(value));
    }

    public dynamic Client => Static("NorneVio.ClientShared", "Instance");

    public dynamic Host(string circleID) => Client.GetFendadorHostByID(circleID, false);

    public void Stop() => Call("NorneVio.Platform.App", "Stop");
}
