// Stand-in for the platform app's app-folder hook (ClientShared.Instance.ApplicationSpecific):
// names the folder under the user's local application data that holds this install's data.
namespace NorneVio.Platform
{
    public class AppFolder : IApplicationSpecific
    {
        public string Name { get; set; }

        public AppFolder(string name)
        {
            Name = name;
        }

        public string GetAppFolder()
        {
            return Name;
        }
    }
}
