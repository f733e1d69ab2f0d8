using System;
using System.IO;
using System.IO.Compression;
using System.Text;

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

        const int DEFAULT_AVATAR_SIZE = 64;
        const byte DEFAULT_AVATAR_GREY = 0xDD;

        byte[] m_defaultAvatarBytes = null;

        /// <summary>
        /// No avatar art ships with this library, so the default avatar is a blank light grey
        /// 64x64 PNG, built once. Callers get their own copy.
        /// </summary>
        public byte[] GetDefaultAvatarBytes()
        {
            if (m_defaultAvatarBytes == null)
            {
                m_defaultAvatarBytes = CreateBlankPng(DEFAULT_AVATAR_SIZE, DEFAULT_AVATAR_GREY);
            }
            return (byte[])m_defaultAvatarBytes.Clone();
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

        /// <summary>
        /// A square 8-bit RGB PNG of one grey level.
        /// </summary>
        static byte[] CreateBlankPng(int size, byte grey)
        {
            var raw = new byte[size * (1 + size * 3)];
            for (int y = 0; y < size; y++)
            {
                int row = y * (1 + size * 3);
                raw[row] = 0; // filter: none
                for (int i = 1; i <= size * 3; i++) raw[row + i] = grey;
            }

            byte[] idat;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true))
                {
                    z.Write(raw, 0, raw.Length);
                }
                idat = ms.ToArray();
            }

            var ihdr = new byte[13];
            WriteBigEndian(ihdr, 0, size);
            WriteBigEndian(ihdr, 4, size);
            ihdr[8] = 8;  // bit depth
            ihdr[9] = 2;  // colour type RGB

            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                WriteChunk(png, "IHDR", ihdr);
                WriteChunk(png, "IDAT", idat);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            WriteBigEndian(len, 0, data.Length);
            s.Write(len, 0, 4);
            var typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            Array.Copy(data, 0, typeAndData, 4, data.Length);
            s.Write(typeAndData, 0, typeAndData.Length);
            var crc = new byte[4];
            WriteBigEndian(crc, 0, (int)Crc32(typeAndData));
            s.Write(crc, 0, 4);
        }

        static void WriteBigEndian(byte[] buf, int offset, int value)
        {
            buf[offset] = (byte)(value >> 24);
            buf[offset + 1] = (byte)(value >> 16);
            buf[offset + 2] = (byte)(value >> 8);
            buf[offset + 3] = (byte)value;
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return crc ^ 0xFFFFFFFF;
        }
    }
}
