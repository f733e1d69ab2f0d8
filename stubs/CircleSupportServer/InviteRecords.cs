// Stand-in for the real CircleSupport.asmx web service: what it keeps in memory for circles,
// invites, verification requests, each circle's auth queue and the mail, SMS and tickets it
// would send (recorded here instead of leaving the machine).
using System.Collections.Concurrent;
using MessagesPCL;

namespace CircleSupportServer
{
    public class CircleRecord
    {
        public string CustomerID;
        public string ContainerName;
        public string CirclePublicKey;
        // device profile ID -> that device's public key: the owner and each verified joiner
        public ConcurrentDictionary<string, string> Devices = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // the circle's auth queue: verification requests and external objects
        public List<QueueEntry> Queue = new List<QueueEntry>();
    }

    /// <summary>
    /// The fields of the client's dtoInvite the service reads or answers.
    /// </summary>
    public class InviteRecord
    {
        public string InviteID { get; set; }
        public string CircleID { get; set; }
        public string CircleName { get; set; }
        public string CustomerID { get; set; }
        public string UserID { get; set; }
        public string MasterID { get; set; }
        public string AuthCode { get; set; }
        public string AuthCodeHash { get; set; }
        public string SignatureCheck { get; set; }
        public string Inviter { get; set; }
        public string InviterID { get; set; }
        public string InviteeName { get; set; }
        public string EmailAddress { get; set; }
        public string SMSNumber { get; set; }
        public DateTime DateCreatedUTC { get; set; }
        public DateTime DateExpiresUTC { get; set; }
        public bool Completed { get; set; }
    }

    /// <summary>
    /// One message of an auth queue: a verification request or an external object. A pulled
    /// entry is locked under LockToken until completed, given back or its lock runs out.
    /// </summary>
    public class QueueEntry
    {
        public RavRecord Rav;
        public ExternalObject Object;
        public string LockToken;
        public DateTime LockedUntilUTC = DateTime.MinValue;
        public int Deliveries;
    }

    public class RavRecord
    {
        public RequestAuthVerification Request;
        public RAVStatus Status;
        public string CircleAES = string.Empty;
        public string CirclePrivateKey = string.Empty;
        public string HistoricalMPFID = string.Empty;
    }

    public class OutboxEntry
    {
        public string Kind { get; set; }
        public string To { get; set; }
        public string Text { get; set; }
        public DateTime TimeUTC { get; set; } = DateTime.UtcNow;
    }
}
