using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MessagesPCL;
using NorneVio;

namespace prot3g
{
    /// <summary>
    /// AES-256-CBC (PKCS7) with the caller's key and IV, RSA with keys as XML strings (OAEP-SHA1,
    /// results base64) and SHA-256.
    /// </summary>
    public static class EncryptionCore
    {
        private static IPALog m_log; private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger("EncryptionCore"); return m_log; } }

        public static string GenSHA256(string text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        public static string EncryptRSA(string publicKeyXml, byte[] plainBytes)
        {
            using (var rsa = RSA.Create())
            {
                rsa.FromXmlString(publicKeyXml);
                return Convert.ToBase64String(rsa.Encrypt(plainBytes, RSAEncryptionPadding.OaepSHA1));
            }
        }

        public static string EncryptRSA(string publicKeyXml, string plainText)
        {
            return EncryptRSA(publicKeyXml, Encoding.UTF8.GetBytes(plainText));
        }

        /// <summary>
        /// Null when the key does not open the data.
        /// </summary>
        public static byte[] DecryptRSAToBytes(string privateKeyXml, string encryptedBase64)
        {
            try
            {
                using (var rsa = RSA.Create())
                {
                    rsa.FromXmlString(privateKeyXml);
                    return rsa.Decrypt(Convert.FromBase64String(encryptedBase64), RSAEncryptionPadding.OaepSHA1);
                }
            }
            catch (Exception ex)
            {
                EH.StdLog("RSA decryption failed", log, PALogLevel.Warn, ex, false);
                return null;
            }
        }

        public static bool DecryptRSA(string privateKeyXml, string encryptedBase64, out string plainText)
        {
            byte[] plain = DecryptRSAToBytes(privateKeyXml, encryptedBase64);
            plainText = plain == null ? null : Encoding.UTF8.GetString(plain);
            return plain != null;
        }

        private static Aes NewAes(byte[] key, byte[] iv)
        {
            var aes = Aes.Create();
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }

        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv, FendaDorHost host)
        {
            using (var aes = NewAes(key, iv))
            {
                return aes.EncryptCbc(data, iv);
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv, FendaDorHost host)
        {
            using (var aes = NewAes(key, iv))
            {
                return aes.DecryptCbc(data, iv);
            }
        }

        public static bool EncryptFileToFileEasyOnMemory(string fromFile, string toFile, byte[] key, byte[] iv)
        {
            return TransformFile(fromFile, toFile, key, iv, true);
        }

        public static bool DecryptFileToFileEasyOnMemory(string fromFile, string toFile, byte[] key, byte[] iv)
        {
            return TransformFile(fromFile, toFile, key, iv, false);
        }

        /// <summary>
        /// Streams the file through AES; a partly written target is deleted on failure.
        /// </summary>
        private static bool TransformFile(string fromFile, string toFile, byte[] key, byte[] iv, bool encrypt)
        {
            try
            {
                Paths.EnsureFolderExistsForFile(toFile);
                using (var aes = NewAes(key, iv))
                using (var input = File.OpenRead(fromFile))
                using (var output = File.Create(toFile))
                using (var crypto = new CryptoStream(output, encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    input.CopyTo(crypto);
                }
                return true;
            }
            catch (Exception ex)
            {
                EH.StdLog("AES file transform failed", log, PALogLevel.Error, ex, false, null, fromFile, toFile);
                Paths.SafeDelete(toFile);
                return false;
            }
        }

        public static void DecryptFileToByteArray(dtoResult result, string fullPath, ref byte[] decrypted, byte[] key, byte[] iv)
        {
            try
            {
                decrypted = Decrypt(File.ReadAllBytes(fullPath), key, iv, null);
                result.Result = true;
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.MessageText = ex.Message;
                EH.StdLog("AES file decryption failed", log, PALogLevel.Error, ex, false, null, fullPath);
            }
        }
    }
}
