/*
 * Produces random invite codes of a requested length from a fixed 25-character alphabet, drawing
 * bytes from the cryptographic random generator and retrying until the code is non-empty and
 * passes the bad-word check.
 */
namespace NorneVio
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public static class IdGenerator
    {
        private static IPALog m_log; private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }

        public static string GetInviteId(int maxSize)
        {
            string result = string.Empty;
            // An exception leaves result empty, so the loop also retries after a failure, logging
            // the requested size each time.
            while (result.IsNullEmpty() || BadWordsChecker.IsBadWord(result))
            {
                try
                {
                    string allowed = "ACDEFGHJKLPQRTUVWXY346789";
                    char[] chars = allowed.ToCharArray();

                    byte[] data = new byte[1];
                    using (RNGCryptoServiceProvider crypto = new RNGCryptoServiceProvider())
                    {
                        crypto.GetNonZeroBytes(data);
                        data = new byte[maxSize];
                        crypto.GetNonZeroBytes(data);
                    }
                    StringBuilder b = new StringBuilder(maxSize);
                    // Each non-zero byte (1 to 255) picks a character by index modulo 25; for
                    // example byte 30 gives index 5, 'G', and byte 25 gives index 0, 'A'.
                    foreach (byte single in data)
                        b.Append(chars[single % (chars.Length)]);
                    result = b.ToString();
                }
                catch (Exception x)
                {
                    EH.StdLogException(log, x, ReflectionHelper.PrintNameVal(() => maxSize, false));
                }
            }
            return result;
        }
    }
}
