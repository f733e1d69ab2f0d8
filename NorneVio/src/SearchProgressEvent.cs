using System;

namespace NorneVio
{
    /// <summary>
    /// Used with BackWorkers to indicate progress
    /// </summary>
    public class SearchProgressEvent : EventArgs
    {
        /// <summary>
        /// No range is enforced here; any int can be set.
        /// </summary>
        public int PercentDone { get; set; }
    }
}
