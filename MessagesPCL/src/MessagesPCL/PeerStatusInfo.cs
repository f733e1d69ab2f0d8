/*
 * Per-peer record with a last access time, a peer ID and a message count, held as public fields.
 */
using MessagesPCL;
using System;

namespace MessagesPCL
{
    public class PeerStatusInfo
    {
        public DateTime LastAccess;
        public string PeerID;
        public long MessageCount;
    }
}
