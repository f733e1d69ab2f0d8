/*
 * Synchronous service contract whose calls mostly take and return plain strings, so callers parse
 * results themselves. It covers public and circle keys, invites and verification, circle creation
 * and joining, encrypted messages, SMS, tokens and online status. SetURI and SetWsTimeout change
 * an instance's settings, and Clone returns another IPAWebService.
 */
using System;
using System.Runtime.Serialization.Json;

namespace MessagesPCL
{
    public interface IPAWebService
    {
        string HelloWorld();
        DateTime GetServerTime();
        string StorePublicKey(string deviceID, string publicKey);
        string GetPublicKey(string id);
        string GetInviteDetails(string inviteID);
        string GetCirclePublicKey(string inviteID);
        string RequestVerification(string inviteID, string authCode, string profileID, string inviteePublicKey);
        /// <summary>
        /// Takes the same four parameters as RequestVerification, followed by customerCode.
        /// </summary>
        string RequestVerification2(string inviteID, string authCode, string profileID, string inviteePublicKey, string customerCode);
        string PullAuthVerificationRequest(string authQueueName);
        /// <summary>
        /// The numbered PullAuthVerificationRequest calls differ only in their inputs: the first
        /// takes a queue name, the second adds the caller's device profile ID, and the third
        /// replaces the queue name with customer and circle IDs.
        /// </summary>
        string PullAuthVerificationRequest2(string authQueueName, string callerDeviceProfileId);
        string PullAuthVerificationRequest3(string customerID, string circleID, string callerDeviceProfileId);
        string GetRAVStatus(string inviteID);
        void DeleteCircleKey(string inviteID);
        void SetURI(string uri);
        void SetWsTimeout(int timeOutSeconds);
        void DeleteInvite(string inviteID);
        string GetEncryptedMessages(string deviceID, int sinceMsg);
        string SendEncryptedMessage(string deviceID, string msgToSend);
        /// <summary>
        /// The only call that returns an array, one PeerStatusInfo record per entry, rather than a
        /// string.
        /// </summary>
        PeerStatusInfo[] OnlineStatus(string circleId, string customerId);
        IPAWebService Clone();
        /// <summary>
        /// CreateCircleWithID takes the circle ID from the caller; CreateCircle takes the same
        /// parameters without circleID.
        /// </summary>
        string CreateCircleWithID(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken);
        string CreateCircle(string ownerUserID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken);
        bool CircleExists(string circleID, string customerID);
        /// <summary>
        /// JoinCircleByName names the circle by container name and takes no customerID, unlike
        /// JoinCircle.
        /// </summary>
        string JoinCircleByName(string circleContainerName, string userID, bool bReadAccess, bool bWriteAccess);
        string JoinCircle(string circleID, string userID, bool bReadAccess, bool bWriteAccess, string customerID);
        string GetCircleKey(string inviteID);
        void AbandonVerification(string inviteID, string lockToken);
        string DoWebStuff(string circleid, string data);
        string SendInvite(string dtoInvite);
        string SendSMS(string inviteID);
        string GenerateToken(string customerId, string appKey);
        string ValidateToken(string appKey, string token);
    }
}
