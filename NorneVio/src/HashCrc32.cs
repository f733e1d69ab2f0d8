using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NorneVio
{
    /// <summary>
    /// MD5 helpers: GetAzureMD5 gives the base64 form blob storage keeps as Content-MD5, the others
    /// lowercase hex.
    /// </summary>
    public static class HashCrc32
    {
        public static string GetAzureMD5(string fullPath)
        {
            using (var stream = File.OpenRead(fullPath))
            {
                return Convert.ToBase64String(MD5.HashData(stream));
            }
        }

        public static string GetMD5ForString(string s)
        {
            return GetMD5HashFromByteArray(Encoding.UTF8.GetBytes(s));
        }

        public static string GetMD5HashFromByteArray(byte[] bytes)
        {
            return Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();
        }
    }
}
