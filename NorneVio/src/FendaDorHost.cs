/*
 * Keeps each topic's AES key in step across devices and carries out the circle, topic and
 * membership changes of a host. A topic key is held per device as an RSA-encrypted copy in the
 * topic's DeviceAESKeys. EnsureTopicKeyForDevice queues a copy for a peer. EnsureChannelAESFiles
 * turns this device's copy into a locally protected topic.aes file.
 * TestForMissingAESKeysBroadcastIfNeeded asks peers for help through a throttler when a joined
 * topic lacks this device's copy. Changes go through SoMgr's SCU_ methods and are recorded by
 * TripleBlastRecordJsonMessage as encrypted messages, on a task the caller waits for; many methods
 * log exceptions and return null or a dtoResult.
 */
namespace NorneVio
{
    using prot3g;
    using MessagesPCL;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    public partial class FendaDorHost : IFendaDorHost
    {
        /// <summary>
        /// Queues a key grant for one device: if the topic has no encrypted key for deviceID
        /// (matched case-insensitively), aesByte is RSA-encrypted with the public key read from
        /// pubFile and a MEMBER_ADD DeviceKeysManage entry is appended to the caller's txnDataList.
        /// Nothing is sent or stored here. If the device already has a key, the list is left
        /// unchanged. Any failure, such as an unreadable pubFile, is logged with pubFile and
        /// deviceID and nothing is added. Calling it twice for the same missing device before the
        /// topic settings change adds two entries.
        /// </summary>
        internal static void EnsureTopicKeyForDevice(List<DeviceKeysManage> txnDataList, TopicMergedSettings cms, byte[] aesByte, string deviceID, string pubFile, MasterProfileSettings mpf)
        {
            try
            {
                string encryptedTopicKey = 
                cms.PublicSettings.DeviceAESKeys
                    .Where(qry => qry.Key.EqualsInsensitive(deviceID))
                    .Select(qry => qry.Value)
                    .FirstOrDefault();
                
                // An empty value is treated the same as no entry, so a device whose stored key is
                // blank gets a new grant.
                if (encryptedTopicKey.IsNullEmpty())
                {
                    /// get peer's public key from file
                    string pubKey = File.ReadAllText(pubFile);

                    // Only the encrypted form of the key goes into the entry; the plain aesByte is
                    // not stored in it.
                    string encryptedAESKey = EncryptionCore.EncryptRSA(pubKey, aesByte);

                    /// add txn adding AES key for peer
                    txnDataList.Add(new DeviceKeysManage()
                    {
                        Action = MemberManageAction.MEMBER_ADD,
                        TopicID = cms.ID,
                        DeviceID = deviceID,
                        EncryptedDeviceKey = encryptedAESKey,
                    });

                    // The null-conditional reads keep a missing Name or MasterProfileDisplayName
                    // from turning this log line into an exception.
                    log.InfoFormat("{0} added a txn for channel {1} ({2}) MPF:{3} deviceID {4}",
                        new StackFrame().GetMethod().Name,
                        cms?.PrivateSettings?.Name,
                        cms?.ID,
                        mpf?.MasterProfileDisplayName,
                        deviceID);                    
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<string>(() => pubFile),
                    ReflectionHelper.PrintNameVal<string>(() => deviceID),
                });
            }
        }

