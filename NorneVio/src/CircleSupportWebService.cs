/*
 * Forwards each web service call to a SOAP client built on first use. SetURI and SetWsTimeout drop
 * the cached client, so the next call builds a new one from the current address and timeout.
 * SetURI has to come before any call, because building the binding reads the address. Clone copies
 * only these settings and so gets its own client.
 */
using System;
using System.Linq;
using System.ServiceModel;
using MessagesPCL;
using Newtonsoft.Json;
using ServiceReference1;

namespace NorneVio
{
    /// <summary>
    /// IPAWebService over the generated CircleSupportSoapClient. The address is set by SetURI; an
    /// http:// address gets a binding without transport security.
    /// </summary>
    public class CircleSupportWebService : IPAWebService
    {
        string m_uri;
        int m_timeOutSeconds;
        CircleSupportSoapClient m_client;

        CircleSupportSoapClient Client
        {
            get
            {
                if (m_client == null)
                {
                    var binding = new BasicHttpBinding(m_uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.None : BasicHttpSecurityMode.Transport);
                    // The size and reader limits are raised to their maximum so large responses
                    // are not rejected.
                    binding.MaxBufferSize = int.MaxValue;
                    binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                    binding.MaxReceivedMessageSize = int.MaxValue;
                    binding.AllowCookies = true;
                    // A zero or negative timeout leaves the WCF default timeouts in place.
                    if (m_timeOutSeconds > 0)
                    {
                        binding.OpenTimeout = binding.SendTimeout = binding.ReceiveTimeout = TimeSpan.FromSeconds(m_timeOutSeconds);
                    }
                    // The client is cached until SetURI or SetWsTimeout clears it.
                    m_client = new CircleSupportSoapClient(binding, new EndpointAddress(m_uri));
                }
                return m_client;
            }
        }

        public void SetURI(string uri)
        {
            m_uri = uri;
            // The old client is only dropped here, not closed.
            m_client = null;
        }

        public void SetWsTimeout(int timeOutSeconds)
        {
            m_timeOutSeconds = timeOutSeconds;
            m_client = null;
        }

        public IPAWebService Clone()
        {
            var clone = new CircleSupportWebService();
            clone.SetURI(m_uri);
            clone.SetWsTimeout(m_timeOutSeconds);
            // The clone builds its own client on its first call, so it shares no connection state
            // with this instance.
            return clone;
        }

        /// <summary>
        /// Each pass-through returns the client's answer unchanged and lets WCF exceptions reach
        /// the caller.
        /// </summary>
        public string HelloWorld() { return Client.HelloWorld(); }
        public DateTime GetServerTime() { return Client.GetServerTime(); }
        public string StorePublicKey(string deviceID, string publicKey) { return Client.StorePublicKey(deviceID, publicKey); }
        public string GetPublicKey(string id) { return Client.GetPublicKey(id); }
        public string GetInviteDetails(string inviteID) { return Client.GetInviteDetails(inviteID); }
        public string GetCirclePublicKey(string inviteID) { return Client.GetCirclePublicKey(inviteID); }
        public string RequestVerification(string inviteID, string authCode, string profileID, string inviteePublicKey) { return Client.RequestVerification(inviteID, authCode, profileID, inviteePublicKey); }
        public string RequestVerification2(string inviteID, string authCode, string profileID, string inviteePublicKey, string customerCode) { return Client.RequestVerification2(inviteID, authCode, profileID, inviteePublicKey, customerCode); }
        public string PullAuthVerificationRequest(string authQueueName) { return Client.PullAuthVerificationRequest(authQueueName); }
        public string PullAuthVerificationRequest2(string authQueueName, string callerDeviceProfileId) { return Client.PullAuthVerificationRequest2(authQueueName, callerDeviceProfileId); }

        public string PullAuthVerificationRequest3(string customerID, string circleID, string callerDeviceProfileId)
        {
            // Derives the queue name from the circle and customer, then calls the version 2
            // operation; the client has no operation of its own for this version.
            return Client.PullAuthVerificationRequest2(CircleNaming.GenerateAuthQueueName(circleID, customerID), callerDeviceProfileId);
        }

        public string GetRAVStatus(string inviteID) { return Client.GetRAVStatus(inviteID); }
        public void DeleteCircleKey(string inviteID) { Client.DeleteCircleKey(inviteID); }
        public void DeleteInvite(string inviteID) { Client.DeleteInvite(inviteID); }
        public string GetEncryptedMessages(string deviceID, int sinceMsg) { return Client.GetEncryptedMessages(deviceID, sinceMsg); }
        public string SendEncryptedMessage(string deviceID, string msgToSend) { return Client.SendEncryptedMessage(deviceID, msgToSend); }

        public PeerStatusInfo[] OnlineStatus(string circleId, string customerId)
        {
            // A null answer passes through as null. Otherwise each entry is copied field by field
            // into PeerStatusInfo.
            return Client.OnlineStatus(circleId, customerId)?.Select(p => new PeerStatusInfo { LastAccess = p.LastAccess, PeerID = p.PeerID, MessageCount = p.MessageCount }).ToArray();
        }

        /// <summary>
        /// AzureBlobFileSystem.ProvisionAzureNewCircle deserializes this answer as CircleSAS.
        /// </summary>
        public string CreateCircleWithID(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken) { return Client.CreateCircleWithID(ownerUserID, circleID, ownerPublicKey, circlePublicKey, customerID, customerAuthToken); }
        public string CreateCircle(string ownerUserID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken) { return Client.CreateCircle(ownerUserID, ownerPublicKey, circlePublicKey, customerID, customerAuthToken); }
        public bool CircleExists(string circleID, string customerID) { return Client.CircleExists(circleID, customerID); }
        public string JoinCircleByName(string circleContainerName, string userID, bool bReadAccess, bool bWriteAccess) { return Client.JoinCircleByName(circleContainerName, userID, bReadAccess, bWriteAccess); }
        /// <summary>
        /// AzureBlobFileSystem.EnsureSASKeys stores this answer as the circle's SAS file.
        /// </summary>
        public string JoinCircle(string circleID, string userID, bool bReadAccess, bool bWriteAccess, string customerID) { return Client.JoinCircle(circleID, userID, bReadAccess, bWriteAccess, customerID); }
        public string GetCircleKey(string inviteID) { return Client.GetCircleKey(inviteID); }
        public void AbandonVerification(string inviteID, string lockToken) { Client.AbandonVerification(inviteID, lockToken); }
        public string DoWebStuff(string circleid, string data) { return Client.DoWebStuff(circleid, data); }
        public string GenerateToken(string customerId, string appKey) { return Client.GenerateToken(customerId, appKey); }
        public string ValidateToken(string appKey, string token) { return Client.ValidateToken(appKey, token); }

        /// <summary>
        /// Sending an invite and its SMS go to the invite site (InviteClient), not this service;
        /// both answer a dtoResult as JSON.
        /// </summary>
        public string SendInvite(string dtoInvite) { return JsonConvert.SerializeObject(InviteClient.SendInvite(JsonConvert.DeserializeObject<dtoInvite>(dtoInvite))); }
        /// <summary>
        /// The invite ID is passed on unchanged and only the returned dtoResult is serialized.
        /// </summary>
        public string SendSMS(string inviteID) { return JsonConvert.SerializeObject(InviteClient.SendSMS(inviteID)); }
    }
}
