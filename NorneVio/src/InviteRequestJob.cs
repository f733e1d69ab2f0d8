/*
 * Holds one sent invite request: its send time, invite and verification IDs, new app ID, current
 * status and free-text details.
 */
using MessagesPCL;
using System;

namespace NorneVio
{
    public class InviteRequestJob
    {
        public DateTime TimeSentUTC = DateTime.MinValue;
        public string InviteID = string.Empty;
        public string RequestAuthVerificationID = string.Empty;
        public string NewAppId = string.Empty;
        public RAVStatusType CurrentStatus = RAVStatusType.ORIGINAL_CONNECTION;
        public string Details = string.Empty;

        public override string ToString()
        {
            // Only the send time and the two IDs go into the text.
            return string.Format("TimeSentUTC {0} InviteID {1} RequestAuthVerificationID {2} ", TimeSentUTC.ToString(), InviteID, RequestAuthVerificationID);
        }
    } // class
} // namespace