        /// <summary>
        /// in circle-based messaging we need to ensure we have an AES file
        /// for each topic that we are a member of - this method will
        /// process the topics list and create the AES files from the
        /// encrypted topic settings as needed
        /// </summary>
        internal void EnsureChannelAESFiles()
        {
            try
            {
                // The whole pass runs under a mutex keyed on AppID plus the method name, so two
                // callers for the same app do not write the same key files at once. If the mutex
                // isn't obtained within the medium wait, the pass does nothing and returns
                // quietly.
                using (MethodLoggerX.Log(""))
                {
                    using (var qryMutex = new PaMutex(string.Format("{0}-{1}", AppID, EH.MethodName("EnsureChannelAESFiles")), PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
                    {
                        if (qryMutex.OwnsMutex)
                        {
                            // A new protector is created from the configured ProtectDataType for
                            // each pass and is used to wrap every key written during that pass.
                            var prot = (IProtectData)Activator.CreateInstance(ClientShared.Instance.ProtectDataType);

                            // Only normal topics are scanned. A topic is skipped if its topic.aes
                            // file already exists, so an existing file is never rewritten here. It
                            // is also skipped if the topic holds no encrypted key for this device.
                            var peerTopicsSets = SoMgr.GetTopicsForTopicType(TopicType.NormalTopic, false);
                            foreach (var topic in peerTopicsSets)
                            {
                                // determine whether we have a the appropriate AES keys for this channel
                                string keyPath = Path.Combine(GetChannelOrCircleFolder(topic.ID), "topic.aes");
                                // The file's presence is the only check made, so a file that
                                // exists but holds a bad key is left in place.
                                if (!File.Exists(keyPath))
                                {
                                    if (topic.PublicSettings.DeviceAESKeys.ContainsKey(FendaDorConfig.DeviceProfileID))
                                    {
                                        /// found one - go ahead and create the encrypted (on the device) AES file on the local device
                                        if (topic.PrivateSettings != null)
                                            log.InfoFormat("{0} found a channel '{1}' ({2}) with no AES topic key on disk. Creating it from encrypted circle settings.", new StackFrame().GetMethod().Name, topic.PrivateSettings.Name, topic.ID);
                                        // Each device's copy is unwrapped with that device's RSA
                                        // private key. The result is the raw topic key, which is
                                        // then protected again for local storage.
                                        string encryptedTopicKey = topic.PublicSettings.DeviceAESKeys[FendaDorConfig.DeviceProfileID];
                                        byte[] aesBytes = EncryptionCore.DecryptRSAToBytes(FendaDorConfig.PrivateKey, encryptedTopicKey);
                                        // A failed decryption gives null. The topic is logged and
                                        // skipped, and the loop moves on to the next topic.
                                        if (aesBytes == null)
                                        {
                                            log.ErrorFormat("{0} decryption of Topic AES key failed -> {1}", new StackFrame().GetMethod().Name, encryptedTopicKey);
                                            continue;
                                        }
                                        // The key is stored only in its protected form. The plain
                                        // bytes go to disk only after passing through the
                                        // protector.
                                        byte[] onDeviceEncryptedAESBytes = prot.Protect(aesBytes);
                                        // The channel folder may not exist yet for a newly joined
                                        // topic, so it is created before the write.
                                        Paths.EnsureFolderExistsForFile(keyPath);
                                        File.WriteAllBytes(keyPath, onDeviceEncryptedAESBytes);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Because the try wraps the whole loop, an exception on one topic stops the pass
                // for all topics that follow it; they are handled on a later call.
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<string>(() => AppID),
                });
            }
        }

        /// <summary>
        /// Returns false when the topic ID is unknown to this host, so "not found" and "key
        /// present" look the same to the caller.
        /// </summary>
        public bool IsAESKeyMissingForTopic(string topicId)
        {
            bool isAesKeyMissing = false;

            TopicMergedSettings cms = GetMergedTopicByID(topicId);
            if (cms != null)
            {
                isAesKeyMissing = cms.IsTopicAESKeyMissingForDeviceId(FendaDorConfig.DeviceProfileID);
            }

            return isAesKeyMissing;
        }

        /// <summary>
        /// Checks every topic the user has joined and stops at the first one whose key is missing
        /// for this device. One missing key is enough, since a single broadcast covers all topics.
        /// The broadcast is not sent directly: it is requested from a throttler, which raises
        /// ActionRequested, and BroadcastAESKeyNotFoundAction then sends it.
        /// </summary>
        public void TestForMissingAESKeysBroadcastIfNeeded()
        {
            try
            {
                bool needToBroadcast = false;

                List<TopicMergedSettings> joinedTopics = GetTopicsUserIsJoinedTo();
                foreach (TopicMergedSettings cms in joinedTopics)
                {
                    if (cms.IsTopicAESKeyMissingForDeviceId(FendaDorConfig.DeviceProfileID))
                    {
                        log.InfoFormat("#2398 {0} found a missing DeviceAESKey for topic - will broadcast for help {1}", EH.MethodName("TestForMissingAESKeysBroadcastIfNeeded"), cms.PublicSettings.ID);
                        needToBroadcast = true;
                        break;
                    }
                }

                if (needToBroadcast)
                {
                    // The throttler is created and its handler attached only on first need. Later
                    // calls reuse the same instance, so the handler is attached once.
                    if (m_broadcastAESKeyNotFound == null)
                    {
                        m_broadcastAESKeyNotFound = new ActionThrottler(EH.MethodName("TestForMissingAESKeysBroadcastIfNeeded"), 20, 60);
                        m_broadcastAESKeyNotFound.ActionRequested += BroadcastAESKeyNotFoundAction;
                    }

                    m_broadcastAESKeyNotFound.RequestAction(false);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        /// <summary>
        /// Handler for the throttler's ActionRequested event. Exceptions from
        /// BroadcastAESKeyNotFound are logged and not passed back to the throttler.
        /// </summary>
        public void BroadcastAESKeyNotFoundAction(object sender, EventArgs e)
        {
            try
            {
                log.InfoFormat("#2398 {0} firing delayed action to request peer help", EH.MethodName("BroadcastAESKeyNotFoundAction"));
                BroadcastAESKeyNotFound();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        #region general utility
        /// <summary>
        /// Entry point for user-visible messages. The text first goes through the special-command
        /// check. If the check handles it, nothing is saved or sent: the end-user message is raised
        /// on OnSystemInternalInfoMessage and the method returns null. Otherwise the message is
        /// saved through SaveMessage and then sent encrypted. Null is also returned on any
        /// exception, so callers cannot tell a handled command from a failure by the return value
        /// alone.
        /// </summary>
        public MessageWithUserID SaveMessageSendEncrypted(MessageTypes msgType, MessageSubTypes msgSubType, string markup, string channelID, string context = "", string objectPath = "", string base64data = "", string addtlJsonDetails = "", bool processLocalBackendAlso = true)
        {
            MessageWithUserID mwui = null;
            try
            {
                SpecialCommandInfo specialCommandInfo = ProcessSpecialCommands(msgType, markup, this, channelID);

                if (specialCommandInfo.DidProcess)
                {
                    // nothing gets saved
                    OnSystemInternalInfoMessage?.Invoke(this, new SystemInfoMessageEventArgs() { AppID = AppID, SystemInternalInfoMessageText = specialCommandInfo.EndUserMessage });
                }
                else
                {
                    // it gets saved
                    SavedMessage sm = SaveMessage(G.TimeFix.UtcNow, msgType, msgSubType, channelID, objectPath, context, markup, base64data, addtlJsonDetails);
                    // processLocalBackendAlso defaults to true here, so the local backend normally
                    // handles the message as well as the send.
                    mwui = SendMessageEncrypted(sm, processLocalBackendAlso);
                }
            }
            catch (Exception ex)
            {
                mwui = null;
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<MessageTypes>(() => msgType),
                    ReflectionHelper.PrintNameVal<MessageSubTypes>(() => msgSubType),
                    ReflectionHelper.PrintNameVal<string>(() => markup),
                    ReflectionHelper.PrintNameVal<string>(() => channelID),
                    ReflectionHelper.PrintNameVal<string>(() => context),
                    ReflectionHelper.PrintNameVal<string>(() => objectPath),
                    ReflectionHelper.PrintNameVal<string>(() => base64data),
                    ReflectionHelper.PrintNameVal<string>(() => addtlJsonDetails),
                });
            }

            return mwui;
        }

        /// <summary>
        /// Unlike SaveMessageSendEncrypted, this skips the special-command check and the
        /// SaveMessage call. The SavedMessage is only built in memory and handed to
        /// SendMessageEncrypted. processLocalBackendAlso defaults to false here. Returns null on
        /// any exception.
        /// </summary>
        public MessageWithUserID SendTransientEncrypted(MessageTypes msgType, MessageSubTypes msgSubType, string markup, string channelID, string context, string objectPath, string base64data, string addtlJsonDetails, bool processLocalBackendAlso = false)
        {
            MessageWithUserID mwui = null;
            try
            {
                SavedMessage sm = new SavedMessage(G.TimeFix.UtcNow, msgType, msgSubType, channelID, objectPath, context, markup, base64data, addtlJsonDetails);
                mwui = SendMessageEncrypted(sm, processLocalBackendAlso);
            }
            catch (Exception ex)
            {
                mwui = null;
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<MessageTypes>(() => msgType),
                    ReflectionHelper.PrintNameVal<MessageSubTypes>(() => msgSubType),
                    ReflectionHelper.PrintNameVal<string>(() => markup),
                    ReflectionHelper.PrintNameVal<string>(() => channelID),
                    ReflectionHelper.PrintNameVal<string>(() => context),
                    ReflectionHelper.PrintNameVal<string>(() => objectPath),
                    ReflectionHelper.PrintNameVal<string>(() => base64data),
                    ReflectionHelper.PrintNameVal<string>(() => addtlJsonDetails),
                });
            }

            return mwui;
        }

        /// <summary>
        /// Only MarkupText messages can be special commands; any failure returns a blank
        /// result, which the caller treats as not processed, so the text is then saved as a normal
        /// message.
        /// </summary>
        private SpecialCommandInfo ProcessSpecialCommands(MessageTypes msgType, string markup, FendaDorHost host, string channelID)
        {
            // The blank default is what gets returned for non-MarkupText types and when the
            // command handler throws.
            SpecialCommandInfo ret = new SpecialCommandInfo();

            try
            {
                if (msgType == MessageTypes.MarkupText)
                {
                    ret = SpecialCommands.ProcessSpecialCommand(markup, host, channelID);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<string>(() => markup),
                    ReflectionHelper.PrintNameVal<MessageTypes>(() => msgType),
                });
            }

            return ret;
        }

        /// <summary>
        /// Records a change for other devices. The object is serialized to JSON and carried as the
        /// additional-details field of an otherwise empty message, with no channel and the
        /// DemandSpecificDevicesAsRecipients subtype. The message is saved, then sent encrypted.
        /// Exceptions are logged with the type and the JSON; the JSON is still empty if
        /// serialization itself threw.
        /// </summary>
        private void TripleBlastRecordJsonMessage(MessageTypes msgType, object dataToSerialize, bool processLocalBackend = true)
        {
            string additionalDataJson = string.Empty;
            try
            {
                var dt = G.TimeFix.UtcNow;
                additionalDataJson = JsonConvert.SerializeObject(dataToSerialize);
                // Markup, context, object path and base64 data are all empty, so the JSON in the
                // last argument is the only payload.
                SavedMessage sm = SaveMessage(dt, msgType, MessageSubTypes.DemandSpecificDevicesAsRecipients, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, additionalDataJson);
                MessageWithUserID mwui = SendMessageEncrypted(sm, processLocalBackend);
                log.InfoFormat("{0} sent message of type {1}", new StackFrame().GetMethod().Name, mwui.GetMsgTypeString());
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<MessageTypes>(() => msgType),
                    ReflectionHelper.PrintNameVal<string>(() => additionalDataJson),
                });
            }
        }

        #endregion
        #region notification messages

        /// <summary>
        /// Creates an event in General for a new screenshot
        /// </summary>
        public void CreateEventInGeneralForScreenshot()
        {
            try
            {
                // The empty second argument is the fallback name passed to the lookup.
                string userName = PaConverters.GetUserNameForDeviceProfileID(this, string.Empty);
                string message_text = string.Format("A screenshot was taken by @{0}.", userName);

                // This posts to the channel whose fixed ID CreateDefaultTopic assigns to the
                // default channel. The text passes through SaveMessageSendEncrypted, so it is
                // saved and sent like a typed message.
                SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.PaAuditEvents, message_text, "87654321-a314-4202-b959-c981a6bc3c24", string.Empty, string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        #endregion
        #region circle features & operations

        /// <summary>
        /// Creates a circle in four ordered steps. First the customer token is checked. Then a
        /// throwaway host is built to get the master profile ID and set up CloudFS. Next the new
        /// circle's cloud storage is provisioned into the SAS file under the new app folder.
        /// Finally the host is built again with that master ID, the circle settings are applied and
        /// recorded, and file sync is run. If the token check or provisioning fails, its dtoResult
        /// is returned unchanged and outHost stays null. outHost is set only when every step
        /// succeeds.
        /// </summary>
        public static dtoResult CreateNewCircle(string name, string desc, string deviceProfileID, string customerID, string customerToken, out FendaDorHost outHost, int iCircleType = (int)CircleTypeEnums.Standard)
        {
            outHost = null;
            dtoResult ret = new dtoResult();

            try
            {
                /// check for valid customer here because might get through
                /// because this is circle create, not circle 'settings' manage
                ret = ClientShared.Instance.CheckCustomerAuthToken(customerID, customerToken);
                if (ret.Result)
                {
                    /// passed, start creating circle
                    var newId = Guid.NewGuid().ToString();
                    // The app folder and SAS file path both come from the new circle ID, so
                    // provisioning writes into the folder of this circle only.
                    var appHome = FendaDorConfig.FendaDorFolder(newId);
                    var sasFile = Path.Combine(appHome, AzureBlobFileSystem.SAS_FILE_NAME);

                    var host = ClientShared.Instance.CreateNewHost(customerID, customerToken, newId, false, string.Empty);
                    // The master ID from the first host is carried into the second CreateNewHost
                    // call below.
                    var masterProfileId = host.GetMasterID();
                    host.CloudFS.Initialize(host.GetAppFolder(), FendaDorConfig.DeviceProfileID, host.AppID, FendaDorConfig.PublicKey, host.CirclePublicKey, customerID, customerToken, false);

                    ret = host.CloudFS.ProvisionAzureNewCircle(sasFile, ClientShared.Instance.m_webService);
                    if (ret.Result)
                    {
                        AppSettings appSettings = AppSettings.GetBlank();

                        appSettings.DisplayName = name;
                        appSettings.Description = desc;
                        appSettings.PublisherUID = deviceProfileID;
                        appSettings.CircleType = iCircleType;

                        // host needs to be recreated as the signature file did not exist previously
                        FendaDorHost newHost = ClientShared.Instance.CreateNewHost(customerID, customerToken, newId, true, masterProfileId);
                        // A null second host ends the create with a failure result. Provisioning
                        // has already run at this point, and nothing here undoes it.
                        if (newHost == null)
                        {
                            ret.MessageText = "Unable to create new circle.";
                            ret.Result = false;
                        }
                        else
                        {
                            // The settings ID is set only now. The earlier fields hold the
                            // caller's name, description, publisher and circle type.
                            appSettings.ID = newId;
                            // The local add/update runs first and the broadcast record second.
                            // Wait blocks the caller until both finish. An exception inside the
                            // task comes back out of Wait and is handled by the catch below.
                            Task task = Task.Factory.StartNew(() =>
                            {
                                newHost.SoMgr.SCU_CircleAddUpdate(appSettings, true);
                                newHost.TripleBlastRecordJsonMessage(MessageTypes.CircleAddUpdate, appSettings);
                            });
                            task.Wait();
                            // The sync runs after the settings exist locally, so the first sync
                            // includes them.
                            newHost.FileMapManager.SyncNow();

                            outHost = newHost;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The customer token is not among the logged values. The caller gets the exception
                // text in MessageText with Result set to false.
                ret.Result = false;
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<string>(() => name),
                    ReflectionHelper.PrintNameVal<string>(() => desc),
                    ReflectionHelper.PrintNameVal<string>(() => deviceProfileID),
                    ReflectionHelper.PrintNameVal<string>(() => customerID),
                });
                ret.MessageText = string.Format("Unable to create the new circle: {0}", ex.Message);
            }

            log.InfoFormat("{0} returning {1}", new StackFrame().GetMethod().Name, ret);
            return ret;
        }

        /// <summary>
        /// Sends a partial update for this host's own circle. Starting from a blank settings
        /// object, only the name and description that differ from the current Settings are filled
        /// in, plus the ID and, when given, kvps. The update is applied locally, recorded for
        /// peers, and followed by a file sync. There is no try/catch, so exceptions go to the
        /// caller.
        /// </summary>
        public void UpdateCircle(string circleID, string name, string desc, Dictionary<string, string> kvps = null)
        {
            AppSettings appSettings = AppSettings.GetBlank();

            // The ID compare ignores case. A different circle ID is logged as an error and nothing
            // is changed.
            if (circleID.ToLower() == this.AppID.ToLower())
            {
                if (!Settings.DisplayName.Equals(name))
                {
                    appSettings.DisplayName = name;
                }
                if (!Settings.Description.Equals(desc))
                {
                    appSettings.Description = desc;
                }

                appSettings.ID = circleID;
                // Passing null leaves the pairs as they are in the blank object rather than
                // clearing them.
                if (kvps != null)
                {
                    appSettings.StrValuePairs = kvps;
                }

                Task task = Task.Factory.StartNew(() =>
                {
                    this.SoMgr.SCU_CircleAddUpdate(appSettings, false);
                    this.TripleBlastRecordJsonMessage(MessageTypes.CircleAddUpdate, appSettings);
                });
                task.Wait();
                this.FileMapManager.SyncNow();
            }
            else
            {
                EH.StdLog("IDs do not match", log, PALogLevel.Error, null, true, null, ReflectionHelper.PrintNameVal<string>(() => AppID), ReflectionHelper.PrintNameVal<string>(() => circleID));
            }
        }
        #endregion

        #region topic features & operations

        /// <summary>
        /// Sends a partial update of a topic's private settings. Only a changed name or description
        /// is filled into the blank object. If the current settings are not found, only the ID is
        /// set, yet the update is still applied and recorded. Exceptions go to the caller.
        /// </summary>
        public void TopicUpdate(string channelID, string name, string desc)
        {
            TopicPrivateSettings cpsCurr = GetPrivateChannelSettingsByID(channelID);
            TopicPrivateSettings cps = TopicPrivateSettings.GetBlank();

            if (cpsCurr != null)
            {
                if (cpsCurr.Name != name)
                {
                    cps.Name = name;
                }
                if (cpsCurr.Description != desc)
                {
                    cps.Description = desc;
                }
            }

            cps.ID = channelID;
            // The local update comes first, then the record for other devices. The caller blocks
            // until both are done.
            Task task = Task.Factory.StartNew(() =>
            {
                this.SoMgr.SCU_ChannelAddUpdatePrivate(cps);
                this.TripleBlastRecordJsonMessage(MessageTypes.ChannelAddUpdate, cps);
            });
            task.Wait();
        }

        /// <summary>
        /// Wraps TopicCreate in a dtoResult: a null return becomes a failure message, and success
        /// puts the new public settings in ObjectData1. On an exception only the log is written, so
        /// the caller gets a default dtoResult with no message from this method.
        /// </summary>
        public dtoResult TopicCreate2(string name, string desc, string creatorDeviceProfileID, bool isPublicChannel, int channelType, ICircleManipulator channelCreator, string additionalDataJson = null)
        {
            dtoResult ret = new dtoResult();
            try
            {
                var cps = this.TopicCreate(name, desc, creatorDeviceProfileID, isPublicChannel, channelType, channelCreator, additionalDataJson);
                if (cps == null)
                {
                    ret.Failed(string.Format("Unable to create the new {0}, please try again later.", "topic"));
                }
                else
                {
                    ret.ObjectData1 = cps;
                    ret.Succeeded(string.Format("{0} '{1}' was created.", "topic".CapitalizeWord(), name));
                    ret.Result = true;
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<string>(() => name),
                    ReflectionHelper.PrintNameVal<string>(() => desc),
                    ReflectionHelper.PrintNameVal<string>(() => creatorDeviceProfileID),
                    ReflectionHelper.PrintNameVal<bool>(() => isPublicChannel),
                    ReflectionHelper.PrintNameVal<int>(() => channelType),
                });
            }
            
            return ret;
        }

        /// <summary>
        /// Creates a topic in stages. First the public settings are stored with a new lowercase
        /// GUID, this user as the only member and version 1. Then channelCreator is told the new
        /// ID. Next the private settings are stored with the trimmed name and creation time. A
        /// public topic also gets an announcement in the default channel. Last, the merged record
        /// is looked up, and null is returned when it cannot be found. There is no try/catch, so
        /// exceptions reach the caller.
        /// </summary>
        public TopicPublicSettings TopicCreate(string name, string desc, string creatorDeviceProfileID, bool isPublicChannel, int channelType, ICircleManipulator channelCreator, string additionalDataJson = null)
        {
            TopicPublicSettings cs = new TopicPublicSettings();
            cs.ID = Guid.NewGuid().ToString().ToLower();
            cs.MembersMasterProfileIDs = new List<string>();
            
            log.InfoFormat("{0} called with name:{1}  ID:{2}", new StackFrame().GetMethod().Name, name, cs.ID);

            // The member list holds the master profile ID of the current user, not the
            // creatorDeviceProfileID. That parameter is stored separately as CreatorID.
            MasterProfileSettings mps = this.PeerCache.GetMasterProfileCurrentUser();
            string masterProfileID = mps.MasterProfileID;
            cs.MembersMasterProfileIDs.Add(masterProfileID);
            cs.CreatorID = creatorDeviceProfileID;
            cs.IsPublicTopic = isPublicChannel;
            cs.TopicType = channelType;
            cs.IsDeleted = false;
            cs.Version = 1;
            if (!string.IsNullOrEmpty(additionalDataJson))
                cs.AdditionalDataJson = additionalDataJson;

            Task task = Task.Factory.StartNew(() =>
            {
                this.SoMgr.SCU_ChannelAddUpdatePublicSettings(cs);
            });
            task.Wait();

            // The callback fires after the public settings are stored but before the private
            // settings exist.
            if (channelCreator != null)
                channelCreator.NewChannelCreated(cs.ID);

            TopicPrivateSettings cps = new TopicPrivateSettings();
            // Only the name is trimmed; the description is stored as given.
            cps.Name = name.Trim();
            cps.Description = desc;
            cps.ID = cs.ID;
            cps.TopicCreateDateUtc = G.TimeFix.UtcNow;
            task = Task.Factory.StartNew(() =>
            {
                this.SoMgr.SCU_ChannelAddUpdatePrivate(cps);
            });
            task.Wait();

            CreateEventInGeneralForNewTopic(cs, cps);

            // The null check on the merged lookup is the only success test. The earlier SCU_ calls
            // return nothing that is checked here.
            TopicMergedSettings cms = GetMergedTopicByID(cs.ID);
            if (cms is null)
            {
                log.WarnFormat("{0} could not find new channel, create must have failed for {1}", new StackFrame().GetMethod().Name, name);
                cs = null;
            }

            return cs;
        }
        
        /// <summary>
        /// Announces a new topic only when it is public and the default channel exists locally;
        /// otherwise it does nothing. Failures are logged and never reach TopicCreate, so a failed
        /// announcement does not fail the create.
        /// </summary>
        private void CreateEventInGeneralForNewTopic(TopicPublicSettings settings, TopicPrivateSettings cps)
        {
            try
            {
                // NullSafeToBool turns an unset flag into false, so such a topic is not announced.
                if (settings.IsPublicTopic.NullSafeToBool() == true)
                {
                    TopicMergedSettings generalChannel = GetMergedTopicByID("87654321-a314-4202-b959-c981a6bc3c24");

                    if (generalChannel != null)
                    {
                        string userName = PaConverters.GetUserNameForDeviceProfileID(this, string.Empty);
                        string message_text = string.Format("A new topic '{0}' has been created by @{1}.", cps.Name, userName);

                        SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.PaAuditEvents, message_text, "87654321-a314-4202-b959-c981a6bc3c24", string.Empty, string.Empty, string.Empty, string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        /// <summary>
        /// Only builds the default channel's public settings in memory, with this device as
        /// creator. Nothing is stored or sent here.
        /// </summary>
        public TopicPublicSettings CreateDefaultTopic()
        {
            TopicPublicSettings cs = null;
            try
            {
                cs = new TopicPublicSettings()
                {
                    ID = "87654321-a314-4202-b959-c981a6bc3c24",
                    TopicType = (int)TopicType.NormalTopic,
                    CreatorID = FendaDorConfig.DeviceProfileID,
                    IsPublicTopic = true,
                    IsDefaultChannel = true,
                    IsDeleted = false,
                };
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }

            return cs;
        }
        #endregion
        #region device/peer removal & revocation

        /// <summary>
        /// Removes this user's master profile from one topic. SCU_TopicMembersManage receives the
        /// same ret, so the result fields on success come from that call, not from this method. The
        /// removal is then recorded for other devices. On an exception, MessageText carries the
        /// error.
        /// </summary>
        public dtoResult LeaveTopic(string channelID)
        {
            log.Info("LeaveChannel: " + channelID);

            dtoResult ret = new dtoResult();
            try
            {
                string masterProfileID = this.GetMasterID();
                log.InfoFormat("Removing peer {0} from channel {1}", masterProfileID, channelID);

                TopicMemberManage dto = new TopicMemberManage();
                dto.Action = MemberManageAction.MEMBER_REMOVE;
                dto.TopicIDs = new List<string>();
                dto.TopicIDs.Add(channelID);
                dto.MemberMPFIDs = new List<string>();
                dto.MemberMPFIDs.Add(masterProfileID);

                Task task = Task.Factory.StartNew(() =>
                {
                    this.SoMgr.SCU_TopicMembersManage(dto, ret);
                    this.TripleBlastRecordJsonMessage(MessageTypes.ChannelMembersManage, dto);
                });
                task.Wait();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<string>(() => channelID),
                });
                ret.MessageText = string.Format("Unable to leave channel: {0}", ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Same as LeaveTopic, but all channel IDs go into one TopicMemberManage, so one local
        /// update and one record cover every channel.
        /// </summary>
        public dtoResult LeaveChannels(string[] channelIDs)
        {
            foreach (string s in channelIDs)
            {
                log.Info("leave channel: " + s);
            }

            dtoResult ret = new dtoResult();
            try
            {
                string masterProfileID = this.GetMasterID();

                TopicMemberManage dto = new TopicMemberManage();
                dto.Action = MemberManageAction.MEMBER_REMOVE;
                dto.TopicIDs = new List<string>();
                foreach (string s1 in channelIDs)
                {
                    dto.TopicIDs.Add(s1);
                }
                dto.MemberMPFIDs = new List<string>();
                dto.MemberMPFIDs.Add(masterProfileID);

                Task task = Task.Factory.StartNew(() =>
                {
                    this.SoMgr.SCU_TopicMembersManage(dto, ret);
                    this.TripleBlastRecordJsonMessage(MessageTypes.ChannelMembersManage, dto);
                });
                // UnBlockUI is set before the wait, so it is true whether the task succeeds or
                // throws.
                ret.UnBlockUI = true;
                task.Wait();
            }
            catch (Exception ex)
            {
                {
                    // channelIDs is joined for the log only when it is not null.
                    string chanIdsForLog = string.Empty;
                    if (channelIDs != null)
                        chanIdsForLog = string.Join(",", channelIDs);

                    EH.StdLogException(log, ex, new object[]
                    {
                        ReflectionHelper.PrintNameVal<string>(() => chanIdsForLog),
                    });
                }
                ret.MessageText = string.Format("Unable to leave channel: {0}", ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Removes a master profile from the circle. First every device listed on the profile is
        /// marked removed, then the profile itself is marked removed as a circle member. For each
        /// step the record is sent before the local update. If the profile is not in the peer
        /// cache, the device step is skipped and only the membership step runs.
        /// </summary>
        public dtoResult RemoveMember(string mpfID)
        {
            dtoResult ret = new dtoResult();
            try
            {
                log.InfoFormat("{0} #2555 mpf:{1}", EH.MethodName("RemoveMember"), mpfID);
                // Removing yourself sets DeferProfileKickoutDetection, so local kick-out detection
                // waits until both removals are done. The check at the end then runs it once.
                if (mpfID.EqualsInsensitive(this.GetMasterID()))
                {
                    log.InfoFormat("{0} 2555 BPKOD set to TRUE", EH.MethodName("RemoveMember"));
                    SoMgr.DeferProfileKickoutDetection = true;
                }

                // get the devices
                GenericMemberManage gmmDevices = null;
                MasterProfileSettings mps = this.PeerCache.GetMasterProfileByID(mpfID);

                if (mps != null)
                {
                    gmmDevices = new GenericMemberManage();
                    gmmDevices.MemberIds = new List<string>();
                    // Example: a profile with two devices gives one GenericMemberManage with both
                    // device IDs and the Member_Removed status, applied in a single call.
                    foreach (DeviceProfileInfo ss in mps.MasterProfileDeviceProfiles)
                    {
                        gmmDevices.MemberIds.Add(ss.DeviceProfileID);
                    }
                    gmmDevices.NewStatus = MemberJoinStatus.Member_Removed;
                }

                // remove the devices
                if (gmmDevices != null)
                {
                    Task taskDevices = Task.Factory.StartNew(() =>
                    {
                        this.TripleBlastRecordJsonMessage(MessageTypes.MasterProfileDeviceManage, gmmDevices);
                        this.SoMgr.SCU_MasterProfileDeviceManage(gmmDevices);
                    });
                    taskDevices.Wait();
                    log.InfoFormat("{0} #2555 done with SCU_MasterProfileDeviceManage", EH.MethodName("RemoveMember"));
                }
                GenericMemberManage gmmCircleMember = new GenericMemberManage();
                gmmCircleMember.MemberIds = new List<string>();
                gmmCircleMember.MemberIds.Add(mpfID);
                gmmCircleMember.NewStatus = MemberJoinStatus.Member_Removed;

                Task taskCMem = Task.Factory.StartNew(() =>
                {
                    this.TripleBlastRecordJsonMessage(MessageTypes.CircleMembersManage, gmmCircleMember);
                    this.SoMgr.SCU_CircleMembersManage(gmmCircleMember);
                });
                taskCMem.Wait();
                log.InfoFormat("{0} #2555 done with SCU_CircleMembersManage", EH.MethodName("RemoveMember"));

                // The check depends on the flag's value at this point, so it also runs if the flag
                // was already set by other code when this method started.
                if (SoMgr.DeferProfileKickoutDetection)
                {
                    log.InfoFormat("{0} #2555 about to CheckIfLocalDeviceOrMPFIsRemoved, flipping DeferProfileKickoutDetection to FALSE", EH.MethodName("RemoveMember"));
                    SoMgr.DeferProfileKickoutDetection = false;
                    SoMgr.CheckIfLocalDeviceOrMPFIsRemoved(true, false);
                }

                ret.UnBlockUI = true;
                ret.Result = true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<string>(()=>mpfID),
                });
                ret.MessageText = string.Format("Unable to remove circle member: {0}", ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Marks a single device profile as removed. The local update runs first, then the record
        /// for other devices; the master profile's membership is left as it is.
        /// </summary>
        public dtoResult RevokeDevice(string deviceProfileID)
        {
            dtoResult ret = new dtoResult();
            try
            {
                GenericMemberManage gmm = new GenericMemberManage();
                gmm.MemberIds = new List<string>();
                gmm.MemberIds.Add(deviceProfileID);
                gmm.NewStatus = MemberJoinStatus.Member_Removed;

                Task task = Task.Factory.StartNew(() =>
                {
                    this.SoMgr.SCU_MasterProfileDeviceManage(gmm);
                    this.TripleBlastRecordJsonMessage(MessageTypes.MasterProfileDeviceManage, gmm);
                });
                task.Wait();
                ret.UnBlockUI = true;
                ret.Result = true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[]
                {
                    ReflectionHelper.PrintNameVal<string>(()=>deviceProfileID),
                });
                ret.MessageText = string.Format("Unable to revoke device: {0}", ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Raises CircleMemberStatusChanged with Member_Removed and this AppID. With no subscriber,
        /// it only logs a warning and nothing is raised.
        /// </summary>
        public void FireRemovedEvent()
        {
            if (this.CircleMemberStatusChanged != null)
            {
                log.InfoFormat("{0} firing, current user has been removed", EH.MethodName("FireRemovedEvent"));
                CircleMemberStatusChangedEventArgs ea = new CircleMemberStatusChangedEventArgs();
                ea.MemberJoinStatus = MemberJoinStatus.Member_Removed;
                ea.AppID = this.AppID;
                this.CircleMemberStatusChanged(this, ea);
            }
            else
            {
                log.WarnFormat("{0} could not fire, there was no event handler", EH.MethodName("FireRemovedEvent"));
            }
        }
        #endregion

    }
}
