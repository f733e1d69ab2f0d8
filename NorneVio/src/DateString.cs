using System;

namespace NorneVio
{
    /// <summary>
    /// One timestamped log line as kept in BaseSimplePaLogger's recent-entry queues.
    /// </summary>
    public class DateString
    {
        public DateTime DatePart { get; set; }
        public string StringPart { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1}", DatePart.ToString(Logging.UDP_LOG_TIMESTAMP_FORMAT), StringPart);
        }
    }
}
