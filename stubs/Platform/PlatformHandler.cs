// Stand-in for the platform app's handler (ClientShared.Instance.PlatformSpecificHandler): it has
// no screen or speaker, so it records what it is asked to show or play and answers with plain
// files under a folder of its own.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using MessagesPCL;

namespace NorneVio.Platform
{
    public class PlatformHandler : IPlatformSpecificHandler
    {
        private readonly string m_folder;

        public ConcurrentQueue<PaQueryResultEntry> Toasts { get; } = new ConcurrentQueue<PaQueryResultEntry>();
        public ConcurrentQueue<string> PlayedRecordings { get; } = new ConcurrentQueue<string>();
        public ConcurrentQueue<string> OpenedFiles { get; } = new ConcurrentQueue<string>();
        public DevicePlatform Platform { get; set; } = DevicePlatform.PLATFORM_WINDOWS;

        public PlatformHandler(string folder)
        {
            m_folder = folder;
            Directory.CreateDirectory(folder);
        }

        public string EnhanceMarkup(string markup)
        {
            return markup;
        }

        public void EnsureImageThumbnailExists(string imageFileName)
        {
        }

        public List<string> FilesToDelete()
        {
            return new List<string>();
        }

        public string GetAvatarPathForMasterProfile(MasterProfileSettings mpf)
        {
            return Path.Combine(m_folder, "avatars", mpf.MasterProfileID + ".png");
        }

        public string GetDeviceIdentifierOfSomeSort()
        {
            return System.Environment.MachineName;
        }

        public string GetFilePathForThumbnail(byte[] imageBytes, bool create)
        {
            string path = Path.Combine(m_folder, "thumbnails", HashCrc32.GetMD5HashFromByteArray(imageBytes) + ".png");
            if (create)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, imageBytes);
            }
            return path;
        }

        public string GetMD5ImagePath(string masterProfileID, FendaDorHost host)
        {
            return Path.Combine(m_folder, "avatars", masterProfileID + ".md5");
        }

        public DevicePlatform GetPlatform()
        {
            return Platform;
        }

        public string GetThumbnailPlatformPathForImageFile(string imageFileName, bool thumbnail)
        {
            return Path.Combine(m_folder, thumbnail ? "thumbnails" : "images", imageFileName);
        }

        public void MsgAffectedByAddUpdate(string msgID)
        {
        }

        public bool OpenExternalFileWithViewer(string fullPath, out string error)
        {
            OpenedFiles.Enqueue(fullPath);
            error = string.Empty;
            return true;
        }

        public bool PaPttPlayRecording(string audioPath)
        {
            PlayedRecordings.Enqueue(audioPath);
            return File.Exists(audioPath);
        }

        public void ShowToastNotification(PaQueryResultEntry entry)
        {
            Toasts.Enqueue(entry);
        }
    }
}
