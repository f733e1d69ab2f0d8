using System;

namespace QuasaVo
{
    /// <summary>
    /// The clock behind G.TimeFix.
    /// </summary>
    public class TimeFixer
    {
        public DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }
    }
}
