// Stand-in for the platform app's start-up: what the app does before and around the client. It
// hands in the logger, the platform handler, the data protector and the app folder, loads the
// settings, points them at the web service (and the invite site on the same address) and starts
// ClientShared.
using System.IO;

namespace NorneVio.Platform
{
    public static class App
    {
        public static PlatformHandler Handler { get; private set; }

        /// <summary>
        /// appFolderName names this install's folder under the local application data; the web
        /// service address is kept in the settings on first start.
        /// </summary>
        public static void Start(string appFolderName, string webServiceUri)
        {
            if (Logging.AppLogger == null)
                Logging.AppLogger = new ConsoleLogger();
            var client = ClientShared.Instance;
            client.ApplicationSpecific = new AppFolder(appFolderName);
            DataProtector.KeyFile = Path.Combine(FendaDorConfig.BaseFolder, "protector.key");
            client.ProtectDataType = typeof(DataProtector);
            Handler = new PlatformHandler(Path.Combine(FendaDorConfig.BaseFolder, "platform"));
            client.PlatformSpecificHandler = Handler;
            FendaDorConfig.LoadSettings();
            if (FendaDorConfig.Settings.CloudWebServiceUri_v3.IsNullEmpty())
            {
                FendaDorConfig.Settings.CloudWebServiceUri_v3 = webServiceUri;
                FendaDorConfig.Settings.Save();
            }
            if (FendaDorConfig.Settings.CloudWebsiteHost_v3.IsNullEmpty())
            {
                FendaDorConfig.Settings.CloudWebsiteHost_v3 = new System.Uri(webServiceUri).Authority;
                FendaDorConfig.Settings.Save();
            }
            client.Start();
        }

        public static void Stop()
        {
            ClientShared.Instance.Shutdown();
        }
    }
}
