// Stand-in for the platform app's "join a circle" screen: the invitee gives the invite code and
// the auth code; the app asks the web service to have the circle verify this device and records
// an InviteRequestJob, which the client's periodic work follows until the circle is joined.
using System;
using MessagesPCL;
using Newtonsoft.Json;
using prot3g;

namespace NorneVio.Platform
{
    public static class JoinRequest
    {
        /// <summary>
        /// The auth code goes to the circle encrypted with the circle's public key. Answers the
        /// web service's result; on success the job is in the settings.
        /// </summary>
        public static dtoResult Send(string inviteID, string authCode, string customerID)
        {
            var ws = ClientShared.Instance.m_webService;
            var key = JsonConvert.DeserializeObject<dtoResult>(ws.GetCirclePublicKey(inviteID));
            if (!key.Result)
                return key;
            var result = JsonConvert.DeserializeObject<dtoResult>(ws.RequestVerification2(inviteID, EncryptionCore.EncryptRSA(key.StringData1, authCode), FendaDorConfig.DeviceProfileID, FendaDorConfig.PublicKey, customerID));
            if (result.Result)
            {
                using (new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    FendaDorConfig.Settings.InviteRequestJobs.Add(new InviteRequestJob { TimeSentUTC = DateTime.UtcNow, InviteID = inviteID, RequestAuthVerificationID = result.StringData1, CurrentStatus = RAVStatusType.PENDING });
                    FendaDorConfig.Settings.Save();
                }
                ClientShared.Instance.OnInviteRequestChanged?.Invoke(null, null);
            }
            return result;
        }
    }
}
