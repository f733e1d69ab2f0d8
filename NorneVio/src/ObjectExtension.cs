/*
 * Extension helpers for null-tolerant conversion, JSON cloning, string lists, enum string values
 * and Unix milliseconds. Each method is a single expression that forwards to the BCL, LINQ,
 * Newtonsoft.Json or StringEnum, and none of them keeps any state.
 */
using System.Collections.Generic;
using System.Linq;
using MessagesPCL;
using Newtonsoft.Json;

namespace NorneVio
{
    public static class ObjectExtension
    {
        public static string NullSafeToString<T>(this T obj)
        {
            // A null reference, or a nullable with no value, gives the empty string instead of
            // throwing.
            return obj == null ? string.Empty : obj.ToString();
        }

        public static bool NullSafeToBool(this bool? b, bool valueIfNull = false)
        {
            return b ?? valueIfNull;
        }

        /// <summary>
        /// A copy through JSON of the object's own runtime type.
        /// </summary>
        public static T DeepClone<T>(this T obj)
        {
            if (obj == null)
                return obj;
            // Round-trips the object through JSON using its runtime type, so a subclass stays a
            // subclass after the cast back to T. Only what Json.NET serializes is copied.
            return (T)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(obj), obj.GetType());
        }
    }

    public static class ListExtension
    {
        public static string ToCSV(this List<string> list)
        {
            return string.Join(",", list);
        }

        public static bool Contains(this IEnumerable<string> list, string value, bool ignoreCase)
        {
            // When ignoreCase is false, this uses LINQ's ordinal Contains.
            return ignoreCase ? list.Any(s => s.EqualsInsensitive(value)) : list.Contains(value);
        }
    }

    public static class EnumExtension
    {
        public static string GetStringValue(this System.Enum value)
        {
            return StringEnum.GetStringValue(value);
        }
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Milliseconds since 1970 UTC as text, which JavaScript's Date shows in local time.
        /// </summary>
        public static string UtcToJavascriptMillisecondsLocal(System.DateTime utc)
        {
            // SpecifyKind relabels the value without converting it, so a Local or Unspecified
            // input is read as if it were already UTC.
            return new System.DateTimeOffset(System.DateTime.SpecifyKind(utc, System.DateTimeKind.Utc)).ToUnixTimeMilliseconds().ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
