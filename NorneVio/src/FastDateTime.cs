/*
 * Gives local time cheaply by adding a cached UTC offset to UtcNow. The offset is read when the
 * class is first used and refreshed every 5000 reads of Now, so an offset change shows up only
 * after that many calls.
 */
using System;

namespace NorneVio
{
    public static class FastDateTime
    {
        static FastDateTime()
        {
            UpdateTime();
        }

        public static TimeSpan LocalUtcOffset { get; private set; }

        public static int m_count = 0;
        public static DateTime Now
        {
            get
            {
                m_count++;
                // The 5001st read refreshes the offset and restarts the count.
                if (m_count > 5000)
                {
                    UpdateTime();
                    m_count = 0;
                }
                return DateTime.SpecifyKind(DateTime.UtcNow + LocalUtcOffset, DateTimeKind.Local);
            }
        }

        static void UpdateTime()
        {
            LocalUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
        }

        public static DateTime ToLocal(System.DateTime utcDT)
        {
            // MinValue is returned as is; adding a negative offset to it would fall out of range.
            if (utcDT == System.DateTime.MinValue)
                return utcDT;

            try
            {
                return DateTime.SpecifyKind(utcDT + LocalUtcOffset, DateTimeKind.Local);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                // If the shifted value is out of range, the UTC input is returned unchanged.
                return utcDT;
            }
        }

    }
}
