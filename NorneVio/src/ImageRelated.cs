using System;
using System.IO;

namespace NorneVio
{
    /// <summary>
    /// Image helpers (ClientShared.Instance.ImageRelated): the default avatar, and writing profile
    /// thumbnails where the platform keeps them.
    /// </summary>
    public class ImageRelated
    {
        static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger();

                return m_log;
            }
        }

        /// <summary>
        /// No avatar art ships with this library: the default avatar is a blank light grey PNG.
        /// </summary>
        const string DEFAULT_AVATAR_PNG_BASE64 = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGO4CwAA3wDeKXlwtgAAAABJRU5ErkJggg==";

        /// <summary>
        /// Callers get their own copy.
        /// </summary>
        public byte[] GetDefaultAvatarBytes()
        {
            return Convert.FromBase64String(DEFAULT_AVATAR_PNG_BASE64);
        }

        /// <summary>
        /// Writes the image to the thumbnail path the platform gives for these bytes, unless a
        /// file is already there (the platform names thumbnails by their content). Empty input is
        /// ignored.
        /// </summary>
        public static void SaveThumbnailFileToDisk(byte[] imageBytes)
        {
            string path = string.Empty;
            try
            {
                if (imageBytes == null || imageBytes.Length == 0) return;

                path = ClientShared.Instance.PlatformSpecificHandler.GetFilePathForThumbnail(imageBytes, true);
                if (path.IsNullEmpty()) return;

                using (new PaMutex(path, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    if (!File.Exists(path))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllBytes(path, imageBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => path, false));
            }
        }
    }
}
