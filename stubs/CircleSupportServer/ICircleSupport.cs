// Stand-in for the real CircleSupport.asmx web service: its SOAP contract as the generated client
// (ServiceReference1.CircleSupportSoap) calls it. Parameter names are the client's element names.
using System.ServiceModel;

namespace CircleSupportServer
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface ICircleSupport
    {
        [OperationContract] string GenerateToken(string customerId, string appKey);
        [OperationContract] string CreateCircleWithID(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken);
        [OperationContract] bool CircleExists(string circleID, string customerID);
        [OperationContract] string JoinCircle(string circleID, string userID, bool bReadAccess, bool bWriteAccess, string customerID);
        [OperationContract] string GetCirclePublicKey(string inviteID);
        [OperationContract] string RequestVerification2(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey, string customerCode);
        [OperationContract] string PullAuthVerificationRequest2(string authQueueName, string pullerDeviceProfileId);
        [OperationContract] void DeleteInvite(string inviteID);
        [OperationContract] string GetRAVStatus(string ravID);
        [OperationContract] void AbandonVerification(string inviteID, string lockToken);
        [OperationContract] string DoWebStuff(string circleid, string data);
    }
}
