/*
 * Polls outstanding invite-join requests and, once the server reports the authentication
 * verification as done, turns each into a joined circle on this device. CheckPendingJobs walks the
 * saved InviteRequestJobs and stores each job's status and details from CheckJob. CheckJob queries
 * the verification status, fetches the circle keys and invite details, saves a new circle
 * configuration, writes the protected circle key files, then removes the job from settings and
 * deletes the invite on the server. Named mutexes keep concurrent polls and settings writers
 * apart, and failing to get one yields PENDING so the job is simply checked again.
 */
namespace NorneVio
{
    using prot3g;
    using System;
    using System.Linq;

    using MessagesPCL;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.IO;


    public class PendingInviteProcessor
    {
        private static IPALog m_log; private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }

        /// <summary>
        /// Runs one polling pass; if another thread already holds the mutex named after this class,
        /// the pass is skipped with a warning rather than waiting.
        /// </summary>
        internal void CheckPendingJobs()
        {
            using (var m = new PaMutex(this.GetType().Name, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
            {
                if (m.OwnsMutex)
                {
                    // A snapshot is iterated because CheckJob removes finished jobs from
                    // InviteRequestJobs, which would otherwise change the list while it is being
                    // enumerated.
                    var inviteJobs = FendaDorConfig.Settings.InviteRequestJobs.Select(qry => qry).ToList();
                    foreach (var job in inviteJobs)
                    {
                        string detailsText = string.Empty;
                        // Status and details are written onto the job object itself; a completed
                        // job is no longer in the saved list by then.
                        job.CurrentStatus = this.CheckJob(job, out detailsText);
                        job.Details = detailsText;
                    }
                }
                else
                {
                    log.WarnFormat("{0} cannot run, another thread is running it already.", new System.Diagnostics.StackFrame().GetMethod().Name);
                }
            }
        }

        /// <summary>
        /// Returns PENDING when the job should be polled again, SUCCESS once
        /// the group is joined or was already joined, and FAILED with detailsText set otherwise.
        /// Any exception becomes FAILED with the exception message.
        /// </summary>
        public RAVStatusType CheckJob(InviteRequestJob job, out string detailsText)
        {
            RAVStatusType ret = RAVStatusType.PENDING;
            detailsText = string.Empty;
            try
            {
                log.InfoFormat("Checking InviteRequestJob {0} ravID:{1}", job.InviteID, job.RequestAuthVerificationID);

                // A busy CheckJob mutex returns PENDING with empty details so the job is tried on
                // a later pass; returning inside the using block still releases the mutex.
                using (var m = new PaMutex(EH.MethodName("CheckJob"), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
                {
                    if (!m.OwnsMutex)
                    {
                        return RAVStatusType.PENDING;
                    }

                    string wsresult = ClientShared.Instance.m_webService.GetRAVStatus(job.RequestAuthVerificationID);
                    // The status payload arrives as a JObject in ObjectData1 and is converted to
                    // RAVStatus; a Result of false here means the status could not be fetched, not
                    // that verification failed.
                    dtoResult result = JsonConvert.DeserializeObject<dtoResult>(wsresult);
                    if (result.Result)
                    {
                        var ravStatus = ((JObject)result.ObjectData1).ToObject<RAVStatus>();
                        if (ravStatus.Result == RAVStatusType.PENDING)
                        {
                            return RAVStatusType.PENDING;
                        }
                        else if (ravStatus.Result == RAVStatusType.FAILED)
                        {
                            log.WarnFormat("{0} had a failure checking ravID {1} --> {2}", new System.Diagnostics.StackFrame().GetMethod().Name, job.RequestAuthVerificationID, ravStatus.Details);
                            ret = RAVStatusType.FAILED;
                            detailsText = ravStatus.Details;
                        }
                        else
                        {
                            // Any status other than PENDING or FAILED is taken as success and the
                            // join proceeds: first the circle keys, then the invite details, both
                            // through DoWebStuff.
                            dtoGetCircleKeys getCircleKeys = new dtoGetCircleKeys { inviteID = job.InviteID };
                            wsresult = ClientShared.Instance.m_webService.DoWebStuff("unknown", JsonConvert.SerializeObject(getCircleKeys));
                            var resultGetCircleKeyID = JsonConvert.DeserializeObject<dtoResult>(wsresult);
                            if (resultGetCircleKeyID.Result)
                            {
                                dtoGetInviteDetails getInviteDetail = new dtoGetInviteDetails { inviteID = job.InviteID };
                                wsresult = ClientShared.Instance.m_webService.DoWebStuff("unknown", JsonConvert.SerializeObject(getInviteDetail));
                                var resultGetInviteDetails = JsonConvert.DeserializeObject<dtoResult>(wsresult);
                                if (!resultGetInviteDetails.Result)
                                {
                                    detailsText = string.Format($"Unable to get invite details.  Invite:{job.InviteID}");
                                    log.Error(detailsText);
                                    return RAVStatusType.FAILED;
                                }

                                // The invite details come as a JSON-encoded dtoInvite inside
                                // StringData1 of the result.
                                dtoInvite inviteDetails = JsonConvert.DeserializeObject<dtoInvite>(resultGetInviteDetails.StringData1);

                                string masterPFID = GetMasterIDFromInviteOrRAV(resultGetCircleKeyID, inviteDetails);

                                // StringData2 is decrypted below with this device's RSA private
                                // key and StringData3 using the AES path for this circle; a null
                                // StringData2 throws on Length and ends as FAILED in the catch.
                                string circleID = resultGetCircleKeyID.StringData1;
                                string keyRSAb64 = resultGetCircleKeyID.StringData2;
                                string encryptedPrivateKeyPairAESb64 = resultGetCircleKeyID.StringData3;

                                if (keyRSAb64.Length > 0)
                                {
                                    string myPrivateKeyXml = FendaDorConfig.PrivateKey;
                                    byte[] keyDecryptedRSA = EncryptionCore.DecryptRSAToBytes(myPrivateKeyXml, keyRSAb64);

                                    // The decrypted circle key is re-protected with the
                                    // IProtectData implementation named by
                                    // ClientShared.ProtectDataType before it is stored on disk.
                                    IProtectData pd = (IProtectData)Activator.CreateInstance(ClientShared.Instance.ProtectDataType);
                                    byte[] encryptedKey = pd.Protect(keyDecryptedRSA);
                                    // Circle IDs are compared case-insensitively; an
                                    // already-joined circle counts as SUCCESS and skips the config
                                    // and file writes, but the job is still removed and the invite
                                    // deleted below.
                                    var checkCircle = FendaDorConfig.Settings.ClientCircleInfo_z4.Where(qry => qry.CircleID.ToLower() == circleID.ToLower()).FirstOrDefault();
                                    if (checkCircle != null)
                                    {
                                        detailsText = "You have already joined the circle.";
                                        log.WarnFormat("{0} {1}", detailsText, circleID);
                                        ret = RAVStatusType.SUCCESS;
                                    }
                                    else
                                    {
                                        // NewAppId is set before the settings mutex is tried, so a
                                        // PENDING return from that point still leaves the circle
                                        // ID on the job.
                                        job.NewAppId = circleID;

                                        var config = new ClientCircleConfig
                                        {
                                            CircleID = circleID,
                                            // in new OneName world this should now be the "main auth device/pfid" - we'll start passing this around as MPFID
                                            MasterID = masterPFID,
                                            CustomerID = inviteDetails.CustomerID,
                                            DateCircleCreatedJoinedUTC = G.TimeFix.UtcNow,
                                            DeviceInRejoinMode = true
                                        };

                                        // Settings are changed and saved under the shared settings
                                        // mutex so that other writers do not interleave with the
                                        // add and save; without it the job is polled again later.
                                        using (var mset = new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                                        {
                                            if (!mset.OwnsMutex)
                                                return RAVStatusType.PENDING;
                                            // The invite's user ID replaces the device's saved
                                            // UserID when a master ID is present and the invite
                                            // carries one; otherwise only a warning is logged.
                                            if (masterPFID.NotNullEmpty())
                                            {
                                                if (inviteDetails.UserID.NotNullEmpty())
                                                {
                                                    FendaDorConfig.Settings.UserID = inviteDetails.UserID;
                                                }
                                                else
                                                {
                                                    log.Warn($"{new System.Diagnostics.StackFrame().GetMethod().Name} We got an add device without a userid in circle: {circleID}");
                                                }
                                            }
                                            FendaDorConfig.Settings.ClientCircleInfo_z4.Add(config);
                                            FendaDorConfig.Settings.Save();
                                        }

                                        // circle.aes holds the protected circle key in this
                                        // circle's private folder; it is written before the
                                        // circles are reloaded and before the key pair is
                                        // decrypted using the AES path for this circle.
                                        string privatePath = FendaDorConfig.FendaDorFolder(circleID);
                                        string localCircleFile = Path.Combine(privatePath, "circle.aes");

                                        File.WriteAllBytes(localCircleFile, encryptedKey);

                                        ClientShared.Instance.LoadCirclesFromConfiguration(true);
                                        log.InfoFormat("{0} added circle to config: {1}", new System.Diagnostics.StackFrame().GetMethod().Name, circleID);

                                        // SUCCESS is set before the key pair is written, but an
                                        // exception in the steps below still turns the result into
                                        // FAILED through the catch.
                                        ret = RAVStatusType.SUCCESS;

                                        var privateKeyPairClearXML = FendaDorEncryption.DecryptAESBase64ToString(FendaDorEncryption.GetCircleAESPathForCircleID(circleID),
                                            encryptedPrivateKeyPairAESb64,
                                            null);

                                        lock ("circle.pvk")
                                        {
                                            var localPrivateKeyPair = Path.Combine(privatePath, "circle.pvk");
                                            // The clear XML key pair is protected the same way as
                                            // the circle key and stored as circle.pvk next to
                                            // circle.aes.
                                            var encryptedPrivateKeyPair = pd.Protect(System.Text.Encoding.UTF8.GetBytes(privateKeyPairClearXML));
                                            lock ("circle.pvk")
                                            {
                                                File.WriteAllBytes(localPrivateKeyPair, encryptedPrivateKeyPair);
                                            }
                                        }
                                    }

                                    // Cleanup runs for both the newly joined and the already
                                    // joined case: the job is dropped by InviteID and the settings
                                    // saved, listeners are told the invite list changed, and the
                                    // server invite is deleted.
                                    FendaDorConfig.Settings.InviteRequestJobs.RemoveAll(qry => qry.InviteID == job.InviteID);
                                    FendaDorConfig.Settings.Save();

                                    ClientShared.Instance.OnInviteRequestChanged?.Invoke(this, null);

                                    ClientShared.Instance.m_webService.DeleteInvite(job.InviteID);
                                }
                                else
                                {
                                    // An empty circle key means nothing can be decrypted, so the
                                    // job fails with a details message naming the invite.
                                    log.ErrorFormat("{0} failed to GetCircleKey, it was blank for job.InviteID {1}", new System.Diagnostics.StackFrame().GetMethod().Name, job.InviteID);
                                    ret = RAVStatusType.FAILED;
                                    detailsText = string.Format($"Could not get circle details for this inviteID: {job.InviteID}");
                                }
                            }
                            else
                            {
                                ret = RAVStatusType.FAILED;
                                // The circle-keys call failed, so the server's own message becomes
                                // the details text.
                                detailsText = resultGetCircleKeyID.MessageText;
                            }
                        }
                    }
                    else
                    {
                        log.ErrorFormat("{0} failed to GetRAVStatus for job.InviteID {1}   {2}", new System.Diagnostics.StackFrame().GetMethod().Name, job.InviteID, result.MessageText);
                        ret = RAVStatusType.FAILED;
                        detailsText = "Could not get authentication status";
                    }
                }
            }
            catch (Exception x)
            {
                EH.StdLogException(log, x, ReflectionHelper.PrintNameVal(() => job.InviteID, false));
                ret = RAVStatusType.FAILED;
                detailsText = string.Format($"There was a problem checking authentication: {x.Message}");
            }
            return ret;
        }


        //
        // MPFID is our local name for the master guid for a user.  It allows us to tell
        // whether an invited device is in the right OneName domain.
        //
        private static string GetMasterIDFromInviteOrRAV(dtoResult resultGetCircleKeyID, dtoInvite inviteDetails)
        {
            string masterID;

            // Precedence for the master ID is the historical value from StringData4 of the
            // circle-keys result, then the invite's MasterID, and only when both are empty a new
            // GUID, so the returned value is never empty.
            string historicalMPFID = resultGetCircleKeyID.StringData4;
            if (historicalMPFID.NotNullEmpty())
            {
                masterID = historicalMPFID;
                log.InfoFormat("{0} using historicalMPFID {1}", new System.Diagnostics.StackFrame().GetMethod().Name, historicalMPFID);
            }
            else
            {
                masterID = inviteDetails.MasterID;
                if (string.IsNullOrEmpty(masterID))
                {
                    masterID = Guid.NewGuid().ToString();
                    log.InfoFormat("{0} using newly generated MPFID {1}", new System.Diagnostics.StackFrame().GetMethod().Name, masterID);
                }
                else
                {
                    log.InfoFormat("{0} using invite-specified MPFID {1}", new System.Diagnostics.StackFrame().GetMethod().Name, masterID);
                }
            }

            return masterID;
        }

        /// <summary>
        /// Reports whether a saved invite request job has this invite ID, compared
        /// case-insensitively; any exception is logged and reported as false.
        /// </summary>
        public bool IsValidWaitingInviteJob(string inviteID)
        {
            bool ret = false;
            try
            {
                var invite = FendaDorConfig.Settings.InviteRequestJobs.Where(qry => qry.InviteID.EqualsInsensitive(inviteID)).FirstOrDefault();
                if (invite != null)
                {
                    ret = true;
                }
            }
            catch (Exception x)
            {
                EH.StdLogException(log, x, ReflectionHelper.PrintNameVal(() => inviteID, false));
            }
            return ret;
        }
    }
}
