// Stand-in for the real CircleSupport.asmx web service: the operations the jobs call so far, with
// tokens, circles, invites and verification requests kept in memory and each circle's container
// created in the blob service. The rest fault; DoWebStuff's with "not implemented in the stand-in".
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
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
        readonly ConcurrentDictionary<string, CircleRecord> m_circles = new ConcurrentDictionary<string, CircleRecord>(StringComparer.OrdinalIgnoreCase);
        // invite code -> circle it was generated for
        readonly ConcurrentDictionary<string, string> m_inviteCodes = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly ConcurrentDictionary<string, InviteRecord> m_invites = new ConcurrentDictionary<string, InviteRecord>(StringComparer.OrdinalIgnoreCase);
        readonly ConcurrentDictionary<string, RavRecord> m_ravs = new ConcurrentDictionary<string, RavRecord>(StringComparer.OrdinalIgnoreCase);
        readonly int m_inviteExpiresMinutes;
        const int MAX_DELIVERIES = 3;
        static readonly TimeSpan LOCK_TIME = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Mail, SMS and support tickets the real service would send, in the order recorded.
        /// </summary>
        public ConcurrentQueue<OutboxEntry> Outbox { get; } = new ConcurrentQueue<OutboxEntry>();

        public CircleSupportService(IConfiguration settings)
        {
            m_appKeys = settings.GetSection("Customers").GetChildren().ToDictionary(c => c.Key, c => c.Value, StringComparer.OrdinalIgnoreCase);
            m_blobClient = CloudStorageAccount.Parse(settings["BlobConnectionString"]).CreateCloudBlobClient();
            m_inviteExpiresMinutes = int.Parse(settings["InviteExpiresMinutes"]);
        }

        static Exception NotHere() { return new FaultException("not implemented in the stand-in"); }

        bool IsIssued(string customerID, string token)
        {
            string issuedFor;
            return token != null && m_tokens.TryGetValue(token, out issuedFor) && string.Equals(issuedFor, customerID, StringComparison.OrdinalIgnoreCase);
        }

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
        /// Creates the circle's container and answers a CircleSAS (JSON) whose StorageSAS is the
        /// container's address with a SAS for it.
        /// </summary>
        public string CreateCircleWithID(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken)
        {
            if (!IsIssued(customerID, customerAuthToken))
                throw new FaultException("customer auth token not valid");
            var circle = new CircleRecord { CustomerID = customerID, ContainerName = CircleNaming.GenerateCircleName(circleID, customerID), CirclePublicKey = circlePublicKey };
            circle.Devices[ownerUserID] = ownerPublicKey;
            if (!m_circles.TryAdd(circleID, circle))
                throw new FaultException("circle already exists");
            var container = m_blobClient.GetContainerReference(circle.ContainerName);
            container.CreateIfNotExistsAsync().GetAwaiter().GetResult();
            return CircleSasJson(container);
        }

        string CircleSasJson(CloudBlobContainer container)
        {
            var expiry = DateTime.UtcNow.AddYears(1);
            var sas = container.GetSharedAccessSignature(new SharedAccessBlobPolicy
            {
                Permissions = SharedAccessBlobPermissions.Read | SharedAccessBlobPermissions.Write | SharedAccessBlobPermissions.Delete | SharedAccessBlobPermissions.List | SharedAccessBlobPermissions.Add | SharedAccessBlobPermissions.Create,
                SharedAccessExpiryTime = expiry
            });
            return JsonConvert.SerializeObject(new CircleSAS { CircleName = container.Name, StorageSAS = container.Uri + sas, Expiry = expiry });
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
                case ServiceCallID.GenerateInvite:
                    GenerateInvite(circleid, ret);
                    break;
                case ServiceCallID.GetInviteExpires:
                    ret.StringData1 = m_inviteExpiresMinutes.ToString();
                    ret.Succeeded();
                    break;
                case ServiceCallID.GetInviteDetails:
                    GetInviteDetails(JsonConvert.DeserializeObject<dtoGetInviteDetails>(data).inviteID, ret);
                    break;
                case ServiceCallID.GetCircleKeys:
                    GetCircleKeys(JsonConvert.DeserializeObject<dtoGetCircleKeys>(data).inviteID, ret);
                    break;
                case ServiceCallID.CompleteVerifyAuthCode:
                    CompleteVerifyAuthCode(JsonConvert.DeserializeObject<dtoCompleteVerifyAuthCode>(data), ret);
                    break;
                case ServiceCallID.CompleteLockToken:
                    var complete = JsonConvert.DeserializeObject<dtoCompleteLockToken>(data);
                    EndLock(complete.AuthQueue, complete.LockToken, true, ret);
                    break;
                case ServiceCallID.AbortLockToken:
                    var abort = JsonConvert.DeserializeObject<dtoAbortLockToken>(data);
                    EndLock(abort.AuthQueue, abort.LockToken, false, ret);
                    break;
                case ServiceCallID.CustomerCommunication:
                    var ticket = JsonConvert.DeserializeObject<dtoCustomerCommunication>(data);
                    if (ticket.CustomerID != null && m_appKeys.ContainsKey(ticket.CustomerID))
                    {
                        Outbox.Enqueue(new OutboxEntry { Kind = "ticket", To = ticket.CustomerID, Text = $"{ticket.CommMessageType} {ticket.CommSubType} from {ticket.ClientUsername} <{ticket.ClientEmail}> in {ticket.CircleID}: {ticket.CustomerMessage}" });
                        ret.Succeeded("Your message has been received.");
                    }
                    else
                        ret.Failed("unknown customer");
                    break;
                default:
                    throw NotHere();
            }
            return JsonConvert.SerializeObject(ret);
        }

        /// <summary>
        /// The circle's SAS, for a device of the circle: its owner or a joiner whose verification
        /// the circle completed.
        /// </summary>
        public string JoinCircle(string circleID, string userID, bool bReadAccess, bool bWriteAccess, string customerID)
        {
            CircleRecord circle;
            if (circleID == null || !m_circles.TryGetValue(circleID, out circle) || !string.Equals(circle.CustomerID, customerID, StringComparison.OrdinalIgnoreCase))
                throw new FaultException("unknown circle");
            if (userID == null || !circle.Devices.ContainsKey(userID))
                throw new FaultException("the device is not a member of the circle");
            return CircleSasJson(m_blobClient.GetContainerReference(circle.ContainerName));
        }

        /// <summary>
        /// The public key of the invite's circle (dtoResult, StringData1): the invitee encrypts
        /// the auth code with it, so only the circle's devices can read it.
        /// </summary>
        public string GetCirclePublicKey(string inviteID)
        {
            var ret = new dtoResult();
            InviteRecord invite;
            if (inviteID != null && m_invites.TryGetValue(inviteID, out invite))
            {
                ret.StringData1 = m_circles[invite.CircleID].CirclePublicKey;
                ret.Succeeded();
            }
            else
                ret.Failed("unknown invite");
            return JsonConvert.SerializeObject(ret);
        }

        /// <summary>
        /// Queues the invitee's request on the circle's auth queue for one of its devices to
        /// verify; answers a dtoResult whose StringData1 is the request's (RAV) ID.
        /// </summary>
        public string RequestVerification2(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey, string customerCode)
        {
            var ret = new dtoResult();
            InviteRecord invite;
            if (inviteID == null || !m_invites.TryGetValue(inviteID, out invite))
                ret.Failed("unknown invite");
            else if (!string.Equals(invite.CustomerID, customerCode, StringComparison.OrdinalIgnoreCase))
                ret.Failed("the invite is for another customer");
            else if (invite.Completed)
                ret.Failed("the invite has already been used");
            else if (invite.DateExpiresUTC < DateTime.UtcNow)
                ret.Failed("the invite has expired");
            else
            {
                var rav = new RavRecord
                {
                    Request = new RequestAuthVerification { ID = Guid.NewGuid().ToString(), InviteID = invite.InviteID, AuthCode = authCode, DeviceProfileID = deviceProfileID, PublicKey = inviteePublicKey, CircleID = invite.CircleID, CustomerID = invite.CustomerID, HistoricalMPFID = string.Empty },
                };
                rav.Status = new RAVStatus { ID = rav.Request.ID, EventTimeUTC = DateTime.UtcNow, Result = RAVStatusType.PENDING, CircleID = invite.CircleID, CustomerID = invite.CustomerID };
                m_ravs[rav.Request.ID] = rav;
                var circle = m_circles[invite.CircleID];
                lock (circle.Queue)
                    circle.Queue.Add(new QueueEntry { Rav = rav });
                ret.StringData1 = rav.Request.ID;
                ret.Succeeded();
            }
            return JsonConvert.SerializeObject(ret);
        }

        /// <summary>
        /// The next unlocked message of the circle's auth queue, locked for the puller: a
        /// RequestAuthVerification in ObjectData1 (StringData1 names it), or an ExternalObject as
        /// the answer itself; StringData1 empty when there is none. Only the circle's devices pull.
        /// </summary>
        public string PullAuthVerificationRequest2(string authQueueName, string pullerDeviceProfileId)
        {
            var ret = new dtoResult();
            var circle = CircleOfQueue(authQueueName);
            if (circle == null)
                ret.Failed("unknown auth queue");
            else if (pullerDeviceProfileId == null || !circle.Devices.ContainsKey(pullerDeviceProfileId))
                ret.Failed("the device is not a member of the circle");
            else
            {
                lock (circle.Queue)
                {
                    var entry = circle.Queue.FirstOrDefault(e => e.LockedUntilUTC < DateTime.UtcNow && !string.Equals(e.Rav?.Request.DeviceProfileID, pullerDeviceProfileId, StringComparison.OrdinalIgnoreCase));
                    if (entry != null)
                    {
                        entry.LockToken = Guid.NewGuid().ToString();
                        entry.LockedUntilUTC = DateTime.UtcNow + LOCK_TIME;
                        entry.Deliveries++;
                        if (entry.Object != null)
                        {
                            entry.Object.LockToken = entry.LockToken;
                            entry.Object.StringData1 = ExternalObject.MessageName;
                            entry.Object.Succeeded();
                            return JsonConvert.SerializeObject(entry.Object);
                        }
                        entry.Rav.Request.LockToken = entry.LockToken;
                        ret.StringData1 = RequestAuthVerification.MessageName;
                        ret.ObjectData1 = entry.Rav.Request;
                    }
                }
                ret.Succeeded();
            }
            return JsonConvert.SerializeObject(ret);
        }

        public void DeleteInvite(string inviteID)
        {
            if (inviteID != null)
                m_invites.TryRemove(inviteID, out _);
        }

        /// <summary>
        /// dtoResult with the request's RAVStatus in ObjectData1.
        /// </summary>
        public string GetRAVStatus(string ravID)
        {
            var ret = new dtoResult();
            RavRecord rav;
            if (ravID != null && m_ravs.TryGetValue(ravID, out rav))
            {
                ret.ObjectData1 = rav.Status;
                ret.Succeeded();
            }
            else
                ret.Failed("unknown verification request");
            return JsonConvert.SerializeObject(ret);
        }

        /// <summary>
        /// Gives a pulled verification request back to the queue; one given back MAX_DELIVERIES
        /// times fails. A lock token that does not hold the request changes nothing.
        /// </summary>
        public void AbandonVerification(string inviteID, string lockToken)
        {
            foreach (var circle in m_circles.Values)
            {
                lock (circle.Queue)
                {
                    var entry = circle.Queue.FirstOrDefault(e => e.Rav != null && e.LockToken != null && e.LockToken == lockToken && string.Equals(e.Rav.Request.InviteID, inviteID, StringComparison.OrdinalIgnoreCase));
                    if (entry != null)
                        Release(circle, entry);
                }
            }
        }

        CircleRecord CircleOfQueue(string authQueueName)
        {
            return m_circles.Where(c => CircleNaming.GenerateAuthQueueName(c.Key, c.Value.CustomerID) == authQueueName).Select(c => c.Value).FirstOrDefault();
        }

        /// <summary>
        /// Unlocks the entry; one delivered MAX_DELIVERIES times is dropped, its request failed.
        /// Called with the queue locked.
        /// </summary>
        void Release(CircleRecord circle, QueueEntry entry)
        {
            entry.LockToken = null;
            entry.LockedUntilUTC = DateTime.MinValue;
            if (entry.Deliveries < MAX_DELIVERIES)
                return;
            circle.Queue.Remove(entry);
            if (entry.Rav != null)
                SetStatus(entry.Rav, RAVStatusType.FAILED, "the circle did not verify the request", null);
        }

        static void SetStatus(RavRecord rav, RAVStatusType result, string details, string verifier)
        {
            rav.Status.Result = result;
            rav.Status.Details = details;
            rav.Status.Verifier = verifier;
            rav.Status.EventTimeUTC = DateTime.UtcNow;
        }

        void EndLock(string authQueue, string lockToken, bool complete, dtoResult ret)
        {
            var circle = CircleOfQueue(authQueue);
            if (circle != null)
            {
                lock (circle.Queue)
                {
                    var entry = circle.Queue.FirstOrDefault(e => e.Object != null && e.LockToken != null && e.LockToken == lockToken);
                    if (entry != null)
                    {
                        if (complete)
                            circle.Queue.Remove(entry);
                        else
                            Release(circle, entry);
                        ret.Succeeded();
                        return;
                    }
                }
            }
            ret.Failed("lock token not valid");
        }

        void GenerateInvite(string circleID, dtoResult ret)
        {
            const string allowed = "ACDEFGHJKLPQRTUVWXY346789";
            string code;
            do
            {
                code = new string(Enumerable.Range(0, 8).Select(_ => allowed[RandomNumberGenerator.GetInt32(allowed.Length)]).ToArray());
            } while (!m_inviteCodes.TryAdd(code, circleID ?? string.Empty));
            ret.StringData1 = code;
            ret.Succeeded();
        }

        /// <summary>
        /// The invite as sent (StringData1, JSON), without its auth code; fails for an unknown or
        /// expired invite.
        /// </summary>
        void GetInviteDetails(string inviteID, dtoResult ret)
        {
            InviteRecord invite;
            if (inviteID == null || !m_invites.TryGetValue(inviteID, out invite))
                ret.Failed("unknown invite");
            else if (!invite.Completed && invite.DateExpiresUTC < DateTime.UtcNow)
                ret.Failed("the invite has expired");
            else
            {
                var details = JObject.FromObject(invite);
                details["AuthCode"] = string.Empty;
                ret.StringData1 = details.ToString(Formatting.None);
                ret.Succeeded();
            }
        }

        /// <summary>
        /// For an invite whose request a circle device verified: the circle ID, the circle key
        /// wrapped for the invitee, the circle key pair encrypted with the circle key and the
        /// historical master profile ID (StringData1..4).
        /// </summary>
        void GetCircleKeys(string inviteID, dtoResult ret)
        {
            var rav = m_ravs.Values.FirstOrDefault(r => string.Equals(r.Request.InviteID, inviteID, StringComparison.OrdinalIgnoreCase) && r.Status.Result == RAVStatusType.SUCCESS);
            if (rav == null)
            {
                ret.Failed("the invite has no verified request");
                return;
            }
            ret.StringData1 = rav.Request.CircleID;
            ret.StringData2 = rav.CircleAES;
            ret.StringData3 = rav.CirclePrivateKey;
            ret.StringData4 = rav.HistoricalMPFID;
            ret.Succeeded();
        }

        /// <summary>
        /// A circle device's verdict on a request it holds the lock of. Success makes the invitee
        /// a device of the circle and uses up the invite.
        /// </summary>
        void CompleteVerifyAuthCode(dtoCompleteVerifyAuthCode dto, dtoResult ret)
        {
            RavRecord rav;
            if (dto.ravID == null || !m_ravs.TryGetValue(dto.ravID, out rav) || !string.Equals(rav.Request.InviteID, dto.inviteID, StringComparison.OrdinalIgnoreCase) || !string.Equals(rav.Request.DeviceProfileID, dto.profileID, StringComparison.OrdinalIgnoreCase))
            {
                ret.Failed("unknown verification request");
                return;
            }
            var circle = m_circles[rav.Request.CircleID];
            lock (circle.Queue)
            {
                var entry = circle.Queue.FirstOrDefault(e => e.Rav == rav && e.LockToken != null && e.LockToken == dto.lockToken);
                if (entry == null)
                {
                    ret.Failed("lock token not valid");
                    return;
                }
                circle.Queue.Remove(entry);
            }
            InviteRecord invite;
            if (dto.successful && m_invites.TryGetValue(rav.Request.InviteID, out invite))
            {
                rav.CircleAES = dto.circleAES;
                rav.CirclePrivateKey = dto.circlePrivateKey;
                rav.HistoricalMPFID = dto.HistoricalMPFID ?? string.Empty;
                circle.Devices[rav.Request.DeviceProfileID] = rav.Request.PublicKey;
                invite.Completed = true;
                SetStatus(rav, RAVStatusType.SUCCESS, string.Empty, dto.lockToken);
            }
            else
                SetStatus(rav, RAVStatusType.FAILED, "the auth code was not accepted", dto.lockToken);
            ret.Succeeded();
        }

        /// <summary>
        /// Invite.ashx: t=invite-send registers the invite (its code generated for its circle, sent
        /// and signed by a device of the circle) and mails it; t=sms-send texts the auth code;
        /// t=invite-phone-hint answers the SMS number's last two digits. Answers a dtoResult.
        /// </summary>
        public dtoResult InviteSite(string t, string body)
        {
            var ret = new dtoResult();
            var dto = JsonConvert.DeserializeObject<InviteRecord>(body);
            InviteRecord invite = null;
            if (t != "invite-send" && (dto.InviteID == null || !m_invites.TryGetValue(dto.InviteID, out invite)))
            {
                ret.Failed("unknown invite");
                return ret;
            }
            switch (t)
            {
                case "invite-send":
                    string forCircle, deviceKey = null;
                    CircleRecord circle;
                    if (dto.InviteID == null || !m_inviteCodes.TryGetValue(dto.InviteID, out forCircle) || !string.Equals(forCircle, dto.CircleID, StringComparison.OrdinalIgnoreCase) || !m_circles.TryGetValue(forCircle, out circle))
                        ret.Failed("unknown invite code");
                    else if (dto.InviterID == null || !circle.Devices.TryGetValue(dto.InviterID, out deviceKey) || !SignedBy(deviceKey, dto.CircleID, dto.SignatureCheck))
                        ret.Failed("the invite is not signed by a device of the circle");
                    else
                    {
                        dto.Completed = m_invites.TryGetValue(dto.InviteID, out invite) && invite.Completed;
                        m_invites[dto.InviteID] = dto;
                        if (!string.IsNullOrEmpty(dto.EmailAddress))
                            Outbox.Enqueue(new OutboxEntry { Kind = "email", To = dto.EmailAddress, Text = $"{dto.Inviter} invites {dto.InviteeName} to the circle '{dto.CircleName}'. Invite code: {dto.InviteID}" });
                        ret.Succeeded("The invite has been sent.");
                    }
                    break;
                case "sms-send":
                    if (string.IsNullOrEmpty(invite.SMSNumber) || string.IsNullOrEmpty(invite.AuthCode))
                        ret.Failed("the invite has no SMS to send");
                    else
                    {
                        Outbox.Enqueue(new OutboxEntry { Kind = "sms", To = invite.SMSNumber, Text = $"Your code for invite {invite.InviteID}: {invite.AuthCode}" });
                        ret.Succeeded("The SMS has been sent.");
                    }
                    break;
                case "invite-phone-hint":
                    var number = invite.SMSNumber ?? string.Empty;
                    ret.StringData1 = number.Length > 2 ? new string('*', number.Length - 2) + number.Substring(number.Length - 2) : number;
                    ret.Succeeded();
                    break;
                default:
                    ret.Failed("unknown request");
                    break;
            }
            return ret;
        }

        static bool SignedBy(string publicKeyXml, string data, string signatureBase64)
        {
            try
            {
                using (var rsa = RSA.Create())
                {
                    rsa.FromXmlString(publicKeyXml);
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(data), Convert.FromBase64String(signatureBase64), HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// What an outside system posts to a circle: queued on the circle's auth queue as an
        /// ExternalObject for a device of the circle to take. Answers its MessageId in StringData1.
        /// </summary>
        public dtoResult PostToCircle(PostToCircle post)
        {
            var ret = new dtoResult();
            CircleRecord circle;
            if (post.CircleID == null || !m_circles.TryGetValue(post.CircleID, out circle) || !string.Equals(circle.CustomerID, post.CustomerCode, StringComparison.OrdinalIgnoreCase))
            {
                ret.Failed("unknown circle");
                return ret;
            }
            var obj = new ExternalObject { MessageId = Guid.NewGuid().ToString(), ObjectName = post.ObjectName, Context = post.Context, Payload = post.PayLoad };
            lock (circle.Queue)
                circle.Queue.Add(new QueueEntry { Object = obj });
            ret.StringData1 = obj.MessageId;
            ret.Succeeded();
            return ret;
        }
    }
}
