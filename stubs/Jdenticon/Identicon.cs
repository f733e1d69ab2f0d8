// Stand-in for the outside identicon library (namespace Jdenticon), which the package registry here
// does not serve. It offers only what this repository calls (UserInterfaceShared.GenerateIdenticon):
// Identicon.FromValue(value, size, hash) and SaveAsPng(stream). It draws its own simple picture: a
// 5x5 grid mirrored left to right, cells and colour taken from the hash of the value, so the same
// value always gives the same PNG. It does not copy the real library's drawing.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Jdenticon
{
    public class Identicon
    {
        const int GRID = 5;

        readonly byte[] m_hash;
        readonly int m_size;

        Identicon(byte[] hash, int size)
        {
            m_hash = hash;
            m_size = size;
        }

        /// <summary>
        /// Hashes value.ToString() as UTF-8 with the named algorithm (SHA1, SHA256 or MD5).
        /// </summary>
        public static Identicon FromValue(object value, int size, string hash = "SHA1")
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            if (size < GRID) throw new ArgumentOutOfRangeException(nameof(size));

            var bytes = Encoding.UTF8.GetBytes(value.ToString());
            byte[] digest;
            switch ((hash ?? string.Empty).ToUpperInvariant())
            {
                case "SHA1": digest = SHA1.HashData(bytes); break;
                case "SHA256": digest = SHA256.HashData(bytes); break;
                case "MD5": digest = MD5.HashData(bytes); break;
                default: throw new ArgumentException("Unknown hash algorithm " + hash, nameof(hash));
            }
            return new Identicon(digest, size);
        }

        /// <summary>
        /// Writes a size x size RGB PNG: white background, coloured cells where the hash bits say.
        /// </summary>
        public void SaveAsPng(Stream stream)
        {
            // colour from the first three bytes, kept mid-dark so it shows on white
            byte r = (byte)(40 + m_hash[0] % 160), g = (byte)(40 + m_hash[1] % 160), b = (byte)(40 + m_hash[2] % 160);

            // 15 cells decide the left three columns; the right two mirror them
            var on = new bool[GRID, GRID];
            for (int i = 0; i < 15; i++)
            {
                int col = i / GRID, row = i % GRID;
                bool set = ((m_hash[3 + i / 8] >> (i % 8)) & 1) == 1;
                on[col, row] = set;
                on[GRID - 1 - col, row] = set;
            }

            int stride = 1 + m_size * 3;
            var raw = new byte[m_size * stride];
            for (int y = 0; y < m_size; y++)
            {
                raw[y * stride] = 0; // filter: none
                int row = Math.Min(GRID - 1, y * GRID / m_size);
                for (int x = 0; x < m_size; x++)
                {
                    int col = Math.Min(GRID - 1, x * GRID / m_size);
                    int p = y * stride + 1 + x * 3;
                    bool set = on[col, row];
                    raw[p] = set ? r : (byte)255;
                    raw[p + 1] = set ? g : (byte)255;
                    raw[p + 2] = set ? b : (byte)255;
                }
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
            WriteBigEndian(ihdr, 0, m_size);
            WriteBigEndian(ihdr, 4, m_size);
            ihdr[8] = 8; // bit depth
            ihdr[9] = 2; // colour type RGB

            stream.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            WriteChunk(stream, "IHDR", ihdr);
            WriteChunk(stream, "IDAT", idat);
            WriteChunk(stream, "IEND", new byte[0]);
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
            foreach (var v in data)
            {
                crc ^= v;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return crc ^ 0xFFFFFFFF;
        }
    }
}
