using System;
using System.Linq;
using MessagesPCL;

namespace NorneVio
{
    /// <summary>
    /// The most recent chat, Q&A and profile-chat messages seen from one peer device over the
    /// network, and when that device's .pvm file last arrived.
    /// </summary>
    public class PeerDeviceMsgCache
    {
        private static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");

                return m_log;
            }
        }

        const int MAX_MESSAGES_PER_DEVICE = 100;

        public string DeviceProfileID { get; private set; }
        public DateTime LastPvmFileArrivedUTC { get; private set; } = DateTime.MinValue;

        FixedSizedQueue<SavedMessage> m_messages = new FixedSizedQueue<SavedMessage>(MAX_MESSAGES_PER_DEVICE);
        readonly object m_lock = new object();

        public PeerDeviceMsgCache(string deviceProfileID)
        {
            DeviceProfileID = deviceProfileID;
        }

        /// <summary>
        /// A message already cached (same MsgID, case-insensitive) is not added again; past
        /// MAX_MESSAGES_PER_DEVICE the oldest drop out.
        /// </summary>
        public void AddNetworkMessageToPeerCache(SavedMessage sm)
        {
            try
            {
                lock (m_lock)
                {
                    if (!m_messages.GetContents().Contains(sm, new SavedMessageComparer()))
                    {
                        m_messages.Enqueue(sm);
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => sm, false));
            }
        }

        internal void PvmFileArrived()
        {
            LastPvmFileArrivedUTC = DateTime.UtcNow;
        }
    }
}
