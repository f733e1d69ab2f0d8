// Stand-in for the real CircleSupport.asmx web service: its SOAP contract as the generated client
// (ServiceReference1.CircleSupportSoap) calls it. Parameter names are the client's element names.
using System.ServiceModel;
using System.Xml.Serialization;

namespace CircleSupportServer
{
    [XmlType(Namespace = "http://tempuri.org/")]
    public class PeerStatus
    {
        public DateTime LastAccess { get; set; }
        public string PeerID { get; set; }
        public long MessageCount { get; set; }
    }

    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface ICircleSupport
    {
        [OperationContract] string HelloWorld();
        [OperationContract] string GenerateToken(string customerId, string appKey);
        [OperationContract] string ValidateToken(string appKey, string token);
        [OperationContract] string CreateCircleWithID(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken);
        [OperationContract] string CreateCircle(string ownerUserID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken);
        [OperationContract] bool CircleExists(string circleID, string customerID);
        [OperationContract] string JoinCircleByName(string circleContainerName, string userID, bool bReadAccess, bool bWriteAccess);
        [OperationContract] string JoinCircle(string circleID, string userID, bool bReadAccess, bool bWriteAccess, string customerID);
        [OperationContract] string GetPublicKey(string id);
        [OperationContract] string GetInviteDetails(string inviteID);
        [OperationContract] string GetInviteEvents(string inviteID);
        [OperationContract] string GetCirclePublicKey(string inviteID);
        [OperationContract] string RequestVerification(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey);
        [OperationContract] string RequestVerification2(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey, string customerCode);
        [OperationContract] string PullAuthVerificationRequest(string authQueueName);
        [OperationContract] string PullAuthVerificationRequest2(string authQueueName, string pullerDeviceProfileId);
        [OperationContract] string GetCircleKey(string inviteID);
        [OperationContract] void DeleteCircleKey(string inviteID);
        [OperationContract] void DeleteInvite(string inviteID);
        [OperationContract] void AddCircleOwner(string ownerID, string circleID);
        [OperationContract] void ClearQueue(string circleID, string customerID);
        [OperationContract] string GetRAVStatus(string ravID);
        [OperationContract] void AbandonVerification(string inviteID, string lockToken);
        [OperationContract] PeerStatus[] OnlineStatus(string circleID, string customerID);
        [OperationContract] string StorePublicKey(string deviceID, string publicKey);
        [OperationContract] string GetEncryptedMessages(string deviceID, int sinceMsgID);
        [OperationContract] string SendEncryptedMessage(string deviceID, string jsonMsgToSend);
        [OperationContract] DateTime GetServerTime();
        [OperationContract] string DoWebStuffWithCheck(string circleid, string data, byte[] signed);
        [OperationContract] string DoWebStuff(string circleid, string data);
        [OperationContract] string DownloadRequest(string name, string email, string phone);
    }
}
