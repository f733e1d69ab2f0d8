/*
 * Groups shared constants: placeholder client names, the mutex wait times, and an empty-string
 * constant.
 */
using System;

namespace NorneVio
{
    public class PaConstants
    {
        public class Client
        {
            public const string UNNAMED = "Unnamed";
            public const string UNKNOWN = "Unknown";
        }

        /// <summary>
        /// Waits handed to PaMutex.
        /// </summary>
        public class Threading
        {
            /// <summary>
            /// Read-only statics because TimeSpan cannot be const; the values are 5 and 30 seconds.
            /// </summary>
            public static readonly TimeSpan MUTEX_SHORT_WAIT = TimeSpan.FromSeconds(5);
            public static readonly TimeSpan MUTEX_MEDIUM_WAIT = TimeSpan.FromSeconds(30);
        }
    }

    public static class Const
    {
        public const string c_CommonStr_Empty = "";
    }
}
