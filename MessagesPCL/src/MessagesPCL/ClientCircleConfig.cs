/*
 * Per-circle client settings held as public fields: ID strings start empty, flags start false and
 * both dates start at DateTime.MinValue, so a date that was never set reads as MinValue.
 */
using System;

namespace MessagesPCL
{
    public class ClientCircleConfig
    {
        public string CircleID = string.Empty;
        public string CustomerID = string.Empty;
        public string MasterID = string.Empty;
        public bool DeviceInRejoinMode = false;

        public bool HasCompletedInitialSync2 = false;

        public bool HasCompletedPvmSyncEver = false;

        public DateTime DateLastAccessed = DateTime.MinValue;

        public DateTime DateCircleCreatedJoinedUTC = DateTime.MinValue;

        public bool CircleDisabled = false;

        public bool RebuildPaIndex = false;
    }
}
