// Stand-in for the real CircleSupport.asmx web service: the operations the jobs call so far, with
// tokens and circles kept in memory and each circle's container created in the blob service. The
// rest fault with "not implemented in the stand-in".
using System.Collections.Concurrent;
using System.ServiceModel;
using MessagesPCL;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CircleSupportServer
{
    public class CircleSupportService : ICircleSupport
    {
        readonly Dictionary<string, string> m_appKeys;
        readonly CloudBlobClient m_blobClient;
        // token -> customer it was issued for
        readonly ConcurrentDictionary<string, string> m_tokens = new ConcurrentDictionary<string, string>();
        // circle ID -> customer
        readonly ConcurrentDictionary<string, string> m_circles = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CircleSupportService(IConfiguration settings)
        {
            m_appKeys = settings.GetSection("Customers").GetChildren().ToDictionary(c => c.Key, c => c.Value, StringComparer.OrdinalIgnoreCase);
            m_blobClient = CloudStorageAccount.Parse(settings["BlobConnectionString"]).CreateCloudBlobClient();
        }

        static Exception NotHere() { return new FaultException("not implemented in the stand-in"); }

        bool IsIssued(string customerID, string token)
        {
            string issuedFor;
            return token != null && m_tokens.TryGetValue(token, out issuedFor) && string.Equals(issuedFor, customerID, StringComparison.OrdinalIgnoreCase);
        }

        public string HelloWorld() { return "Hello World"; }

        public DateTime GetServerTime() { return DateTime.UtcNow; }

        public string GenerateToken(string customerId, string appKey)
        {
            string key;
            if (customerId == null || !m_appKeys.TryGetValue(customerId, out key) || key != appKey)
                throw new FaultException("unknown customer or app key");
            var token = Guid.NewGuid().ToString("N");
            m_tokens[token] = customerId;
            return token;
        }

        /// <summary>
        /// The customer the token was issued for, if that customer's app key is appKey; else empty.
        /// </summary>
        public string ValidateToken(string appKey, string token)
        {
            string customer;
            if (token != null && m_tokens.TryGetValue(token, out customer) && m_appKeys.TryGetValue(customer, out var key) && key == appKey)
                return customer;
            return string.Empty;
        }

        /// <summary>
        /// Creates the circle's container and answers a CircleSAS (JSON) whose StorageSAS is the
        /// container's address with a SAS for it.
        /// </summary>
        public string CreateCircleWithID(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken)
        {
            if (!IsIssued(customerID, customerAuthToken))
                throw new FaultException("customer auth token not valid");
            if (!m_circles.TryAdd(circleID, customerID))
                throw new FaultException("circle already exists");
            var name = CircleNaming.GenerateCircleName(circleID, customerID);
            var container = m_blobClient.GetContainerReference(name);
            container.CreateIfNotExistsAsync().GetAwaiter().GetResult();
            var expiry = DateTime.UtcNow.AddYears(1);
            var sas = container.GetSharedAccessSignature(new SharedAccessBlobPolicy
            {
                Permissions = SharedAccessBlobPermissions.Read | SharedAccessBlobPermissions.Write | SharedAccessBlobPermissions.Delete | SharedAccessBlobPermissions.List | SharedAccessBlobPermissions.Add | SharedAccessBlobPermissions.Create,
                SharedAccessExpiryTime = expiry
            });
            return JsonConvert.SerializeObject(new CircleSAS { CircleName = name, StorageSAS = container.Uri + sas, Expiry = expiry });
        }

        public bool CircleExists(string circleID, string customerID) { return circleID != null && m_circles.ContainsKey(circleID); }

        /// <summary>
        /// Dispatches on the request's OperationID; answers a dtoResult (JSON).
        /// </summary>
        public string DoWebStuff(string circleid, string data)
        {
            var ret = new dtoResult();
            switch ((ServiceCallID)JObject.Parse(data).Value<int>("OperationID"))
            {
                case ServiceCallID.CheckCustomerAuthToken:
                    var check = JsonConvert.DeserializeObject<dtoCheckCustomerAuthToken>(data);
                    if (IsIssued(check.customerID, check.customerAuthToken))
                        ret.Succeeded();
                    else
                        ret.Failed("customer auth token not valid");
                    break;
                case ServiceCallID.CreateCircleWithID:
                    var create = JsonConvert.DeserializeObject<dtoCreateCircleWithID>(data);
                    ret.StringData1 = CreateCircleWithID(create.ownerUserID, create.circleID, create.ownerPublicKey, create.circlePublicKey, create.customerID, create.customerAuthToken);
                    ret.Succeeded();
                    break;
                case ServiceCallID.CircleExists:
                    var exists = JsonConvert.DeserializeObject<dtoCircleExists>(data);
                    ret.Result = CircleExists(exists.circleID, exists.customerID);
                    break;
                default:
                    throw NotHere();
            }
            return JsonConvert.SerializeObject(ret);
        }

        public string CreateCircle(string ownerUserID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken) { throw NotHere(); }
        public string JoinCircleByName(string circleContainerName, string userID, bool bReadAccess, bool bWriteAccess) { throw NotHere(); }
        public string JoinCircle(string circleID, string userID, bool bReadAccess, bool bWriteAccess, string customerID) { throw NotHere(); }
        public string GetPublicKey(string id) { throw NotHere(); }
        public string GetInviteDetails(string inviteID) { throw NotHere(); }
        public string GetInviteEvents(string inviteID) { throw NotHere(); }
        public string GetCirclePublicKey(string inviteID) { throw NotHere(); }
        public string RequestVerification(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey) { throw NotHere(); }
        public string RequestVerification2(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey, string customerCode) { throw NotHere(); }
        public string PullAuthVerificationRequest(string authQueueName) { throw NotHere(); }
        public string PullAuthVerificationRequest2(string authQueueName, string pullerDeviceProfileId) { throw NotHere(); }
        public string GetCircleKey(string inviteID) { throw NotHere(); }
        public void DeleteCircleKey(string inviteID) { throw NotHere(); }
        public void DeleteInvite(string inviteID) { throw NotHere(); }
        public void AddCircleOwner(string ownerID, string circleID) { throw NotHere(); }
        public void ClearQueue(string circleID, string customerID) { throw NotHere(); }
        public string GetRAVStatus(string ravID) { throw NotHere(); }
        public void AbandonVerification(string inviteID, string lockToken) { throw NotHere(); }
        public PeerStatus[] OnlineStatus(string circleID, string customerID) { throw NotHere(); }
        public string StorePublicKey(string deviceID, string publicKey) { throw NotHere(); }
        public string GetEncryptedMessages(string deviceID, int sinceMsgID) { throw NotHere(); }
        public string SendEncryptedMessage(string deviceID, string jsonMsgToSend) { throw NotHere(); }
        public string DoWebStuffWithCheck(string circleid, string data, byte[] signed) { throw NotHere(); }
        public string DownloadRequest(string name, string email, string phone) { throw NotHere(); }
    }
}
