// Stand-in for the platform's data protection (the type handed in as ClientShared.ProtectDataType):
// AES-GCM with a key kept in a file beside the app's data, so protected files open only with it.
using System;
using System.IO;
using System.Security.Cryptography;
using MessagesPCL;

namespace NorneVio.Platform
{
    public class DataProtector : IProtectData
    {
        /// <summary>
        /// Where the key lives; the app sets it before the client starts.
        /// </summary>
        public static string KeyFile;

        private static byte[] Key()
        {
            lock (typeof(DataProtector))
            {
                if (!File.Exists(KeyFile))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(KeyFile));
                    File.WriteAllBytes(KeyFile, RandomNumberGenerator.GetBytes(32));
                }
                return File.ReadAllBytes(KeyFile);
            }
        }

        public byte[] Protect(byte[] toProtect)
        {
            byte[] nonce = RandomNumberGenerator.GetBytes(12);
            byte[] result = new byte[12 + 16 + toProtect.Length];
            using (var gcm = new AesGcm(Key(), 16))
            {
                gcm.Encrypt(nonce, toProtect, result.AsSpan(28), result.AsSpan(12, 16));
            }
            nonce.CopyTo(result, 0);
            return result;
        }

        public byte[] Unprotect(byte[] encrypted)
        {
            byte[] plain = new byte[encrypted.Length - 28];
            using (var gcm = new AesGcm(Key(), 16))
            {
                gcm.Decrypt(encrypted.AsSpan(0, 12), encrypted.AsSpan(28), encrypted.AsSpan(12, 16), plain);
            }
            return plain;
        }
    }
}
