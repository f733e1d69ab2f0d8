using System;
using System.Globalization;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace NorneVio
{
    /// <summary>
    /// String helpers, called both as extensions and statically; every test is null-safe.
    /// </summary>
    public static class StringExtension
    {
        public static bool IsNullEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        public static bool NotNullEmpty(this string s)
        {
            return !string.IsNullOrEmpty(s);
        }

        public static bool EqualsInsensitive(this string s, string other)
        {
            return string.Equals(s, other, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EqualsInsensitiveTrim(this string s, string other)
        {
            return string.Equals(s?.Trim(), other?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        public static bool ContainsInsensitive(this string s, string part)
        {
            return s != null && part != null && s.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool ContainsInsensitiveTrim(this string s, string part)
        {
            return ContainsInsensitive(s?.Trim(), part?.Trim());
        }

        /// <summary>
        /// The part before the first marker, or the whole string when there is none.
        /// </summary>
        public static string ChopStringAtFirstPositionOf(this string s, string marker)
        {
            int i = s.IndexOf(marker, StringComparison.Ordinal);
            return i < 0 ? s : s.Substring(0, i);
        }

        public static string CapitalizeWord(this string s)
        {
            return s.IsNullEmpty() ? s : char.ToUpper(s[0], CultureInfo.CurrentCulture) + s.Substring(1);
        }

        /// <summary>
        /// Keeps the start and the end of a long string and puts message between them, so the
        /// result is at most maxLength characters.
        /// </summary>
        public static string TruncateWithMessageInMiddle(this string s, int maxLength, string message = "...")
        {
            if (s == null || s.Length <= maxLength)
                return s;
            int keep = Math.Max(0, maxLength - message.Length);
            int head = (keep + 1) / 2;
            return s.Substring(0, head) + message + s.Substring(s.Length - (keep - head));
        }

        public static string EscapeJson(this string s)
        {
            string quoted = JsonConvert.ToString(s ?? string.Empty);
            return quoted.Substring(1, quoted.Length - 2);
        }

        public static string EscapeHtml(this string s)
        {
            return WebUtility.HtmlEncode(s);
        }

        public static bool IsGuid(this string s)
        {
            return Guid.TryParse(s, out _);
        }

        /// <summary>
        /// 0 when the text is not a whole number.
        /// </summary>
        public static int ToInt32(this string s)
        {
            int value;
            return int.TryParse(s?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static int ToInt32(double d)
        {
            return Convert.ToInt32(d);
        }

        public static long ToInt64(double d)
        {
            return Convert.ToInt64(d);
        }

        /// <summary>
        /// Milliseconds since 1970 UTC, as JavaScript's Date takes them, back to a UTC DateTime.
        /// </summary>
        public static DateTime ToDateTimeUtcFromJavaScriptMilliseconds(this string jsMilliseconds)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(jsMilliseconds, CultureInfo.InvariantCulture)).UtcDateTime;
        }

        /// <summary>
        /// The path below FendaDorConfig.BaseFolder.
        /// </summary>
        public static string RelativeToPaRoot(this string fullPath)
        {
            return Path.GetRelativePath(FendaDorConfig.BaseFolder, fullPath);
        }
    }
}
