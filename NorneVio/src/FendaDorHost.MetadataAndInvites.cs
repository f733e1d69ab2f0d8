/*
 * Adds metadata, message, unread-tracking, support-ticket and invite operations to FendaDorHost.
 * Metadata such as tags and stars is written as an encrypted SetMetaData message whose JSON maps a
 * numeric type to a string, and is read back from PaSql rows filtered by MetaType. Invites live in
 * SoMgr.CircleSettingsContainer.InviteRegistry and are kept in step with the cloud through
 * SCU_UpdateCloudInviteRegistry and serialized dto requests whose replies are dtoResult JSON.
 * ProcessVerificationRequestsAndExternalObjectRequests drains the cloud's per-device queue. It
 * checks add-device auth codes against that registry and hands other items to OnExternalObject.
 */
using prot3g;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace NorneVio
{
    public partial class FendaDorHost
    {
        /// <summary>
        /// Pass-through to PaSql; the timer and subtype filter are handed on unchanged.
        /// </summary>
        public List<MessageWithUserID> GetMessagesWithUserIdForHost(ElapsedTimer et, List<MessageSubTypes> msgSubTypes)
        {
            return PaSql.GetMessagesWithUserIdForHost(et, msgSubTypes);
        }

        /// <summary>
        /// Pass-through to the PaSql lookup by message ID.
        /// </summary>
        public MessageWithUserID GetMessageByMsgId(string msgId)
        {
            return PaSql.GetMessageByMsgId(msgId);
        }

        /// <summary>
        /// Returns the metadata rows for one object; the getters below each pick the first row of
        /// one MetaType.
        /// </summary>
        public List<PaSqlObjectMetaTable> GetMetadata(string context)
        {
            return PaSql.GetMetadata(context);
        }

        /// <summary>
        /// Tags are stored under metadata type 1 as one pipe-joined string and sent as an encrypted
        /// SetMetaData message for the topic. For example, tags "red" and "blue" serialize to
        /// {"1":"red|blue"}. A tag that itself contains '|' comes back from GetTags as two tags.
        /// </summary>
        public MessageWithUserID SetTags(string topicID, string objectId, string[] tags)
        {
            var metadata = new Dictionary<int, string>();
            metadata[1] = string.Join("|", tags);
            return SaveMessageSendEncrypted(MessageTypes.SetMetaData, MessageSubTypes.MetaDataMsg, "", topicID, objectId, "", "",
                                                        JsonConvert.SerializeObject(metadata), true);
        }

        /// <summary>
        /// Reads the first type-1 row and splits it on '|'. No row or null data gives an empty
        /// list, while an empty stored string gives a list holding one empty tag.
        /// </summary>
        public List<string> GetTags(string objectId)
        {
            var metadata = GetMetadata(objectId);
            var tagRow = metadata.Where(dr => dr.MetaType == 1).FirstOrDefault();
            if (tagRow == null || tagRow.MetaData == null)
            {
                return new List<string>();
            }
            return tagRow.MetaData.Split('|').ToList();
        }

        /// <summary>
        /// Same encoding as SetTags, but under metadata type 3, which GetUserTags reads.
        /// </summary>
        public MessageWithUserID SetUserTags(string topicID, string objectId, string[] tags)
        {
            var metadata = new Dictionary<int, string>();
            metadata[3] = string.Join("|", tags);
            return SaveMessageSendEncrypted(MessageTypes.SetMetaData, MessageSubTypes.MetaDataMsg, "", topicID, objectId, "", "",
                                                        JsonConvert.SerializeObject(metadata), true);
        }

        public List<string> GetUserTags(string objectId)
        {
            var metadata = GetMetadata(objectId);
            var tagRow = metadata.Where(dr => dr.MetaType == 3).FirstOrDefault();
            if (tagRow == null || tagRow.MetaData == null)
            {
                return new List<string>();
            }
            return tagRow.MetaData.Split('|').ToList();
        }

        /// <summary>
        /// Stars go under type 2 as a decimal string; for example, a level of 4 becomes {"2":"4"}.
        /// </summary>
        public MessageWithUserID SetStars(string topicID, string objectId, int iStarLevel)
        {
            var metadata = new Dictionary<int, string>();
            metadata[2] = iStarLevel.ToString();
            return SaveMessageSendEncrypted(MessageTypes.SetMetaData, MessageSubTypes.MetaDataMsg, "", topicID, objectId, "", "",
                                                        JsonConvert.SerializeObject(metadata), true);
        }

        /// <summary>
        /// No row or null data yields 0; a stored value that is not an integer makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public int GetStars(string objectId)
        {
            var metadata = GetMetadata(objectId);
            var starRow = metadata.Where(dr => dr.MetaType == 2).FirstOrDefault();
            if (starRow == null || starRow.MetaData == null)
            {
                return 0;
            }
            return Convert.ToInt32(starRow.MetaData);
        }

        /// <summary>
        /// Type 4 counterpart of SetStars, read back by GetUserStars.
        /// </summary>
        public MessageWithUserID SetUserStars(string topicID, string objectId, int iStarLevel)
        {
            var metadata = new Dictionary<int, string>();
            metadata[4] = iStarLevel.ToString();
            return SaveMessageSendEncrypted(MessageTypes.SetMetaData, MessageSubTypes.MetaDataMsg, "", topicID, objectId, "", "",
                                                        JsonConvert.SerializeObject(metadata), true);
        }

        public int GetUserStars(string objectId)
        {
            var metadata = GetMetadata(objectId);
            if (metadata == null)
            {
                return 0;
            }
            var starRow = metadata.Where(dr => dr.MetaType == 4).FirstOrDefault();
            if (starRow == null || starRow.MetaData == null)
            {
                return 0;
            }
            return Convert.ToInt32(starRow.MetaData);
        }

        /// <summary>
        /// Appends a message to the channel's pvm file through RobustFileReaderWriter, then queues
        /// that file for the Lucene search index. The SavedMessage is returned even if the append
        /// failed. In that case savedPath stays empty and the empty path is still queued for
        /// indexing.
        /// </summary>
        public SavedMessage SaveMessage(DateTime dt, MessageTypes msgType, MessageSubTypes msgSubType, string channelID,
                                        string objectPath, string context, string markupText, string base64Data, string additionalDataJson = "")
        {
            var savedPath = string.Empty;

            // 1. Save the message to disk
            SavedMessage sm = new SavedMessage(dt, msgType, msgSubType, channelID, objectPath, context, markupText, base64Data, additionalDataJson);
            // The writer is disposed before the index work item is queued.
            using (var rw = new RobustFileReaderWriter())
            {
                if (rw.AppendSavedMessage(this, channelID, sm))
                {
                    savedPath = rw.GetPvmFilePath();
                }
                else
                {
                    EH.StdLog(@"Could not save message to file!", log,
                           PALogLevel.Error,
                           null, true,
                           null, ReflectionHelper.PrintNameVal(() => channelID),
                           ReflectionHelper.PrintNameVal(() => msgType),
                           ReflectionHelper.PrintNameVal(() => objectPath),
                           ReflectionHelper.PrintNameVal(() => context),
                           ReflectionHelper.PrintNameVal(() => markupText)
                        );
                }
            }

            PaSearchGlobal.Instance.LuceneIndex.EnqueueWorkItem(this, savedPath, string.Empty, @"", @"");
            return sm;
        }

        /// <summary>
        /// Sends a support request to the back end and returns its dtoResult. The current master
        /// profile's display name and email are attached, each replaced by "Not set" when empty and
        /// left empty when there is no profile, along with recent Info-level log entries. On any
        /// exception the result carries a "Could not send ticket" message and Result is not set.
        /// </summary>
        public dtoResult SendTicket(dtoCustomerCommunication.CustomerCommunicationTypes iTicketType, string ticketSubType, string ticketBody)
        {
            dtoResult dtoReceived = new dtoResult();
            MasterProfileSettings mp;

            string clientUsername = String.Empty;
            string clientEmail = String.Empty;

            // Retrieve Master profile for user to populate circleTicket for the support ticket
            try
            {
                mp = PeerCache.GetMasterProfileCurrentUser();

                if (mp != null)
                {
                    clientUsername = string.IsNullOrEmpty(mp.MasterProfileDisplayName) ? "Not set" : mp.MasterProfileDisplayName;
                    clientEmail = string.IsNullOrEmpty(mp.MasterProfileEmail) ? "Not set" : mp.MasterProfileEmail;
                }

                dtoCustomerCommunication ticketToSend = new dtoCustomerCommunication();
                ticketToSend.CommMessageType = iTicketType;
                ticketToSend.CommSubType = ticketSubType;
                ticketToSend.CustomerID = this.CustomerID;
                ticketToSend.CircleID = this.AppID;
                ticketToSend.ClientUsername = clientUsername;
                ticketToSend.ClientUserID = FendaDorConfig.DeviceProfileID;
                ticketToSend.ClientEmail = clientEmail;
                ticketToSend.CustomerMessage = ticketBody;
                ticketToSend.RecentLogEntries = log.GetMostRecentEntriesForLogLevel(2097152,
                                                                                        PALogLevel.Info);
                var ticketSerializedRequest = JsonConvert.SerializeObject(ticketToSend, Formatting.None);
               // Only the logged copy is truncated to 4096 characters with a marker in the middle;
               // the request actually sent is complete.
               log.Info(String.Format("{0} BEGIN {1} {2} {3}", EH.MethodName("SendTicket"), iTicketType, "\r\n",
                    StringExtension.TruncateWithMessageInMiddle(ticketSerializedRequest, 4096, "[truncated]")));


                var ticketSerializedResponse = ClientShared.Instance.m_webService.DoWebStuff(AppID, JsonConvert.SerializeObject(ticketToSend));

                // Process result from communicating the customer support request to back-end
                dtoReceived = JsonConvert.DeserializeObject<dtoResult>(ticketSerializedResponse) ?? new dtoResult();
                // A null deserialization, such as from an empty reply, was replaced by an empty
                // dtoResult above, so this log line and the return never see null.
                log.Info(String.Format("{0} END {1} {2}", EH.MethodName("SendTicket"), dtoReceived.Result, dtoReceived.MessageText));
            }

            catch (Exception e)
            {
                dtoReceived.MessageText = @"Could not send ticket: " + e.Message + " ";
                EH.StdLogException(log, e, ReflectionHelper.PrintNameVal(() => iTicketType),
                                   ReflectionHelper.PrintNameVal(() => ticketBody));
            }

            return dtoReceived;
        }

        /// <summary>
        /// Returns 0 when there is no unread tracker or when it throws.
        /// </summary>
        public int GetUnreadCountForCircle()
        {
            int unAcknowledged = 0;
            try
            {
                if (m_unread != null)
                {
                    unAcknowledged = m_unread.GetUnreadCountForCircle();
                }
            }
            catch (Exception e)
            {
                EH.StdLogException(log, e);
            }
            return unAcknowledged;
        }

        /// <summary>
        /// Records that a scope was read up to lastReadTime, and only ever moves the stored time
        /// forward. If the stored time is T, a call with T minus 30 minutes changes nothing, while
        /// T plus 15 minutes replaces it. FileUpdated is raised for any non-empty scope ID, whether
        /// or not the time moved, and even without an unread tracker.
        /// </summary>
        public void SetLastReadTime(string scopeID, DateTime lastReadTime, MessageSubTypes scopeSubType)
        {
            try
            {
                if(PaSql == null)
                {
                    // This is a reasonable situation when the app is starting up and touching DOMs. Simply sleep and try again.
                    // In worse case, let the user Sync again
                    Task.Factory.StartNew(() =>
                    {
                        // Runs again on a background task after the wait. If SleepSafe returns
                        // false the update is dropped, and if PaSql is still null the retry
                        // schedules another one.
                        if (ClientShared.SleepSafe(SLEEP_MS_WAITING_FOR_PASQL))
                        {
                            this.SetLastReadTime(scopeID, lastReadTime, scopeSubType);
                        }
                    });
                    return;
                }

                // Empty scope IDs are ignored entirely, without raising FileUpdated.
                if (scopeID.NotNullEmpty())
                {
                    if (this.m_unread != null)
                    {
                        var previousReadTime = m_unread.GetLastReadTime(scopeID);

                        if (lastReadTime > previousReadTime)
                        {
                            m_unread.SetLastReadTime(scopeID, lastReadTime, scopeSubType);
                        }
                    }

                    var fileUpdatedEventArgs = new FileUpdatedEventArgs() { AppID = this.AppID };
                    FileUpdated?.Invoke(this, fileUpdatedEventArgs);
                }
            }
            catch (Exception e)
            {
                EH.StdLogException(log, e,
                                    ReflectionHelper.PrintNameVal(()=>lastReadTime),
                                    ReflectionHelper.PrintNameVal(()=>scopeID));
            }
        }

        /// <summary>
        /// Snapshot of unread counts keyed by scope ID; if two entries share a scope ID, the later
        /// one wins. Empty when there is no tracker.
        /// </summary>
        public Dictionary<string, UnreadCount> GetUnreadStats()
        {
            var whatIsUnread = new Dictionary<string, UnreadCount>();
            if (m_unread != null)
            {
                foreach (var v in m_unread.UnreadCounts)
                {
                    whatIsUnread[v.ScopeID] = v;
                }
            }
            return whatIsUnread;
        }

        /// <summary>
        /// Asks the cloud about each pending invite and, for those reported as finished or unknown,
        /// updates the registry through SCU_UpdateCloudInviteRegistry. Runs only when the device
        /// looks online.
        /// </summary>
        public void CleanupInvalidInvites()
        {
            try
            {
                using (MethodLoggerX.Log(PALogLevel.Debug))
                {
                    if (!OnlineStatusOracle.Instance.IsDeviceLikelyOnline()) return;

                    var invitesToCheck = GetPendingInvites();

                    // Clean up HangingPendingInvite
                    foreach (var inv in GetPendingInvites())
                    {

                        // Ask the cloud if it knows
                        var getInviteRequest = new dtoGetInviteDetails
                        {
                            inviteID = inv.InviteID
                        };
                        var serializedRequest = JsonConvert.SerializeObject(getInviteRequest);
                        var serializedResponse = ClientShared.Instance.m_webService.DoWebStuff(
                           "unknown",
                           serializedRequest);
                        dtoResult response = JsonConvert.DeserializeObject<dtoResult>(serializedResponse);
                        var isInviteCompleteOnServer = false;
                        // The empty-response test comes first so that a null deserialization
                        // result is never dereferenced. An empty reply or a failed result counts
                        // as completed, so invites the server no longer knows are cleaned up too.
                        if (String.IsNullOrEmpty(serializedResponse) || !response.Result)
                        {
                            isInviteCompleteOnServer = true;
                        }
                        else
                        {
                            // On success the invite itself comes back as JSON in StringData1.
                            var inviteAtServer = JsonConvert.DeserializeObject<dtoInvite>(response.StringData1);
                            isInviteCompleteOnServer = inviteAtServer.Completed;
                        }

                        if (isInviteCompleteOnServer)
                        {
                            dtoResult dtoStatus = new dtoResult();
                            // Each invite is updated separately; a failed update is logged and the
                            // loop moves on to the next invite.
                            SoMgr.SCU_UpdateCloudInviteRegistry(
                                inv, true,
                                ref dtoStatus);
                            if (dtoStatus.Result)
                            {
                                OnlineStatusOracle.Instance.NetCallReportSuccess(true);
                            }
                            else
                            {
                                log.ErrorFormat("{0} failed SCU_UpdateCloudInviteRegistry -> {1}", EH.MethodName("CleanupInvalidInvites"), dtoStatus.MessageText);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
             {
                // An exception ends the whole pass, so unchecked invites wait for the next call.
                // Transient exceptions only report the device as offline and are not logged.
                if (e.IsTransientException())
                {
                    OnlineStatusOracle.Instance.NetCallReportSuccess(false);
                }
                else
                {
                    EH.StdLogException(log, e);
                }
            }

        }

        /// <summary>
        /// Return list of invites that match the following criteria:
        /// 1. Invites that are not yet completed and have no masterID
        /// 2. Add device invites from this device that are not yet completed and whose auth code can be decrypted
        /// </summary>
        /// <returns> A filtered list of pending invites</returns>
        public List<dtoInvite> GetPendingInvites()
        {
            // If an exception occurs later, this list is returned as far as it was filled.
            List<dtoInvite> pendingInvites = new List<dtoInvite>();

            try
            {
                // First, get pending from us to them. (preregistration)
                var preregistrationInvites = this.SoMgr.CircleSettingsContainer.InviteRegistry
                                      .Where(qry => (!qry.Completed && string.IsNullOrEmpty(qry.MasterID)))
                                      .ToList();
                pendingInvites.AddRange(preregistrationInvites);


                // Add pending invites from our device to master device (Add Devices)
                // We need to Decrypt the authcode of the masteremail's device encrypted so we can display it
                var badDecryption = new List<dtoInvite>();
                // Add-device invites are the uncompleted ones this device created (InviterID is
                // its profile ID) that carry a MasterID.
                var masterdevicependinginvites = this.SoMgr.CircleSettingsContainer.InviteRegistry
                                      .Where(qry => (!qry.Completed && qry.InviterID == FendaDorConfig.DeviceProfileID && !string.IsNullOrEmpty(qry.MasterID)))
                                      .ToList();

                foreach (var inv in masterdevicependinginvites)
                {
                    string plainText;
                    if (!string.IsNullOrEmpty(inv.AuthCodeEncrypted)
                       && EncryptionCore.DecryptRSA(FendaDorConfig.PrivateKey,
                                                    inv.AuthCodeEncrypted, out plainText))
                    {
                        // The decrypted code is written onto the invite object taken from the
                        // registry.
                        inv.AuthCode = plainText;
                    } else
                    {
                        log.Warn("Unable to decrypt the add device auth code");
                        badDecryption.Add(inv);                        
                    }
                }
                // Undecryptable invites are removed after the loop, because removing from the list
                // while enumerating it would throw.
                foreach(var inv in badDecryption)  masterdevicependinginvites.Remove(inv);

                pendingInvites.AddRange(masterdevicependinginvites);

                // Show them in reverse chronological order
                pendingInvites = pendingInvites.OrderByDescending(qry => qry.DateCreatedUTC).ToList();

                return pendingInvites;
            }
            catch (Exception e)
            {
                if (!e.IsTransientException()) EH.StdLogException(log, e, ReflectionHelper.PrintNameVal(() => this.AppID));
            }
            return pendingInvites;
        }

        /// <summary>
        /// Resends a still-pending invite found by case-insensitive ID, optionally changing its
        /// email address first. It returns the outcome as JSON with flags to unblock the UI and
        /// always show the message, plus a script call for the circle settings dialog. An unknown
        /// or completed ID yields an error message.
        /// </summary>
        public string ResendInvite(string inviteID, string emailAddress)
        {
            dtoResult invitestatus = new dtoResult();

            var invite = this.SoMgr.CircleSettingsContainer.InviteRegistry
                .Where(qry => qry.InviteID.EqualsInsensitive(inviteID) && !qry.Completed)
                .FirstOrDefault();

            if (invite == null)
                Logging.LogSetErrorMessage(log, invitestatus, "Could not find pending invite for ID {0}", inviteID);
            else
            {
                if (!emailAddress.IsNullEmpty())
                {
                    // The new address is set on the invite before sending, whatever the send's
                    // outcome.
                    invite.EmailAddress = emailAddress;
                }
                invitestatus = InviteClient.SendInvite(invite);
                if (invitestatus.Result)
                {
                    invitestatus.MessageText = string.Format("The invite has been resent to '{0}'.", invite.EmailAddress);
                }
            }
            invitestatus.UnBlockUI = true;
            invitestatus.AlwaysShowMessage = true;
            invitestatus.ExecuteFunction = @"circleSettingDialog.showDialogCircleSetting('members');";
            return JsonConvert.SerializeObject(invitestatus);
        }

        /// <summary>
        /// Revokes a pending invite by passing it to SCU_UpdateCloudInviteRegistry with the same
        /// true flag that CleanupInvalidInvites uses for finished invites. The success message
        /// names the invitee by email, or by name when the email is empty. Completed or unknown IDs
        /// yield an error message, and exceptions become one.
        /// </summary>
        public dtoResult RevokeInviteDto(string inviteID)
        {
            dtoResult invitestatus = new dtoResult();

            try
            {
                var invite = this.SoMgr.CircleSettingsContainer.InviteRegistry
                    .Where(qry => qry.InviteID.EqualsInsensitive(inviteID) && !qry.Completed)
                    .FirstOrDefault();

                if (invite == null)
                    Logging.LogSetErrorMessage(log, invitestatus, "Could not find pending invite for ID {0}", inviteID);
                else
                {
                    SoMgr.SCU_UpdateCloudInviteRegistry(
                        invite, true, ref invitestatus);

                    if (invitestatus.Result)
                    {
                        var impacted = invite.EmailAddress;
                        if (impacted.IsNullEmpty())
                        {
                            impacted = invite.InviteeName;
                        }
                        invitestatus.MessageText = string.Format("The invite for '{0}' has been revoked.", impacted);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogExceptionSetErrorMessage(log, invitestatus, ex,
                                                    "Failure revoking invite/ ID:{0}", inviteID);
            }
            return invitestatus;
        }

        /// <summary>
        /// UI wrapper: RevokeInviteDto's result serialized with display flags and a script call for
        /// the member page.
        /// </summary>
        public string RevokeInvite(string inviteID)
        {
            dtoResult invitestatus = RevokeInviteDto(inviteID);
            invitestatus.UnBlockUI = true;
            invitestatus.AlwaysShowMessage = true;
            invitestatus.ExecuteFunction = @"circleSettingDialog.showCircleMemberPage();";
            return JsonConvert.SerializeObject(invitestatus);
        }

        /// <summary>
        /// Creates and sends an invite. A missing auth code is generated, then its hash and an RSA
        /// encryption with this device's public key are attached, and a server-issued invite ID not
        /// already in the registry is obtained. With the profile filled in and an expiry fetched,
        /// the invite is registered in the cloud, sent through WebService.SendInvite, and texted
        /// when applicable. The returned dtoResult carries the invite, with its plaintext auth code
        /// restored, in StringData1 and ObjectData2.
        /// </summary>
        public dtoResult SendInvite(dtoInvite invite)
        {
            if (invite.AuthCode.IsNullEmpty()) invite.AuthCode = IdGenerator.GetInviteId(4);
            // The hash is taken over the upper-cased code, and
            // ProcessVerificationRequestsAndExternalObjectRequests upper-cases the decrypted code
            // before hashing, so 'ab12' and 'AB12' match alike.
            invite.AuthCodeHash = EncryptionCore.GenSHA256(invite.AuthCode.ToUpper());

            invite.AuthCodeEncrypted = EncryptionCore.EncryptRSA(FendaDorConfig.PublicKey, invite.AuthCode);


            // Kept so the plaintext can be put back after it is blanked for the cloud below.
            var savedAuthCode = invite.AuthCode;

            if (invite.MasterID.NotNullEmpty())
            {
                // This is an invitation for master to add device
                // We don't send the authcode in plaintext to the cloud
                // Null out the credential
                invite.AuthCode = string.Empty;
                invite.UserID = FendaDorConfig.Settings.UserID;
            }


            // Bounds the ID loop: collisions with counts 0 to 500 retry, so the 502nd collision
            // breaks out and the colliding ID is kept.
            int ixTimeoutAvoid = 0;
            while (true)
            {
                // An ID is requested from the server only when none is set, so a caller-supplied
                // ID that does not collide is kept as is.
                if (invite.InviteID.IsNullEmpty())
                {
                    dtoGenerateInvite invgen = new dtoGenerateInvite();
                    var serializedResponse = WebService.DoWebStuff(AppID,
                                                        JsonConvert.SerializeObject(invgen)
                                                        );
                    dtoResult idgenresult = JsonConvert.DeserializeObject<dtoResult>(serializedResponse);
                    invite.InviteID = idgenresult.StringData1;
                }

                var invitefound = this.SoMgr.CircleSettingsContainer.InviteRegistry.Where(qry => qry.InviteID == invite.InviteID).FirstOrDefault();

                if (invitefound == null)
                {
                    break;
                }

                if (ixTimeoutAvoid++ > 500)
                {
                    EH.StdLog("Sanity check exceeded on InviteID generate", log,
                                    PALogLevel.Error);
                    break;
                }
                // Clearing the ID forces a fresh server request on the next pass.
                invite.InviteID = string.Empty;
            }

            dtoResult inviteDto = new dtoResult();

            // Without a master profile nothing is registered or sent, and only the configuration
            // error message is returned.
            var currentProfile = this.PeerCache.GetMasterProfileCurrentUser();

            if (currentProfile != null)
            {
                invite.Inviter = currentProfile.MasterProfileDisplayName;
                invite.InviterEmail = currentProfile.MasterProfileEmail;
                invite.InviterPhone = currentProfile.MasterProfilePhone;
                invite.InviterID = FendaDorConfig.DeviceProfileID;
                invite.CustomerID = this.CustomerID;
                invite.DateCreatedUTC = G.TimeFix.UtcNow;

                if (FetchExpirationDate(invite))
                {
                    // The invite is stored in the cloud registry first, with the false flag, and
                    // it is sent to the invitee only if that succeeds.
                    SoMgr.SCU_UpdateCloudInviteRegistry(invite, false, ref inviteDto);

                    if (inviteDto.Result)
                    {
                        // Without an SMS number the auth code is blanked before the invite is
                        // sent, so the plaintext goes out only when it will be texted.
                        if (invite.SMSNumber.IsNullEmpty())
                        {
                            invite.AuthCode = string.Empty;
                        }
                        var invitestatus = WebService.SendInvite(JsonConvert.SerializeObject(invite));

                        // Restores the plaintext code blanked either for add-device invites or for
                        // invites without an SMS number.
                        invite.AuthCode = savedAuthCode;
                        inviteDto.StringData1 = JsonConvert.SerializeObject(invite);
                        inviteDto.ObjectData2 = invite;
                    }
                    else
                    {
                        inviteDto.MessageText = "Unable to complete operation. Are you online?";
                    }
                }
                else
                {
                    inviteDto.MessageText = @"Unable to complete operation. Are you online?";
                }
            }
            else
            {

                //profile settings was null!
                inviteDto.MessageText = @"Fatal configuration error, could not get Profile.";
            }

            inviteDto.UnBlockUI = true;

            // An SMS goes out only for a successful ordinary invite (no MasterID) that has both an
            // auth code and an SMS number; add-device invites never trigger it.
            if (inviteDto.Result && invite.MasterID.IsNullEmpty() && !string.IsNullOrEmpty(invite.AuthCode) && !(string.IsNullOrEmpty(invite.SMSNumber)))
            {
                WebService.SendSMS(invite.InviteID);
            }

            return inviteDto;
        }

        /// <summary>
        /// Asks the server for the invite lifetime in minutes and sets DateExpiresUTC from
        /// DateCreatedUTC, so DateCreatedUTC must already be set. The value 60*24*7 = 10080
        /// minutes, seven days, is passed to ConvertSafe as the fallback. For example, a reply of
        /// "1440" makes an invite created at noon expire at noon the next day. Returns false on any
        /// exception, such as a null reply leaving result null, and transient ones are not logged.
        /// </summary>
        private static bool FetchExpirationDate(dtoInvite invite)
        {
            bool retVal = false;
            try
            {
                var serialized = ClientShared.Instance.m_webService.DoWebStuff(
                            string.Empty,
                            JsonConvert.SerializeObject(new dtoGetExpiration())
                            );

                dtoResult result = JsonConvert.DeserializeObject<dtoResult>(serialized);
                var minutes = ConvertSafe.ToInt32(result.StringData1, 60 * 24 * 7); 
                invite.DateExpiresUTC = invite.DateCreatedUTC.AddMinutes(minutes);
                log.InfoFormat("{0} returning {1}", new StackFrame().GetMethod().Name, invite.DateExpiresUTC);
                retVal = true;
            }
            catch (Exception ex)
            {
                if (!ex.IsTransientException())  EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => invite));
            }
            return retVal;
        }

        /// <summary>
        /// Drains the cloud's verification queue for this device, one item per
        /// PullAuthVerificationRequest3 call. It stops when an auth code validates, or when the
        /// reply is empty, failed, or has nothing queued. Returns true only when
        /// ProcessAuthValidated reported a valid code. Items are either RequestAuthVerification
        /// requests, answered against the local invite registry, or external objects handed to
        /// OnExternalObject and then completed or aborted by lock token.
        /// </summary>
        public bool ProcessVerificationRequestsAndExternalObjectRequests()
        {
            bool authValidated = false;
            RequestAuthVerification rav = null;
            try
            {
                if (!OnlineStatusOracle.Instance.IsDeviceLikelyOnline()) return false;

                while (!authValidated)
                {
                    var serialized = string.Empty;

                    // ask the cloud: am i getting an ExternalObject or a validation request
                    ElapsedTimer et = new ElapsedTimer("PullAuthVerificationRequest2");
                    serialized = WebService.PullAuthVerificationRequest3(
                        CustomerID, AppID, FendaDorConfig.DeviceProfileID
                        );
                    et.ElapsedMs("WS call", 4000);
                    if (String.IsNullOrEmpty(serialized))
                    {
                        log.ErrorFormat("{0} got back an empty string",
                            new StackFrame().GetMethod().Name);
                        EH.StdLog("PullAuthVerificationRequest got back an empty string - investigate", log,
                                PALogLevel.Error);
                        return authValidated;
                    }

                    // Any non-empty reply is reported as a successful network call.
                    OnlineStatusOracle.Instance.NetCallReportSuccess(true);

                    dtoResult dtoPayload = JsonConvert.DeserializeObject<dtoResult>(serialized);
                    if (!dtoPayload.Result)
                    {
                        log.WarnFormat("{0} there was a problem in PullAuthVerificationRequest, check the server logs... {1}",
                            EH.MethodName("ProcessVerificationRequestsAndExternalObjectRequests"),
                            dtoPayload.MessageText);
                        return authValidated;
                    }

                    // We are back so soon without doing any work, set dtostatus back to success
                    if (dtoPayload.StringData1.IsNullEmpty())
                    {
                        // An empty StringData1 means nothing was queued; authValidated is still
                        // false here.
                        return authValidated;
                    }
                    // I have a device profile id to be validated. This request is for me
                    if (dtoPayload.StringData1 == "RequestAuthVerification")
                    {
                        if (dtoPayload.ObjectData1 != null)
                        {
                            // ObjectData1 arrives as a JObject from Json.NET and is converted to
                            // the typed request.
                            rav = ((JObject)dtoPayload.ObjectData1).ToObject<RequestAuthVerification>();

                            // Validate the authcode, by looking up the match in circle settings
                            dtoInvite authcoderecord = this.SoMgr.CircleSettingsContainer.InviteRegistry
                                .Where(qry => qry.InviteID.EqualsInsensitive(rav.InviteID))
                                .FirstOrDefault();

                            // Unknown invite: nothing is sent back to the server; the request only
                            // reaches AbandonSafe below.
                            if (authcoderecord == null)
                            {
                                log.WarnFormat("AbandonVerification for RequestAuthVerification because invite not found in CircleSettingsContainer.InviteRegistry {0}", rav.InviteID);
                            }
                            else
                            {
                                // Check the InviteRegistry: a completed invite must not keep the verification spinning
                                if (authcoderecord.Completed)
                                {
                                    log.WarnFormat("The invite {0} has already been completed. Marking this RAV complete", rav.InviteID);
                                    dtoCompleteVerifyAuthCode completeAuthCodeRequest = new dtoCompleteVerifyAuthCode
                                    {
                                        ravID = rav.ID,
                                        profileID = rav.DeviceProfileID,
                                        inviteID = rav.InviteID,
                                        lockToken = rav.LockToken,
                                        successful = false
                                    };
                                    // The request is completed with successful=false, and rav is
                                    // cleared afterwards so AbandonSafe below receives null for
                                    // it.
                                    WebService.DoWebStuff(AppID,
                                        JsonConvert.SerializeObject(completeAuthCodeRequest)
                                        );
                                    // completeAuthCodeResponse ignored

                                    rav = null;
                                }
                                else
                                {
                                    // By now we have confirmed that there is an invite (ie pending add device)
                                    // Attempt to decrypt and match the auth with the one recorded
                                    // We could have a circle without a private key... let it fail
                                    if (String.IsNullOrEmpty(this.CirclePrivateKey))
                                    {
                                        log.WarnFormat("CirclePrivateKey was empty, cannot {0} circleID {1}",
                                                       new StackFrame().GetMethod().Name, AppID);

                                    }
                                    else
                                    {
                                        var decryptedcode = string.Empty;
                                        if (EncryptionCore.DecryptRSA(this.CirclePrivateKey, rav.AuthCode, out decryptedcode))
                                        {
                                            string hashCodeRequest = EncryptionCore.GenSHA256(decryptedcode.ToUpper());
                                            // Accepts either a case-insensitive match on the
                                            // stored plaintext code, or a match between the
                                            // SHA-256 of the upper-cased decrypted code and
                                            // AuthCodeHash. The hash covers entries whose AuthCode
                                            // was blanked, so a stored hash made from 'AB12'
                                            // accepts a submitted 'ab12'.
                                            if( String.Compare (authcoderecord.AuthCode,decryptedcode,true)==0 
                                                || String.Compare( authcoderecord.AuthCodeHash, hashCodeRequest, true)==0 )
                                            {
                                                // ProcessAuthValidated takes rav by ref, so
                                                // AbandonSafe below sees whatever it leaves there.
                                                authValidated = ProcessAuthValidated(ref rav, authcoderecord);
                                            }
                                            else
                                            {
                                                log.WarnFormat("The auth code is invalid for inviteID {0} completing verification as FAILED", rav.InviteID);
                                                dtoCompleteVerifyAuthCode completeAuthCodeRequest = new dtoCompleteVerifyAuthCode
                                                {
                                                    ravID = rav.ID,
                                                    profileID = rav.DeviceProfileID,
                                                    inviteID = rav.InviteID,
                                                    lockToken = rav.LockToken,
                                                    successful = false
                                                };
                                                WebService.DoWebStuff(AppID,
                                                    JsonConvert.SerializeObject(completeAuthCodeRequest)
                                                    );
                                                // completeAuthCodeResponse ignored
                                            }
                                        }
                                    }
                                }
                            }


                            // Runs after every RequestAuthVerification path with whatever rav
                            // holds at this point, before the loop pulls the next item.
                            AbandonSafe(rav);
                        }

                    }

                    // Okay, there is an external object for me like new post/message/forum.
                    else
                    {
                        // The whole reply, not just ObjectData1, is deserialized as the
                        // ExternalObject.
                        ExternalObject extobj = JsonConvert.DeserializeObject<ExternalObject>(serialized);
                        // With no handler attached, the item's lock token is neither completed nor
                        // aborted here, and the loop goes on to the next pull.
                        if (OnExternalObject != null)
                        {
                            // A true handler result completes the lock token on the auth queue
                            // named for this circle and customer; false aborts it.
                            if (OnExternalObject(this.AppID, extobj))
                            {
                                dtoCompleteLockToken request = new dtoCompleteLockToken()
                                {
                                    AuthQueue = CircleNaming.GenerateAuthQueueName(this.AppID,this.CustomerID),
                                    LockToken = extobj.LockToken
                                };
                                WebService.DoWebStuff(AppID,
                                    JsonConvert.SerializeObject(request)
                                    );
                            }
                            else
                            {
                                dtoAbortLockToken request = new dtoAbortLockToken()
                                {
                                    AuthQueue = CircleNaming.GenerateAuthQueueName(this.AppID, this.CustomerID),
                                    LockToken = extobj.LockToken
                                };
                                WebService.DoWebStuff(AppID,
                                    JsonConvert.SerializeObject(request)
                                    );
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Every exception, transient or not, abandons the request in progress and reports
                // the network call as failed; only non-transient ones are logged.
                if (!ex.IsTransientException()) EH.StdLogException(log, ex);
                AbandonSafe(rav);
                OnlineStatusOracle.Instance.NetCallReportSuccess(false);
            }
            return authValidated;
        }
    }
}
