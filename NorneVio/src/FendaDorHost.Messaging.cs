using prot3g;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using MessagesPCL;
using Newtonsoft.Json;
using DIR=System.IO.Directory;
using FILE=System.IO.File;

namespace NorneVio
{
    /// <summary>
    /// for obtaining a FendaDor.  Super convenience wrapper.
    /// </summary>
    public partial class FendaDorHost : IFendaDorHost
    {
        public MessagesPCL.dtoResult SetCustomSchema(string schemaDef)
        {
            var retv = new MessagesPCL.dtoResult();
            try
            {
                // The schema is saved only if parsing succeeded. Otherwise the parse result with
                // its message is returned unchanged.
                retv = UserProfileCustomSchema.ParseFromInternalFormat(schemaDef);
                if (retv.Result)
                {
                    var schema = (UserProfileCustomSchema)retv.ObjectData1;
                    retv = SoMgr.SCU_CircleSetUserProfileCustomSchema(schema);
                    if (retv.Result)
                        retv.MessageText = "The custom properties were saved.";
                }

            }
            catch (Exception ex)
            {
                Logging.LogExceptionSetErrorMessage(log, retv, ex, "Unable to save custom properties: {0}", ex.Message);
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => schemaDef, false));
            }
            return retv;
        }

        internal void ReplicateUserFile(string userFileToReplicate)
        {
            try
            {
                // Work continues even if the mutex is not obtained within the short wait, so the
                // copy may race with another writer.
                using (var mutex = new PaMutex(userFileToReplicate, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    if (!mutex.OwnsMutex)
                        log.WarnFormat("Failed to get mutex for =>{0}<=.  Attempting to access it anyway.", mutex);

                    //Get clinet's userfile
                    var clientUserFile = FendaDorConfig.DataFile(userFileToReplicate);

                    // The copy is named by this device's profile ID plus the source's extension.
                    // For example, User.pub with device ID abc becomes abc.pub in the app folder.
                    var replicatedUserFileName = FendaDorConfig.DeviceProfileID + Path.GetExtension(userFileToReplicate);
                    var replicatedUserFile = Path.Combine(m_appFolder, replicatedUserFileName);

                    var needsFmapRecord = false;

                    var successfulOperation = true;
                    // An existing replicated copy is never overwritten here; only a missing one is
                    // copied.
                    if (!FILE.Exists(replicatedUserFile))
                    {
                        if (!Paths.SafeCopy(clientUserFile, replicatedUserFile, true))
                        {
                            log.WarnFormat("#2398 Failed to replicate {0} to {1}", clientUserFile, replicatedUserFile);
                            successfulOperation = false;
                        }
                        else
                        {
                            log.InfoFormat("#2398 Replicated {0} to {1}", clientUserFile, replicatedUserFile);
                            needsFmapRecord = true;
                        }
                    }

                    if (successfulOperation)
                    {
                        var fMapRows = PaSql.PaSqlFmap.GetFileRecsForTopicAndFile(string.Empty, replicatedUserFileName);
                        // A replicated file that already exists on disk is still recorded when it
                        // has no FMAP row. Both a fresh copy and a missing row lead to
                        // RecordPrivateFile.
                        if (fMapRows.Count == 0)
                        {
                            log.InfoFormat("{0} recording FMAP entry for replicated user file {1}", new System.Diagnostics.StackFrame().GetMethod().Name, replicatedUserFileName);
                            needsFmapRecord = true;
                        }

                        if (needsFmapRecord)
                        {
                            // User.pub goes out in clear, so peers can read the public key;
                            // any other file is encrypted.
                            var encrypt = userFileToReplicate != "User.pub";
                            FileMapManager.RecordPrivateFile(string.Empty, replicatedUserFile, fullFeatureAttachment: false, userCircleAttachment: false, revisionable: false, localStoreAsCloudName: false, optionalDoNotEncryptOutbound: !encrypt);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        public FileRecord GetGlobalFileRecordFromFMAP(string fmapID)
        {
            return FileMapManager.GetFileRecordByFmapId(fmapID);
        }
         
        public void DoFileSyncSoon(bool broadcastSyncNowToCircle = false)
        {
            FileMapManager.DoFileSyncSoon(string.Empty, broadcastSyncNowToCircle);
            // Verification and external-object requests run on a background task so this call
            // returns after scheduling the sync.
            Task.Factory.StartNew(() =>
            {
                this.ProcessVerificationRequestsAndExternalObjectRequests();
            });
        }

        public string RecordPrivateFile(string channelID,
            string fullPath,
            bool showInDocuments,
            bool userCircleAttachment,
            bool revisionable,
            bool localStoreAsCloudName)
        {
            return FileMapManager.RecordPrivateFile(channelID, fullPath, showInDocuments, userCircleAttachment, revisionable, localStoreAsCloudName, false);
        }

        /// <remarks>
        ///  there is ClientShared.RecordPrivateFile that auto detects which private app to record the file upon
        ///  in the event of multiple circles being setup.
        /// </remarks>
        internal static void RecordPrivateFileForCircleID(
            string circleID,
            string channelID,
            string fullPath,
            bool showInDocuments,
            bool userCircleAttachment,
            bool revisionable,
            bool localStoreAsCloudName)
        {
            var c = ClientShared.Instance.GetFendadorHostByID(circleID, true);
            // A circle with no host is logged as an error and the file is not recorded.
            if (c != null)
            {
                c.RecordPrivateFile(channelID, fullPath, showInDocuments, userCircleAttachment, revisionable, localStoreAsCloudName);
            }
            else
            {
                log.ErrorFormat("{0} cannot proceed, appHost not found for {1}    {2}", new System.Diagnostics.StackFrame().GetMethod().Name, circleID, fullPath);
            }

        }

       
        public List<MasterProfileSettings> GetPeersNotInChannel(TopicPublicSettings channel)
        {
            var retv = new List<MasterProfileSettings>();
            try
            {
                var circlePeers = SoMgr.GetJoinedMembers();
                var channelPeers = GetMemberMasterProfileIDs(channel);
                log.InfoFormat("{0} circlePeers.Count {1} channelPeers.Count {2}", new System.Diagnostics.StackFrame().GetMethod().Name, circlePeers.Count, channelPeers.Count);
                // Peers are compared by MasterProfileID. An exception yields an empty list rather
                // than a partial one.
                retv = circlePeers.Where(qry => !channelPeers.Contains(qry.MasterProfileID)).ToList();
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => channel, false));
            }
            return retv;
        }

        /// <summary>
        /// The return value is false only when PushObject throws; the exception is logged, not
        /// rethrown.
        /// </summary>
        public bool PostObject(string messageName, object obj)
        {
            var retv = false;
            try
            {
                m_msgPusher.PushObject(messageName, obj);
                retv = true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => messageName, false));
            }
            return retv;
        }

    
        public string GetCircleInternalTempFileName()
        {
            // This returns a fresh GUID-named path under the circle temp folder without creating
            // it.
            return Path.Combine(this.GetPublicCircleTempFolder(), Guid.NewGuid().ToString().ToLower());
        }

        public string GetCircleInternalTempForFileName(string justFileName)
        {
            var tmpDir = Path.Combine(this.GetPublicCircleTempFolder(), Guid.NewGuid().ToString().ToLower());
            // Unlike the overload above, the unique folder is created here so the caller can write
            // the file straight away.
            DIR.CreateDirectory(tmpDir);
            return Path.Combine(tmpDir, justFileName);
        }
        public static string GetCircleInternalTempFileName(string appFolder)
        {
            return Path.Combine(GetPublicCircleTempFolder(appFolder), Guid.NewGuid().ToString().ToLower());
        }

        internal void FireEvents(string fileDownloadedFullPath, string fmapID)
        {
            var recordFileName = "[not-found]";
            if (!string.IsNullOrEmpty(fmapID))
            {

                var frec = FileMapManager.GetFileRecordByFmapId(fmapID);
                if (frec != null)
                {
                    recordFileName = frec.FileName;
                }
            }
            else
            {
                recordFileName = string.Empty;
            }

            log.InfoFormat("{0} file downloaded {1} - {2} firing events (sync) pathFromPaRoot {3} fmapID:{4}", new System.Diagnostics.StackFrame().GetMethod().Name, recordFileName, Path.GetFileName(fileDownloadedFullPath), fileDownloadedFullPath.RelativeToPaRoot(), fmapID);

            // The shared settings file is detected by a case-insensitive substring match on the
            // file name. Its cache is cleared before reloading so readers do not see stale merged
            // settings.
            if (System.IO.Path.GetFileName(fileDownloadedFullPath).ContainsInsensitive(SharedSettingManager.SHARED_SETTINGS_FILE_NAME))
            {
                TopicMergedSettings.ClearTopicMergedSettingsCache();
                SoMgr.LoadSettingsFromDisk(fileDownloadedFullPath);
                OnSettingsUpdated(fileDownloadedFullPath);
                // Shared settings go to the file map manager asynchronously, only once it is ready
                // or the wait ends. The settings-updated callback above runs immediately.
                FireSharedSettingsWhenSafe(fileDownloadedFullPath);
            }
            else
            {
                var topicIDFromFullPath = PaConverters.GetTopicIDFromFullPathUsingTopicsSubfolderName(fileDownloadedFullPath);
                var aesFile = FendaDorEncryption.GetAESFileByTopicID(this, topicIDFromFullPath);
                // Without an AES file path for the topic, the download is not dispatched. A
                // warning is logged only when the topic is unknown or not marked deleted.
                if (string.IsNullOrEmpty(aesFile))
                {
                    var mergedTopic = GetMergedTopicByID(topicIDFromFullPath);
                    if (mergedTopic == null || !mergedTopic.PublicSettings.IsDeleted.NullSafeToBool())
                    {
                        log.WarnFormat("{0}-{1} SKIPPED AES file empty for topic:'{2}' for downloaded file {3}", new System.Diagnostics.StackFrame().GetMethod().Name, AppID, topicIDFromFullPath, fileDownloadedFullPath);
                    }
                }
                else if (!FILE.Exists(aesFile))
                {
                    log.InfoFormat("{0}-{1} SKIPPED AES file not found. Normal when device keys are not yet ensured. aesFilePath:'{2}' topic:{3} for downloaded file {4}", new System.Diagnostics.StackFrame().GetMethod().Name, AppID, aesFile, topicIDFromFullPath, fileDownloadedFullPath);
                }
                else //normal condition
                {
                    // Dispatch is by file type. Anything not matched falls through to the generic
                    // file-updated event.
                    var paFileType = PaFileTypeUtil.GetPaFileType(fileDownloadedFullPath);
                    switch (paFileType)
                    {
                        case PaFileType.MasterProfile:
                            PeerCache.ProfileFileArrived(fileDownloadedFullPath);
                            break;
                        case PaFileType.Pvm:
                            PeerCache.PrivateMessageFileArrived(fileDownloadedFullPath);
                            PaSql.PrivateMessageFileArrived(fileDownloadedFullPath);
                            break;
                        case PaFileType.MpfNotifDismissals:
                            /*
                             fyi - this was being spammed.  but it is important to find when there is conflict resolution happening, 
                             which can cause new nags when previous ones were dismissed.
                            */
                            NotificationHub.LoadOnDiskNTF();
                            break;
                        /*
                        Rather than this, it seems to have solved it when we wait for the sharedsettings to be processed until FMAP is ready.
                        see FireSharedSettingsWhenSafe for details.

                        we also leave this here because adding coce here to process FMAP would probably cause other race conditisions for freshly-loaded devices
                        */
                        case PaFileType.SysFmap:
                            FileMapManager.SysFmapArrived(fileDownloadedFullPath);
                            break;
                        case PaFileType.Other:
                        default:
                            FireGenericFileUpdated(fileDownloadedFullPath, fmapID);
                            break;

                    }
                }
            }
        }


        /// <summary>
        /// this was necessary in later versions to solve a race condition when XFORMS etc are in tox
        /// </summary>
        private void FireSharedSettingsWhenSafe(string fileDownloadedFullPath)
        {
            //fire it only when it is safe
            Task.Factory.StartNew(() =>
            {
                //spin wait for safety
                var ctr = 0;
                // This polls every 2000 ms until the file map manager is ready. It gives up after
                // about a dozen tries, roughly 22 seconds. It also stops when SleepSafe reports
                // shutdown. Either way, the shared settings are handed over after the loop if there
                // is a file map manager.
                while (true)
                {
                    if (FileMapManager != null && FileMapManager.IsReady)
                    {
                        break;
                    }
                    log.InfoFormat("{0} waiting for FMM...", new System.Diagnostics.StackFrame().GetMethod().Name);

                    // SleepSafe returning false is treated as shutdown and ends the wait early.
                    if (!ClientShared.SleepSafe(2000))
                        break; //shutting down
                    if (ctr++ > 10)
                    {
                        break;
                    }
                }
                if (FileMapManager != null)
                    FileMapManager.SysSharedSettingsArrived(fileDownloadedFullPath);
                else
                    log.WarnFormat("{0} no file map manager, {1} not handed over", EH.MethodName("FireSharedSettingsWhenSafe"), fileDownloadedFullPath);
            });
        }

        private void FireGenericFileUpdated(string fileDownloadedFullPath, string fmapID)
        {
            try
            {
                // Nothing is looked up when there are no subscribers. The event also fires only
                // when the FMAP ID resolves to a record.
                if (FileUpdated != null)
                {
                    var topicID = string.Empty;
                    if (!string.IsNullOrEmpty(fmapID))
                    {
                        var mapRecord = GetGlobalFileRecordFromFMAP(fmapID);
                        if (mapRecord != null)
                        {
                            topicID = mapRecord.TopicID;
                            FileUpdated?.Invoke(this, new FileUpdatedEventArgs { AppID = AppID });
                        }
                        else
                        {
                            log.WarnFormat("#883 no FileRecord in FileUpdated for FMAPID {0}", fmapID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fileDownloadedFullPath, false), ReflectionHelper.PrintNameVal(() => fmapID, false));
            }
        }

        public void BackendProcessNewMessage(MessageWithUserID msg)
        {
            try
            {
                //removal detection needs to happen before topic removal validation
                //so that a remove topic can pass this test to then be removed. otherwise
                //it would forever fail.
                SoMgr.CheckForRemovedJustNow(msg);
                // Messages that arrive before the first PVM sync stop here, after removal
                // detection. They reach no handler, notification or event.
                if (!GetHasCompletedPvmSyncEver(false))
                    return;
                HandleAESKeyNotFoundMsg(msg);

                //note that some of these handlers depend on receiving a message when the user
                //initially joins the updated topic.  any chatter there would possibly be segregated
                //during this if for the isuser statement/tests on peercache
                SoMgr.HandleIncomingMessage(msg);
                FileMapManager.HandleIncomingMessage(msg);
                PeerCache.HandleIncomingMessage(msg);

                /*
                 temp fix for #2250.  The issue is that the joinreject message
                 results in notification dismal, but as user initially joins, the notification was queued up too late to be
                 dismissed.
                 */
                if (msg.MsgType == (int)MessageTypes.TopicJoinReject)
                {
                    // Join-reject notifications are handed over 4000 ms later on a background
                    // task. The other handlers above have already run synchronously.
                    Task.Factory.StartNew(() =>
                    {
                        System.Threading.Thread.Sleep(4000);
                        NotificationHub.HandleIncomingMessage(msg);
                    });
                }
                else
                {
                    NotificationHub.HandleIncomingMessage(msg);
                }

                // This event fires even for a join reject, before its delayed notification
                // handling.
                OnNewMessage?.Invoke(this, new NewMessageEventArgs { Message = msg });
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        /// <summary>
        /// This is used when a bunch of messages need to get processed.
        /// </summary>
        /// <param name="lmsg"></param>        
        public void BackendProcessNewMessages(List<MessageWithUserID> lmsg)
        {
            try
            {
                // An empty batch returns here, before any removal checks or events.
                if (lmsg.Count == 0) return;

                //removal detection needs to happen before topic removal validation
                //so that a remove topic can pass this test to then be removed. otherwise
                //it would forever fail.
                foreach (var msg in lmsg)
                {
                    SoMgr.CheckForRemovedJustNow(msg);
                }

                // This check comes after the removal scan, so removal detection runs even before
                // the first PVM sync. Until that sync has completed, the rest of the batch is
                // discarded and not queued.
                if (!GetHasCompletedPvmSyncEver(false))
                    return;

                log.InfoFormat("{0} called with {1} msgs", new System.Diagnostics.StackFrame().GetMethod().Name, lmsg.Count);


                var editMessages = new List<MessageWithUserID>();
                var deleteMessages = new List<MessageWithUserID>();
                // Messages are walked in MsgTime order, so edits and deletes are collected oldest
                // first. When one message gets several edits, the newest edit's text is applied
                // last and wins.
                foreach (var msg in lmsg.OrderBy(arg => arg.MsgTime))
                {
                    if (msg.IsChatMsg())
                    {
                        if (msg.MsgType == (int)MessageTypes.MessageDeleted)
                            deleteMessages.Add(msg);
                        if (msg.MsgType == (int)MessageTypes.MessageMarkupTextEdited)
                            editMessages.Add(msg);
                    }
                }
                // Each edit copies its MarkupText onto the message whose MsgID matches the edit's
                // Context, ignoring case. The edit is then dropped from the batch. If the target
                // is not in this batch, the edit stays in the list and is passed on as is.
                // Example: [A, edit(A,"x"), edit(A,"y")] becomes [A] with A's text "y".
                foreach (var msg in editMessages)
                {
                    var find = lmsg.Find(qry => qry.MsgID.EqualsInsensitive(msg.Context));
                    if (find != null)
                    {
                        find.MarkupText = msg.MarkupText;
                        lmsg.Remove(msg);
                    }
                }

                // A delete removes every message whose MsgID matches its Context, ignoring case.
                // The delete itself is dropped only when at least one message was removed;
                // otherwise it stays in the batch for listeners to handle.
                foreach (var msg in deleteMessages)
                {
                    if (lmsg.RemoveAll(qry => qry.MsgID.EqualsInsensitive(msg.Context)) > 0)
                    {
                        lmsg.Remove(msg);
                    }
                }

                // Listeners get the already-collapsed list. The per-manager handlers below then
                // see only the messages that survived edit and delete folding.
                OnNewMessages?.Invoke(this, new NewMessagesEventArgs { Msgs = lmsg });

                // The batch is still fed to the managers when there is no subscriber; the missing
                // subscriber is only logged.
                if (OnNewMessages == null)
                {
                    EH.StdLog("#1721 Programmer error! {0} should never be called when OnNewMessages is null", log, PALogLevel.Error, null, true, null);
                }

                foreach (var msg in lmsg)
                {
                    SoMgr.HandleIncomingMessage(msg);
                    FileMapManager.HandleIncomingMessage(msg);
                    PeerCache.HandleIncomingMessage(msg);
                    NotificationHub.HandleIncomingMessage(msg);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        protected bool NeedToPeerCacheMessage(MessageTypes mt)
        {
            var isProfileChat = (mt == MessageTypes.ProfileColorChat || mt == MessageTypes.ProfileTextChat);


            return isProfileChat || MessageWithUserID.IsChatMsg((int)mt) || QandAConstants.IsQAMsg(mt);
        }

        void NewCloudRealTimeMessageCallback(string messageName, string jsonObj)
        {
            try
            {
                // Real-time messages are dropped entirely while pub/sub is disabled.
                if (!PubSubEnabled)
                    return;

                if (messageName == MessageWithUserID.MessageName)
                {
                    //Note tat I considered streamlining this to not deserialize immediately, but rather pass Message history
                    //and let the decryption test pass/fail.
                    //NOTE #2: ENSURE THAT I DO NOT MANIPULATE THE timeFix STUFF WITH THIS MESSAGE - IT MUST BE PASSED ALONG AS CLOUD-BASED TIME
                    var msg = JsonConvert.DeserializeObject<MessageWithUserID>(jsonObj);

                    log.DebugFormat("{0} got message {1}  msgid {2}", new System.Diagnostics.StackFrame().GetMethod().Name, msg.GetMsgTypeString(), msg.MsgID);
                    // Only messages that decrypt are processed. A failure is logged at info level
                    // because it is normal for topics this device has not joined.
                    if (FendaDorEncryption.DecryptMessageWithUserID(this, msg))
                    {
                        ProcessCloudMsgWithUserID(msg);
                    }
                    else
                    {
                        log.InfoFormat("{0} DecryptMessageWithUserID did not succeed for {1} - possibly not a member of the topic", new System.Diagnostics.StackFrame().GetMethod().Name, msg.GetMsgTypeString());
                    }
                }
                else if (messageName == MessagesPCL.RequestAuthVerification.MessageName)
                {
                    log.InfoFormat("{0} got message {1}", new System.Diagnostics.StackFrame().GetMethod().Name, messageName);
                    HandleRTMForRequestAuthVerification(jsonObj);
                }
                else if (messageName == MessagesPCL.ExternalObject.MessageName)
                {
                    var rejo = JsonConvert.DeserializeObject<MessagesPCL.ExternalObject>(jsonObj);

                    // Any external-object notice triggers a full pass over verification and
                    // external-object requests. The deserialized object itself is not used
                    // further.
                    this.ProcessVerificationRequestsAndExternalObjectRequests();
                }
                else
                {
                    log.WarnFormat("{0} got a messageName that will be ignored: {1}\r\njsonObj:{2}", new System.Diagnostics.StackFrame().GetMethod().Name, messageName, jsonObj.EscapeJson());
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => jsonObj, false), ReflectionHelper.PrintNameVal(() => messageName, false));
            }
        }

        void HandleRTMForRequestAuthVerification(string jsonObj)
        {
            try
            {
                var foundSomething = false;

                //process RAV directly if we know that we have it in reg - otherwise drop to sync firstwill result in gets on other RAVs, but that's ok
                //cannot do this if AceRecID isn't known, which is the case for InviteUpdated events when marking a device as ready (but others already did and are remaining after a desotp returns to a circle)
                MessagesPCL.RequestAuthVerification rav = JsonConvert.DeserializeObject<MessagesPCL.RequestAuthVerification>(jsonObj);
                // The invite is matched by InviteID, ignoring case. Without a match, the registry
                // is dumped to the log for diagnosis and no processing runs now.
                var invite = SoMgr.CircleSettingsContainer.InviteRegistry.Where(qry => qry.InviteID.EqualsInsensitive(rav.InviteID)).FirstOrDefault();
                if (invite != null)
                {
                    foundSomething = ProcessVerificationRequestsAndExternalObjectRequests();
                }
                else
                {
                    //alarm added because never seen in testing.
                    log.WarnFormat("#509 {0} could not process RAV InviteID '{1}' because was not in InviteRegistry.Count == {2}", new System.Diagnostics.StackFrame().GetMethod().Name, rav.InviteID, SoMgr.CircleSettingsContainer.InviteRegistry.Count);

                    log.Info("** SoMgr.CircleSettingsContainer ** \r\n\r\n" + JsonConvert.SerializeObject(SoMgr.CircleSettingsContainer, Formatting.Indented));

                    //tedious debugging
                    var items = SoMgr.CircleSettingsContainer.InviteRegistry.Select(qry => qry).ToList();
                    var ctr = 0;
                    foreach (var item in items)
                    {
                        log.InfoFormat("#509 {0} INVITE DUMP #{1}:  ====>    {2}", new System.Diagnostics.StackFrame().GetMethod().Name, ++ctr, item.ToString());
                    }
                }


                // When nothing was processed, one retry runs after 10000 ms, and only if SleepSafe
                // was not interrupted by shutdown.
                if (!foundSomething)
                {
                    log.InfoFormat("{0} although we received RTM to process auths, we did not find any to auth. Therefore retrying in {1} ms", new System.Diagnostics.StackFrame().GetMethod().Name, 10000);
                    Task.Factory.StartNew(() =>
                    {
                        //if we couldn't find any items to process auth, then we'll retry the processing after waiting 10 seconds, in event that the user is still in the process of getting reg items
                        if (ClientShared.SleepSafe(10000))
                        {
                            log.InfoFormat("{0} retrying auth process", new System.Diagnostics.StackFrame().GetMethod().Name);
                            ProcessVerificationRequestsAndExternalObjectRequests();
                        }

                    });
                }

            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => jsonObj, false), ReflectionHelper.PrintNameVal(() => AppID, false));
            }
        }




        public void ProcessCloudMsgWithUserID(MessageWithUserID msg)
        {
            // The message is cached and processed on a background task, so the caller returns
            // before handling finishes.
            Task.Factory.StartNew(() =>
            {
                var pd = PeerCache.GetCreateMsgCacheForDeviceProfile(msg.UserID);
                // Only colour/text profile chat, chat and Q&A types go into the peer cache. All
                // types still go to backend processing.
                if (NeedToPeerCacheMessage((MessageTypes)msg.MsgType))
                {
                    if (pd != null)
                    {
                        pd.AddNetworkMessageToPeerCache(msg.ToSavedMessage());
                    }
                    else
                    {
                        log.WarnFormat("Could not add network message to peer cache! PD was null.  msgid:{0}", msg.MsgID);
                    }
                }
                // The real-time flag is set before backend processing so handlers can tell live
                // messages from batched ones.
                msg.IsRealTimeMessage = true;
                BackendProcessNewMessage(msg);
            });
        }


        /// <summary>
        /// easy way to do this for this device.
        /// </summary>
        public MessageWithUserID SendMessageForThisDevice(
            MessageTypes msgType,
            MessageSubTypes msgSubType = MessageSubTypes.NoSubType)
        {
            MessageWithUserID msg = null;
            try
            {
                // The message is returned at once while posting happens on a background task. It
                // is null only if construction throws.
                msg = new MessageWithUserID(FendaDorConfig.DeviceProfileID, AppID, "")
                {
                    MsgType = (int)msgType,
                    MsgSubType = (int)msgSubType
                };
                msg.MsgTime = G.TimeFix.UtcNow;

                Task.Factory.StartNew(() =>
                {
                    PostObject(MessageWithUserID.MessageName, msg);
                });
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msgType, false));
            }
            return msg;
        }

        public MessageWithUserID SendMarkupTextMessage(string channelID, string objectPath, string context, string markupText, MessageSubTypes msgSubType = MessageSubTypes.NoSubType)
        {
            MessageWithUserID msg = new MessageWithUserID(FendaDorConfig.DeviceProfileID, this.AppID, markupText)
            {
                MsgType = (int)MessageTypes.MarkupText,
                MsgSubType = (int)msgSubType,
                ChannelID = channelID,
                ObjectPath = objectPath,
                Context = context
            };

            msg.MsgTime = G.TimeFix.UtcNow;

            Task.Factory.StartNew(() =>
            {
                PostObject(MessageWithUserID.MessageName, msg);
            });
            return msg;
        }


        /// <summary>
        /// here for legacy backward compatibility.
        /// </summary>
        /// <param name="msgType"></param>
        /// <param name="txt"></param>
        /// <param name="msgSubType"></param>
        public void SendMessage(
            MessageTypes msgType,
            string txt,
            MessageSubTypes msgSubType = MessageSubTypes.NoSubType)
        {
            // Building and posting both happen on the background task, so callers of this overload
            // get nothing back to track.
            Task.Factory.StartNew(() =>
            {
                MessageWithUserID msg = new MessageWithUserID(FendaDorConfig.DeviceProfileID, this.AppID, txt)
                {
                    MsgType = (int)msgType,
                    MsgSubType = (int)msgSubType
                };
                msg.MsgTime = G.TimeFix.UtcNow;
                PostObject(MessageWithUserID.MessageName, msg);
            });
        }

        /// <summary>
        /// this is the primary way for outbound messages to get sent.
        /// </summary>
        public MessageWithUserID SendMessage(
            SavedMessage sm,
            bool processLocalBackendAlso = false)
        {

            MessageWithUserID msg = new MessageWithUserID(FendaDorConfig.DeviceProfileID, this.AppID, sm.MarkupText)
            {
                MsgType = sm.MessageType,
                MsgSubType = sm.MessageSubType,
                ChannelID = sm.TopicID,
                ObjectPath = sm.ObjectPath,
                Context = sm.Context,
                MsgID = sm.MsgID,
                MsgTime = sm.MsgTime,
                Base64Data = sm.Base64Data,
                AdditionalDataJson = sm.AdditionalDataJson
            };

            Task.Factory.StartNew(() =>
            {
                PostObject(MessageWithUserID.MessageName, msg);
            });

            // Local processing runs synchronously on the caller's thread. It may complete before
            // the background post has been sent.
            if (processLocalBackendAlso)
            {
                msg.IsRealTimeMessage = true;
                BackendProcessNewMessage(msg);
            }

            return msg;
        }


        /// <summary>
        /// this is the primary way for outbound messages to get sent.
        /// </summary>
        private MessageWithUserID SendMessageEncrypted(
            SavedMessage sm,
            bool processLocalBackendAlso = false)
        {
            // Two separate conversions are made so the local copy keeps plain text while the
            // posted copy carries the encrypted fields.
            var msg = sm.ToMsg(AppID, FendaDorConfig.DeviceProfileID);
            var msgEncrypted = sm.ToMsg(AppID, FendaDorConfig.DeviceProfileID);
            msgEncrypted.MarkupText = FendaDorEncryption.EncryptAESStringToBase64(this, sm.TopicID, sm.MarkupText);
            msgEncrypted.Base64Data = FendaDorEncryption.EncryptAESStringToBase64(this, sm.TopicID, sm.Base64Data);
            msgEncrypted.AdditionalDataJson = FendaDorEncryption.EncryptAESStringToBase64(this, sm.TopicID, sm.AdditionalDataJson);
            // Only the encrypted copy is posted. Local backend processing, when requested, uses
            // the plain copy.
            msgEncrypted.Encrypted = true;
            Task.Factory.StartNew(() =>
            {
                PostObject(MessageWithUserID.MessageName, msgEncrypted);
            });

            if (processLocalBackendAlso)
            {
                msg.IsRealTimeMessage = true;
                BackendProcessNewMessage(msg);
            }

            return msg;
        }

        /// <summary>
        /// basically when someone uses CTRL_R, the cloud messages will catch up, but there will be a delay, ie to wait for event batch to post (up to 2 minutes)
        /// if a user wants to block on other user data, they'll need to instantly broadcast when they get the CTRL_R, which would be telling the cloud to get their data
        /// and update as soon as possible.
        /// </summary>
        public void BroadcastFileSyncNow()
        {
            try
            {

                // prevent spamming circle by those who didn't smell their own cloud farts
                int DEBOUNCE = 3;

                // Requests within 3 seconds of the last one are discarded. The timestamp is set
                // before the delayed post, so a burst of calls produces one broadcast.
                if (DateTime.UtcNow.Subtract(m_LastBroadcastFileSyncNow).TotalSeconds > DEBOUNCE)
                {
                    MessageWithUserID msg = new MessageWithUserID();
                    msg.MsgType = (int)MessageTypes.FileSyncNow;
                    msg.MsgTime = G.TimeFix.UtcNow;
                    msg.AppID = AppID;
                    msg.UserID = FendaDorConfig.DeviceProfileID;
                    m_LastBroadcastFileSyncNow = DateTime.UtcNow;

                    Task.Factory.StartNew(() =>
                    {
                        //Wait for the PASQL to have chance to save incoming if preceded with calls like SendMessageEncrypted()
                        ClientShared.SleepSafe(SLEEP_MS_WAITING_FOR_PASQL);

                        log.Info("Broadcasting FileSyncNow to peers - circle " + AppID);
                        PostObject(MessageWithUserID.MessageName, msg);
                    });
                }
                else
                {
                    log.DebugFormat("Discarding {0} since has been recently requested", new System.Diagnostics.StackFrame().GetMethod().Name);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }


        /// <summary>
        /// this is used to broadcast that the device cannot find the aes key that was used to encrypt a msg
        /// so cloud can return it without having to wait to ask for availability via the peer to peer mechanism
        /// 
        /// Note, to throttle, only attempting it for topics that are active within the past X hours.
        /// </summary>
        public void BroadcastAESKeyNotFound()
        {
            try
            {
                Task.Factory.StartNew(() =>
                {
                    var aesTopicIDsRequested = new List<string>();
                    // Only joined topics whose AES key is missing for this device are listed. The
                    // request is sent even when the list is empty.
                    foreach (var mergedTopic in GetTopicsUserIsJoinedTo())
                    {
                        if (mergedTopic.IsTopicAESKeyMissingForDeviceId(FendaDorConfig.DeviceProfileID))
                            aesTopicIDsRequested.Add(mergedTopic.ID);



                    }

                    log.InfoFormat("Broadcasting {0} to peers", MessageTypes.AESKeyNotFound);

                    //@CODESYNC_MANUAL_1A44289D88E34003A9DB290BF88E5576

                    //I didn't copy TLB code here because we don't generate AES files for the device anymore, so that logic is not needed
                    //the cloud will ensure it has the user's AES file, so we just need to request it
                    TripleBlastRecordJsonMessage(MessageTypes.AESKeyNotFound, aesTopicIDsRequested, false);
                });
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        internal void HandlePvmEverSynced(SyncStatusEventArgs evt)
        {
            try
            {
                // The flag only ever flips from false to true, once. It is saved under the
                // settings mutex so concurrent settings writers do not clash.
                if (!m_HasCompletedPvmSyncEver)
                {
                    //it will turn on the first time that the b0ottrap is complete from every cloud device
                    //we can add more bitflags here to wait for multiple conditions to be met as well.
                    if (evt.SyncStatus.SyncState.HasFlag(FileSyncState.FILE_SYNC_STATE_NON_USER_ATTACHMENT_COMPLETE)
                        ||
                        evt.SyncStatus.SyncState.HasFlag(FileSyncState.FILE_SYNC_STATE_PEER_FMAP_COMPLETE))
                    {
                        log.InfoFormat("{0} is flipping HasCompletedPvmSyncEver to true", new System.Diagnostics.StackFrame().GetMethod().Name);
                        m_HasCompletedPvmSyncEver = true;
                        var clientConfig = FendaDorConfig.GetCircleConfigFromAppID(AppID);
                        if (clientConfig != null)
                        {
                            using (new PaMutex(ClientSettings.MOD_SETTINGS_MUTEX, PaConstants.Threading.MUTEX_MEDIUM_WAIT, true))
                            {
                                clientConfig.HasCompletedPvmSyncEver = m_HasCompletedPvmSyncEver;
                                FendaDorConfig.Settings.Save();
                            }
                        }

                        //fire the event
                        OnFirstEverPvmSyncCompleted?.Invoke(this, null);
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => evt, false));
            }
        }

        public bool GetHasCompletedPvmSyncEver(bool loadFromCfg)
        {
            var retv = false;
            try
            {
                // With loadFromCfg, the persisted value is read; otherwise the in-memory flag is
                // used. A missing config or an exception yields false.
                if (loadFromCfg)
                {
                    var clientConfig = FendaDorConfig.GetCircleConfigFromAppID(AppID);
                    if (clientConfig != null)
                    {
                        retv = clientConfig.HasCompletedPvmSyncEver;
                    }
                }
                else
                {
                    retv = m_HasCompletedPvmSyncEver;
                }
            }
            catch (Exception ex)
            {
                var circleID = AppID;
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => circleID, false));
            }

            return retv;
        }

        public string GetAppFolder()
        {
            return m_appFolder;

        }

        public string GetCircleName()
        {
            string retv = string.Empty;
            try
            {
                // A missing settings container or circle settings is logged and yields an empty
                // name.
                retv = this.SoMgr.CircleSettingsContainer.CircleSettings.DisplayName;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return retv;
        }


        public List<MessageWithUserID> GetMessagesWithUserIdForObjectContext(string topicID, List<MessageTypes> msgTypes, ElapsedTimer et, string objectPath = null, string contextId = null, List<MessageSubTypes> msgSubTypes = null)
        {
            return PaSql.GetMessagesWithUserIdForObjectContext(topicID, msgTypes, et, objectPath, contextId, msgSubTypes);
        }
    }
}
