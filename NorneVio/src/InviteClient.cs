/*
 * Client-side calls to the cloud invite handler: each method builds an HTTPS URL from the
 * configured cloud host with a t= query selecting the action, posts a JSON-serialized dtoInvite
 * through PaWebRequest.CallJsonUri, and returns a dtoResult. An OK response body replaces the
 * locally built result, while a non-OK status or an exception is reported through MessageText
 * rather than thrown. Only sending an invite signs the payload with the device's private key.
 */
namespace NorneVio
{
    using System;
    using System.Net;

    using MessagesPCL;

    using Newtonsoft.Json;
    using System.Security.Cryptography;
    using System.Text;

    public static class InviteClient
    {
        private static IPALog m_log; private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }

        /// <summary>
        /// UnBlockUI is set before anything can fail, so failure paths return with it set; a
        /// successful server reply gets it set again after deserialization, along with the circle
        /// name in StringData1.
        /// </summary>
        public static dtoResult SendInvite(dtoInvite dto)
        {
            dtoResult result = new dtoResult();
            result.UnBlockUI = true;
            try
            {
                log.InfoFormat("{0} email:{1} smsNumber:{2} inviteID:{3}",
                    new System.Diagnostics.StackFrame().GetMethod().Name,
                    dto.EmailAddress,
                    dto.SMSNumber,
                    dto.InviteID);

                var url = string.Format($"https://{FendaDorConfig.Settings.CloudWebsiteHost_v3}/Invite.ashx?t=invite-send");

                // Without the device's private key the circle ID cannot be signed, so the call
                // stops with an error message and no request is sent.
                if (FendaDorConfig.PrivateKey == null)
                {
                    Logging.LogSetErrorMessage(log, result, $"The local security configuration is invalid. Invite cannot be sent.");
                }
                else
                {
                    string xmlString = FendaDorConfig.PrivateKey;
                    // The 2048-bit key generated by the constructor is replaced by the one
                    // imported from XML; the signature is over the UTF-8 bytes of the circle ID
                    // using SHA-512 and travels base64-encoded in SignatureCheck, which must be
                    // set before the dto is serialized.
                    using (var rsa = new RSACryptoServiceProvider(2048))
                    {
                        var circleIdBytes = Encoding.UTF8.GetBytes(dto.CircleID);
                        rsa.FromXmlString(xmlString);
                        var signedBytes = rsa.SignData(circleIdBytes, CryptoConfig.MapNameToOID("SHA512"));
                        dto.SignatureCheck = Convert.ToBase64String(signedBytes);
                    }

                    var wrr = PaWebRequest.CallJsonUri(url, JsonConvert.SerializeObject(dto));
                    // The numbered log lines mark how far the send got before any failure.
                    log.Info("*1");
                    if (wrr.StatusCode == HttpStatusCode.OK)
                    {
                        // An OK status with an empty body leaves the initial result unchanged, so
                        // the caller gets the default result fields plus UnBlockUI.
                        if (!string.IsNullOrEmpty(wrr.Body))
                        {
                            log.Info("*2");
                            result = JsonConvert.DeserializeObject<dtoResult>(wrr.Body);
                            log.Info("*3");
                            if (result != null)
                            {
                                log.Info("*4");
                                result.StringData1 = dto.CircleName;
                                result.UnBlockUI = true;
                            }
                        }
                    }
                    else
                    {
                        result.MessageText = string.Format($"There was a problem sending the invite. Additional Information: {wrr.StatusCode} ");
                    }
                }
                log.Info("*5");
            }
            catch (Exception x)
            {
                log.Info("6");
                EH.StdLogException(log, x);
                result.MessageText = "There was a problem sending the invite.\r\n\r\n" + x.Message;
                result.Result = false;
                // A connection failure replaces the raw exception text with a message saying the
                // server could not be contacted; other errors keep the exception message appended.
                if (x is WebException && x.Message.ContainsInsensitive("unable to connect"))
                {
                    result.MessageText = "There was a problem sending the invite.\r\n\r\nThe invite server could not be contacted.";
                }
            }
            return result;
        }

        /// <summary>
        /// Asks the server to send the SMS for an existing invite, posting only the invite ID; the
        /// messages distinguish a non-OK status from an exception.
        /// </summary>
        public static dtoResult SendSMS(string inviteID)
        {
            dtoResult result = new dtoResult();
            try
            {
                log.InfoFormat("{0} inviteID:{1}", new System.Diagnostics.StackFrame().GetMethod().Name, inviteID);

                var url = string.Format($"https://{FendaDorConfig.Settings.CloudWebsiteHost_v3}/Invite.ashx?t=sms-send");

                dtoInvite dto = new dtoInvite { InviteID = inviteID };
                var wrr = PaWebRequest.CallJsonUri(url, JsonConvert.SerializeObject(dto));
                if (wrr.StatusCode == HttpStatusCode.OK)
                {
                    result = JsonConvert.DeserializeObject<dtoResult>(wrr.Body);
                }
                else
                {
                    result.MessageText = string.Format($"There was a problem sending the invite. Additional Information: {wrr.StatusCode} ");
                }
            }
            catch (Exception x)
            {
                result.MessageText = string.Format($"There was a problem sending the SMS. Additional Information: {x.Message} ");
                EH.StdLogException(log, x, ReflectionHelper.PrintNameVal(() => inviteID, false));
            }
            return result;
        }


        /// <summary>
        /// Requests the phone-number hint stored for an invite.
        /// </summary>
        public static dtoResult GetPhoneNumberHint(string inviteID)
        {
            dtoResult result = new dtoResult();
            try
            {
                log.InfoFormat("{0} {1}", new System.Diagnostics.StackFrame().GetMethod().Name, ReflectionHelper.PrintNameVal(() => inviteID, false));

                var url = string.Format($"https://{FendaDorConfig.Settings.CloudWebsiteHost_v3}/Invite.ashx?t=invite-phone-hint");

                // Normalizes the ID before sending, for example "ab c12" becomes "ABC12"; the log
                // line above records it as typed.
                inviteID = inviteID.ToUpper().Replace(" ", "");

                dtoInvite dto = new dtoInvite { InviteID = inviteID };
                var wrr = PaWebRequest.CallJsonUri(url, JsonConvert.SerializeObject(dto));
                if (wrr.StatusCode == HttpStatusCode.OK)
                {
                    result = JsonConvert.DeserializeObject<dtoResult>(wrr.Body);
                }
                else
                {
                    result.MessageText = string.Format($"invite-phone-hint\r\n\r\nAdditional Information: {wrr.StatusCode} ");
                }
            }
            catch (Exception x)
            {
                result.MessageText = string.Format($"invite-phone-hint\r\n\r\nAdditional Information: {x.Message} ");
                EH.StdLogException(log, x, ReflectionHelper.PrintNameVal(() => inviteID, false));
            }
            return result;
        }
    }
}
