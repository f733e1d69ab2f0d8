/*
 * Keeps an in-memory list of chat entries for the client view. Entries arrive in bulk from the
 * database through Host.PaSql, or one message at a time from the messaging channels through
 * HandleChatStreamRelatedMessage. Every change to the list is made while holding the lock on
 * m_CurrentMessages, and m_SeenMessages records which message ids were already added so repeated
 * deliveries are skipped. After messages are added, EnsureAvatarThumbnailAndGroupByUser blanks
 * repeated avatars within runs of one profile on one day, and EnsureDayDividers or
 * CheckForDayDividerNeeded adds one divider entry per day. Edit and delete requests are sent only
 * after CheckMessageAge finds the target young enough.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Newtonsoft.Json;
using System.Diagnostics;
using MessagesPCL;
using System.Runtime.CompilerServices;

namespace NorneVio
{
    /// <summary>
    /// Implements the client side cache of messages.  Note it DOES NOT implement the actual JS via PortableWebViewCache.
    /// </summary>
    public class ClientSideMessageCache
    {
        private static IPALog m_log;
        /// <summary>
        /// Creates the class logger on first access and reuses it for every later call and every
        /// instance.
        /// </summary>
        private static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        /// <summary>
        /// Supplies database access through PaSql, profile lookups through PeerCache, topic
        /// settings and AES key checks; most methods use it without a null test, while
        /// CheckThumbNailOnDisk and UpdateMessagesWithNewUserDetails test it first.
        /// </summary>
        public FendaDorHost Host;

        /// <summary>
        /// Used to load all waiting messages into memory.  Original version of Hound loads all messages into
        /// JS memory so there was no need paging beyond that, now we must do the temporary paging work and assume
        /// all was in memory.
        /// </summary>
        public const string NO_FILTERING = null;

        /// <summary>
        /// Used when we want to then get all the messages for a given topic, which we might want to do
        /// when paging in messages before a given message.
        /// </summary>
        public const string NO_TARGET_OBJECTID = "";

        /// <summary>
        /// The ORDERED message currently in memory.
        /// </summary>
        private List<ChatEntryForJS> m_CurrentMessages = new List<ChatEntryForJS>();

        /// <summary>
        /// Holds the ids added by LoadPageOfMessages, AddCacheEntryForMsg and
        /// AddNonPvmBasedMessage, compared ignoring case under the current culture, so ids that
        /// differ only in letter case count as one message. AddUpdateDeleteMessage uses it to
        /// ignore repeat deliveries. It is emptied only by Clear, and the CurrentMessages setter
        /// leaves it untouched.
        /// </summary>
        public HashSet<string> m_SeenMessages = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="host"></param>
        public ClientSideMessageCache(FendaDorHost host)
        {
            Host = host;
        }

        /// current messages in more JS friendly format (but not necessairly the "serialized as one JS string" format, that leave to the port call to do),
        public List<ChatEntryForJS> CurrentMessages
        {
            // Returns a fresh list built and sorted by MessageDateTime under the lock, so callers
            // can enumerate it while other threads add messages; the list holds the same entry
            // objects as the cache, so changing a field on one changes the cached entry.
            get
            {
                List<ChatEntryForJS> lst = new List<ChatEntryForJS>();
                lock (m_CurrentMessages)
                {
                    // OrderBy is a stable sort, so entries with equal MessageDateTime keep the
                    // order they have in the underlying list.
                    lst = m_CurrentMessages.OrderBy(x => x.MessageDateTime).ToList();
                }
                return lst;
            }
            set
            {
                // The list is refilled, not replaced, since it is also the lock.
                lock (m_CurrentMessages)
                {
                    // Only the entries are replaced: no dividers or avatar grouping are added
                    // here, which is why GetChatEntriesFromDb calls
                    // EnsureAvatarThumbnailAndGroupByUser and EnsureDayDividers right after
                    // assigning.
                    m_CurrentMessages.Clear();
                    m_CurrentMessages.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Gives the same date-sorted snapshot as CurrentMessages, but passes it through DeepClone
        /// while still holding the lock, so no other thread changes the list during the sort and
        /// the clone.
        /// </summary>
        public List<ChatEntryForJS> GetDeepCloneCurrentMessagesLockSafe()
        {
            List<ChatEntryForJS> lst = new List<ChatEntryForJS>();
            lock (m_CurrentMessages)
            {
                lst = m_CurrentMessages.OrderBy(x => x.MessageDateTime).ToList().DeepClone();
            }
            return lst;
        }


        /// <summary>
        /// Appends one query result to the cache rather than replacing it. It records the requested
        /// page index, page size and target object id in a PagedResultSetInfo, hands that same
        /// object to GetMessagesFillOutMasterProfileDetails with the filters, adds the returned
        /// entries and their ids under the lock, then regroups avatars and adds missing day
        /// dividers. Exceptions are caught, so the caller always gets the info object back, filled
        /// as far as the method got.
        /// </summary>
        public PagedResultSetInfo LoadPageOfMessages(string topicId, int pageIndexRequested, int pageSize, List<MessageTypes> msgTypes, string targetObjectId, string objectPath, string contextId, List<MessageSubTypes> msgSubTypes)
         {
            PagedResultSetInfo pagedResultInfo = new PagedResultSetInfo();
            ElapsedTimer et = new ElapsedTimer(new StackFrame().GetMethod().Name);
            try
            {
                // grab messages from sql lite using the targetObjectId and adjusting the streampageIdex correctly
                // this is complicated becuase the msgs themselves have details we may want from the peer table joins, and we want a DateTime, not/string sort.
                pagedResultInfo.StreamPageIndex = pageIndexRequested;
                // Both the stream index and the requested index start out equal to the requested
                // page.
                pagedResultInfo.PageRequestedIndex = pageIndexRequested;

                pagedResultInfo.TargetObjectId = targetObjectId;
                pagedResultInfo.PageSize = pageSize;

                if (Host.PaSql == null)
                { // could be null due to database corruption, or what not, let the rest of the app keep working
                    log.WarnFormat("{0} PaSqlHost was null", new StackFrame().GetMethod().Name);
                    // Emptying goes through the setter, so the seen-id set still holds the ids of
                    // earlier messages.
                    CurrentMessages = new List<ChatEntryForJS>();
                }
                else
                {
                    var msgs = Host.PaSql.GetMessagesFillOutMasterProfileDetails(Host.PaSql, topicId, msgTypes, et, objectPath, contextId, msgSubTypes, pagedResultInfo);
                    // The append and the id union happen under one lock, so AddCacheEntryForMsg,
                    // which checks the seen set under the same lock, cannot add one of these
                    // messages a second time.
                    lock (m_CurrentMessages)
                    {
                        m_CurrentMessages.AddRange(msgs);
                        m_SeenMessages.UnionWith(msgs.Select(qry => qry.MsgID));
                    }
                    // Both steps take the lock themselves, so they run after this method has
                    // released it; grouping runs before the dividers are added, as in
                    // GetChatEntriesFromDb.
                    EnsureAvatarThumbnailAndGroupByUser(et);
                    EnsureDayDividers();
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to EH.StdLogException together with the topic id and is
                // not rethrown.
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => topicId, false));
            }
            return pagedResultInfo;
        }


        /// <summary>
        /// Replaces the whole cache with every stored message of the topic that passes the type,
        /// path, context and sub-type filters, using one page of Int32.MaxValue entries from stream
        /// index 1, then regroups avatars and adds day dividers. The result is left in the cache
        /// for CurrentMessages to return. If nothing was found and the topic is private, it asks
        /// the host to check for missing device AES keys.
        /// </summary>
        public void GetChatEntriesFromDb(string topicID, List<MessageTypes> msgTypes, ElapsedTimer et, string objectPath, string contextId, List<MessageSubTypes> subTypes)
        {
            try
            {

                if (Host.PaSql == null)
                { // could be null due to database corruption, or what not, let the rest of the app keep working
                    log.WarnFormat("{0} PaSqlHost was null", new StackFrame().GetMethod().Name);
                    CurrentMessages = new List<ChatEntryForJS>();
                }
                else
                {
                    PagedResultSetInfo paging = new PagedResultSetInfo() { PageSize = Int32.MaxValue, StreamPageIndex = 1 };

                    // Assigning through the setter clears and refills the shared list under its
                    // lock rather than swapping the reference.
                    CurrentMessages = Host.PaSql.GetMessagesFillOutMasterProfileDetails(Host.PaSql, topicID,
                        msgTypes, et, objectPath, contextId, subTypes, paging);
                    EnsureAvatarThumbnailAndGroupByUser(et);
                    EnsureDayDividers();

                    // Dividers are created only for existing messages, so the count is still zero
                    // after EnsureDayDividers exactly when the query returned no messages.
                    if (CurrentMessages.Count == 0)
                    {
                        TopicMergedSettings tms = Host.GetMergedTopicByID(topicID);
                        if (tms != null)
                        {
                            // Only a topic that was found and whose public flag converts to false
                            // leads to the key check; a topic with no merged settings skips it.
                            if (tms.PublicSettings.IsPublicTopic.NullSafeToBool(true) == false)
                            { // when we have ZERO messages, in PRIVATE conversation, check for missing AESKey issues (at deep level, so we don't keep retrying)
                                log.InfoFormat("#2398 {0} found an empty private topic, so checking for missing DeviceAESKeys", EH.MethodName("GetChatEntriesFromDb"));
                                Host.TestForMissingAESKeysBroadcastIfNeeded();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => topicID, false));
            }
        }


        #region System Messages
        /// <summary>
        /// Puts a client side system message in the cache with the System User.
        /// </summary>
        /// <param name="message"></param>
        public string ShowSystemInternalInfoMessage(string message)
        {
            // The generated GUID is returned so the caller can find the entry again, for example
            // through GetMsgById; it stays empty when building the entry fails before the id is
            // assigned.
            string genMessageID = string.Empty;
            try
            {
                var dummyMsg = new ChatEntryForJS();  // make a fake message object with enough info to write to the cache and display it
                dummyMsg.MessageType = 100; // custom, see common.js "else if (msg.MessageType == 100)"
                dummyMsg.MarkupText = dummyMsg.MarkupTextNotEnhanced = message; // allow manual markup (like quote/emoji harnists on the message)
                // A new GUID on every call, so showing the same text twice gives two separate
                // entries.
                dummyMsg.MsgID = genMessageID = System.Guid.NewGuid().ToString();
                // An empty MasterProfileID is not null, so EnsureAvatarThumbnailAndGroupByUser
                // still groups this entry and hands the empty id to CheckThumbNailOnDisk.
                dummyMsg.MasterProfileID = string.Empty;
                // The thumbnail and the avatar use the same robot image, requested with the second
                // argument true for the thumbnail and false for the avatar.
                dummyMsg.ThumbnailPath = ClientShared.Instance.PlatformSpecificHandler.GetThumbnailPlatformPathForImageFile(WellKnownImages.ROBOT_PERSON_IMAGE, true);
                dummyMsg.avatarPath = ClientShared.Instance.PlatformSpecificHandler.GetThumbnailPlatformPathForImageFile(WellKnownImages.ROBOT_PERSON_IMAGE, false);
                dummyMsg.DeviceProfileId = string.Empty;
                // MessageDateTime places the entry in the sorted snapshot after everything older,
                // and MessageTime is the value CheckMessageAge reads if an edit or delete is ever
                // attempted on it.
                dummyMsg.MessageDateTime = DateTime.UtcNow;
                dummyMsg.MessageTime = DateTimeExtensions.UtcToJavascriptMillisecondsLocal(dummyMsg.MessageDateTime);
                dummyMsg.MessageHeaderName = "System";
                dummyMsg.MessageHeaderDateTime = dummyMsg.MessageDateTime.ToLocalTime().ToShortTimeString();
                dummyMsg.UserName = "System User";
                dummyMsg.Deleted = false;

                // Appended at the end; AddNonPvmBasedMessage records the id but adds no day
                // divider and does not regroup avatars.
                AddNonPvmBasedMessage(dummyMsg, null);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }

            return genMessageID;
        }

        /// <summary>
        /// Used to show the wait message, included on these messages is they get removed automattically be Hound and just the message reset on on timeframe intervals
        /// </summary>
        public void LoadWaitMessageIntoCache()
        {
            // Each call appends another wait entry with a fresh id, and nothing in this method
            // removes the earlier ones.
            try
            {
                var dummyMsg = new ChatEntryForJS();  // make a fake message object with enough info to write to the cache and display it

                dummyMsg.MessageType = 100; // custom, see common.js "else if (msg.MessageType == 100)"
                dummyMsg.MarkupText = dummyMsg.MarkupTextNotEnhanced = "Please wait while peer data is synced.";
                dummyMsg.MsgID = System.Guid.NewGuid().ToString();
                dummyMsg.MasterProfileID = string.Empty;
                // Unlike ShowSystemInternalInfoMessage, both the thumbnail and the avatar path use
                // the variant requested with true.
                dummyMsg.ThumbnailPath = dummyMsg.avatarPath = ClientShared.Instance.PlatformSpecificHandler.GetThumbnailPlatformPathForImageFile (WellKnownImages.ROBOT_PERSON_IMAGE, true);
                dummyMsg.DeviceProfileId = string.Empty;
                dummyMsg.MessageDateTime = DateTime.UtcNow;
                dummyMsg.MessageTime = DateTimeExtensions.UtcToJavascriptMillisecondsLocal(DateTime.UtcNow);
                dummyMsg.MessageHeaderName = "System";
                dummyMsg.MessageHeaderDateTime = DateTime.UtcNow.ToLocalTime().ToShortTimeString();
                dummyMsg.UserName = "System User";
                dummyMsg.Deleted = false;

                AddNonPvmBasedMessage(dummyMsg, null);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

        /// <summary>
        /// Queries the host to determine if the AES key to pull off messages isn't present yet,
        /// and does fun UI stuff to inform the user.
        /// </summary>
        /// <param name="topicID"></param>
        /// <returns></returns>
        public bool IsWaitingForTopicKey(string topicID)
        {
            // When the key is missing, a wait entry is appended as a side effect, so every call
            // that returns true adds one more wait entry.
            bool bIsWaiting = Host.IsAESKeyMissingForTopic(topicID);

            if (bIsWaiting)
            {
                LoadWaitMessageIntoCache();
            }


            return bIsWaiting;
        }

        #endregion System Messages

        /// <summary>
        /// Finds a cached message by its message id.
        /// </summary>
        /// <param name="msgId"></param>
        /// <returns></returns>
        public ChatEntryForJS GetMsgById(string msgId)
        {
            ChatEntryForJS jsEntry = null;
            try
            {
                lock (m_CurrentMessages)
                {
                    // Uses ordinary == comparison, so the letter case of the id must match
                    // exactly, unlike GetMarkupForMsgID and CheckMessageAge; returns null when no
                    // entry matches or the lookup throws.
                    jsEntry = m_CurrentMessages.Where(qry => qry.MsgID == msgId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msgId, false));
            }

            return jsEntry;
        }

        /// <summary>
        /// Used by Clipboard Harnist, to pull message that are going to the clipboard for editing.
        /// </summary>
        /// <param name="msgID"></param>
        /// <returns></returns>
        public string GetMarkupForMsgID(string msgID)
        {
            // Returns the markup as received, before EnhanceMarkup was applied (see
            // AddUpdateDeleteMessage), or an empty string when the id is not cached or the lookup
            // fails; entries flagged Deleted still return their markup.
            var markup = string.Empty;
            ChatEntryForJS item;
            try
            {
                lock (m_CurrentMessages)
                {
                    item = m_CurrentMessages.Where(qry => qry.MsgID.EqualsInsensitive(msgID)).FirstOrDefault();
                    if (item != null)
                    {
                        markup = item.MarkupTextNotEnhanced;
                    }
                    else
                    {
                        log.WarnFormat("{0} could not find message for {1}", new StackFrame().GetMethod().Name, msgID);
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msgID, false));
            }

            return markup;

        }

        /// <summary>
        /// Adds a day divider entry for each day that has messages but no divider yet.
        /// </summary>
        public void EnsureDayDividers()
        {
            // Computes a divider id from each entry's MessageDateTime and queues one NewDayDivider
            // for every day with no divider yet, built from the first entry of that day in current
            // list order. For example, entries on two days with no dividers yield two new
            // dividers, and running again adds none because both ids are then present.
            ElapsedTimer et = new ElapsedTimer(new StackFrame().GetMethod().Name);
            try
            {
                lock (m_CurrentMessages)
                {
                    List<ChatEntryForJS> newDayMessages = new List<ChatEntryForJS>();
                    // Existing divider ids seed the list, so repeated calls never add a second
                    // divider for the same day.
                    List<string> seenDivider = m_CurrentMessages.Where(qry => qry.ClientEntryType == EntryTypeEnum.DayDivider).Select(qry => qry.DayDividerID).ToList();
                    foreach (ChatEntryForJS item in m_CurrentMessages)
                    {
                        var entryDayDivID = ChatEntryForJS.GetDayDividerId(item.MessageDateTime); // point all msg at day divider, in ISO
                        if (!seenDivider.Contains(entryDayDivID))
                        {
                            seenDivider.Add(entryDayDivID);
                            // New dividers are collected in a separate list because adding to
                            // m_CurrentMessages inside this foreach would throw
                            // InvalidOperationException.
                            newDayMessages.Add(ChatEntryForJS.NewDayDivider(item));
                        }
                    }

                    // Dividers go to the end of the list, not next to their day's messages; only
                    // the date sort in CurrentMessages and GetDeepCloneCurrentMessagesLockSafe
                    // puts entries in order.
                    m_CurrentMessages.AddRange(newDayMessages);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            et.ElapsedMs("done", 200);

        }



        /// <summary>
        /// Called by AzureMessageReceiving class, and communications channels, to inform
        /// the current instances we have a chat data change.  Possible perf problem with async tasks on each msg
        /// also - need to kmow a chat stream is for the current user
        /// </summary>
        /// <param name="msg"></param>
        public void HandleChatStreamRelatedMessage(MessageWithUserID msg)
        {
            string msgIdAffected = string.Empty;

            // msg.UserID is passed as the device profile id, and the platform handler is notified
            // only when the cache changed, with the changed entry's id, which for an edit or
            // delete is the target message.
            if (AddUpdateDeleteMessage(msg, msg.UserID, out msgIdAffected))
            {
                ClientShared.Instance.PlatformSpecificHandler.MsgAffectedByAddUpdate(msgIdAffected);
            }
        }

        public void Clear()
        {
            lock (m_CurrentMessages)
            {
                // Clearing both together under one lock means messages loaded afterwards are
                // accepted again rather than skipped as already seen.
                m_CurrentMessages.Clear();
                m_SeenMessages.Clear();
            }
        }

        /// <summary>
        /// Applies an edit or delete to a cached message, or adds a new message not seen before.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="deviceProfileID"></param>
        /// <returns></returns>
        public bool AddUpdateDeleteMessage(MessageWithUserID msg, string deviceProfileID, out string msgIdAffected)
        {
            // Returns true only when the cache changed: an edit or delete whose target entry is
            // cached, or a message whose id is not yet in m_SeenMessages. An edit or delete for an
            // entry that is not cached is dropped and returns false, and so is a repeat delivery.
            bool bSafeUpdate = false;

            msgIdAffected = string.Empty;
            ChatEntryForJS jsMsg;
            try
            {
                // The affected id starts as the incoming message id and stays so unless an edit or
                // delete target is found below.
                msgIdAffected = msg.MsgID;
                if (msg.IsEditDeleteMarkup())
                {
                    // find the message being "Edited" and update in place
                    lock (m_CurrentMessages)
                    {
                        // The edit or delete names its target in msg.Context, matched here
                        // ignoring case.
                        jsMsg = m_CurrentMessages.Where(qry => qry.MsgID.EqualsInsensitive (msg.Context)).FirstOrDefault();
                        if (jsMsg != null)
                        {
                            // Any edit-or-delete kind other than MessageMarkupTextEdited is
                            // treated as a delete.
                            if (msg.MsgType == (int)MessageTypes.MessageMarkupTextEdited)
                            {
                                // The raw markup is kept for GetMarkupForMsgID, while the enhanced
                                // markup is what the view shows.
                                jsMsg.MarkupTextNotEnhanced = msg.MarkupText;
                                jsMsg.MarkupText = ClientShared.Instance.PlatformSpecificHandler.EnhanceMarkup(msg.MarkupText);
                            }
                            else
                            {
                                // The entry stays in the list with the flag set;
                                // EnsureAvatarThumbnailAndGroupByUser leaves flagged entries out.
                                jsMsg.Deleted = true;
                            }
                            msgIdAffected = msg.Context;
                            bSafeUpdate = true;
                        }

                    }

                }
                else
                {
                    // This check is made without the lock; AddCacheEntryForMsg checks again under
                    // the lock before adding.
                    if (m_SeenMessages.Contains(msg.MsgID) == false)
                    {
                        AddCacheEntryForMsg(msg, deviceProfileID);
                        bSafeUpdate = true;
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msg, false));
            }

            return bSafeUpdate;
        }


        /// <summary>
        /// Original code thumbnail images as paths in JS and used the initials in the DIV tht had the image set as a background
        /// Needed when the image url fails to load, then initials shows up, thus avoiding no image being shown.
        /// 
        /// Now we have better laod based purly based on platform page availabitly, and a thumbnail path, so new algorithm sincee April 2016
        /// IDEAS:
        ///  * add a bool bool isDuplicateImageName to each entry as you iterate over... set to none until set
        ///   set it false when a duplicate thumbnail is spoted and only correct real name there.
        ///   Make the moduel NULL if there is no Name to reuse
        ///   if the date timestamp is the same, and the Model is the same, and the bool flag is not set, and ithe Module/deviceProfileID is the same then you know you can
        ///   blank the name out and skip doing the image check, because its done and will be faster
        ///   
        /// <returns></returns>
        /// </summary>
        public void  EnsureAvatarThumbnailAndGroupByUser(ElapsedTimer et)
        {
            // Holds the profile ids whose thumbnail was already saved in this pass, so each
            // profile is written at most once per call; every call starts with an empty set and
            // saves again.
            HashSet<string> thumbFileCreated = new HashSet<string>();
            try
            {
                // C# locks are re-entrant, so AddCacheEntryForMsg can call this method while it
                // already holds the same lock.
                lock (m_CurrentMessages)
                {
                    string prevDayID = string.Empty;

                    // Deleted entries are left out, so they neither keep nor lose an avatar and do
                    // not break a run; the sorted list holds the cached entry objects, so blanking
                    // avatarPath below changes the cache itself.
                    List<ChatEntryForJS> lst = m_CurrentMessages.Where(qry => qry.Deleted == false).OrderBy(qry => qry.MessageDateTime).ToList();

                    foreach (ChatEntryForJS entry in lst)
                    {
                        // A null MasterProfileID resets prevDayID, so the next entry always keeps
                        // its avatar; an empty id is not null and takes the normal path.
                        if (entry.MasterProfileID == null)
                        { // Problem with devices, so never permit 2 in row.
                            prevDayID = string.Empty;
                        }
                        else
                        {
                            CheckThumbNailOnDisk(thumbFileCreated, entry.MasterProfileID);

                            // Entries with no avatar path skip the comparison but still set
                            // prevDayID below, so an entry blanked in an earlier pass still
                            // continues its run.
                            if (entry.avatarPath.NotNullEmpty()) // only manage the duplicate check if it was even loaded
                            {
                                // Example: on one day, A at 9:00, A at 9:05, B at 9:10 and A at
                                // 9:20 give keys A-d, A-d, B-d and A-d; the second A is blanked, B
                                // keeps its avatar, and the last A keeps its avatar because the
                                // entry before it was B.
                                if (GetDayMpfIdDayDividerKey(entry) == prevDayID)
                                {
                                    if (entry.MessageType != 101)  // Special image on system msg.
                                    {
                                        entry.avatarPath = string.Empty; // it was a duplicate path being displayed so change it, no'null' will trigger not update from browser
                                    }
                                }
                            }
                            prevDayID = GetDayMpfIdDayDividerKey(entry);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            et.ElapsedMs("done", 200);

        }

        /// <summary>
        /// HashSet.Add returns false for a profile already in the set, so the profile lookup and
        /// thumbnail save happen only the first time; a profile the peer cache cannot find is
        /// logged and skipped.
        /// </summary>
        private void CheckThumbNailOnDisk(HashSet<string> seenUser, string masterProfileId)
        {
            try
            {
                if (Host != null)
                {
                    // only want to save thumbnails once per message flow, HashSet adds adn says is new or not
                    if (seenUser.Add(masterProfileId))
                    {
                        MasterProfileSettings pf = Host.PeerCache.GetMasterProfileByID(masterProfileId);
                        if (pf != null)
                        {
                            ImageRelated.SaveThumbnailFileToDisk(UserInterfaceShared.GetMasterProfileImageBytesSafe(pf));
                        }
                        else
                        {
                            log.InfoFormat("{0} failed to get GetMasterProfileByID for mpf:{1}", new StackFrame().GetMethod().Name, masterProfileId);
                        }
                    }
                }
                else
                {
                    log.InfoFormat("{0} failed host was null for mpf:{1}", new StackFrame().GetMethod().Name, masterProfileId);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => masterProfileId, false));
            }
        }

        /// <summary>
        /// Used to update the currently chat avatar URL for browsers to pull down from cache, only call this when a new User profile image is pushed AFTER you created a message
        /// from this user.  Since the browser pulls the image option either as a URL or base64 string embedded in the JS op, as the user logs in.
        /// </summary>
        /// <param name="masterProfileID"></param>
        public void UpdateMessagesWithNewUserDetails(string masterProfileID, List<string> listMessagesForMasterProfile)
        {
            // Sets the name and avatar path on every cached entry of the profile and appends their
            // ids to the caller's listMessagesForMasterProfile, which must not be null. Entries
            // with no MasterProfileID are matched through their device profile, ignoring case, and
            // get the id filled in; entries that have one match only by ==. Nothing changes when
            // Host is null or the profile is not found.
            try
            {
                if (Host != null)
                {
                    ElapsedTimer et = new ElapsedTimer(EH.MethodName("UpdateMessagesWithNewUserDetails"));
                    log.InfoFormat("{0} for MPF {1}", new StackFrame().GetMethod().Name, masterProfileID);
                    MasterProfileSettings pf = Host.PeerCache.GetMasterProfileByID(masterProfileID);
                    if (pf != null)
                    {

                        lock (m_CurrentMessages)
                        {
                            // The avatar path is computed once and shared by every matching entry.
                            string thePath = ClientShared.Instance.PlatformSpecificHandler.GetAvatarPathForMasterProfile(pf);
                            foreach (ChatEntryForJS item in m_CurrentMessages)
                            {
                                if (item.MasterProfileID.IsNullEmpty ())
                                {
                                    // System entries carry an empty DeviceProfileId, which is not
                                    // null, so they still reach the device lookup.
                                    if (item.DeviceProfileId != null)
                                    {
                                        MasterProfileSettings pfd = Host.PeerCache.GetMasterProfileForDeviceID(item.DeviceProfileId); ;
                                        if (pfd != null)
                                        {
                                            if (pfd.MasterProfileID.EqualsInsensitive(masterProfileID))
                                            {
                                                listMessagesForMasterProfile.Add(item.MsgID);
                                                item.MasterProfileID = pfd.MasterProfileID;
                                                item.UserName = pf.MasterProfileDisplayName;
                                                item.avatarPath = thePath;
                                            }
                                        }
                                    }
                                }
                                else if (item.MasterProfileID == pf.MasterProfileID)
                                {
                                    item.UserName = pf.MasterProfileDisplayName;
                                    item.avatarPath = thePath;
                                    listMessagesForMasterProfile.Add(item.MsgID);
                                }

                            }
                        }
                        // Every matched entry just received a full avatar path, so grouping runs
                        // again to blank the repeats within each run.
                        EnsureAvatarThumbnailAndGroupByUser(et);
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => masterProfileID, false));
            }
        }


        /// <summary>
        /// Clones the information and adds it into the cache.
        /// </summary>
        /// <param name="deviceProfileID"></param>
        private void AddCacheEntryForMsg(MessageWithUserID msg, string deviceProfileID)
        {
            try
            {
                // The entry is built before taking the lock; the seen check below then decides
                // under the lock whether it is kept.
                ChatEntryForJS js = ChatEntryForJS.FromMessageWithUserIdFillOutMasterProfileDetails(msg, Host);
                lock (m_CurrentMessages)
                {
                    // The same message delivered on another thread meanwhile is added once.
                    if (m_SeenMessages.Contains(js.MsgID)) return;
                    // Must run inside the lock, because CheckForDayDividerNeeded reads and appends
                    // to m_CurrentMessages without locking; the divider is added before the
                    // message itself.
                    CheckForDayDividerNeeded(msg, js); // add divider in front before main message if needed

                    m_CurrentMessages.Add(js);
                    m_SeenMessages.Add(js.MsgID);

                    ElapsedTimer et = new ElapsedTimer(EH.MethodName("AddCacheEntryForMsg"));
                    // Called while still holding the lock, which the re-entrant lock permits.
                    EnsureAvatarThumbnailAndGroupByUser(et);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => deviceProfileID, false), ReflectionHelper.PrintNameVal(() => msg, false));
            }

        }


        /// <summary>
        /// First message of a given day, needs a divider to go in front.  We add ONLY the divider, not
        /// the timestamps.  Resiliant against decode failures or msgs out of order, as we don't use: NewestMessage (high watermark) or OldestMessageDateTime (low watermark)
        /// and date ranges might be determinable by checking first msgDateTime and last msgDateTime.
        /// </summary>
        /// <param name="js"></param>
        private void CheckForDayDividerNeeded(MessageWithUserID msg, ChatEntryForJS js)
        {
            // The divider id comes from the raw message's MsgTime, and the whole list is searched
            // for a divider with that id; the new divider is built from the converted entry.
            string thisID = ChatEntryForJS.GetDayDividerId(msg.MsgTime);
            var cachedEntry = m_CurrentMessages.Where(qry => qry.ClientEntryType == EntryTypeEnum.DayDivider && qry.DayDividerID == thisID).FirstOrDefault();
            if (cachedEntry == null) // new divider, so make it and add it in
            {
                m_CurrentMessages.Add(ChatEntryForJS.NewDayDivider(js));
            }
        }

        /// <summary>
        /// Checks the message may still be edited, then sends the edit message off.
        /// </summary>
        /// <returns>the result of the age check and send.</returns>
        /// 
        public dtoResult SaveEditedMessage(FendaDorHost host, string channelId, ChatHostType hostType, string commentID, string editedMarkup, string msgIdBeingEdited)
        {
            // CheckMessageAge sets the result on dto, and the edit is sent only when it succeeded;
            // the cache itself is not changed here, and an exception turns into a failed dto
            // carrying the exception message.
            dtoResult dto = new dtoResult();
            try
            {
                log.InfoFormat("{0} msgid:{1}\r\nnewMarkup:{2}", new StackFrame().GetMethod().Name, msgIdBeingEdited, editedMarkup);

                CheckMessageAge(msgIdBeingEdited, dto, host);

                if (dto.Result)
                {
                    UserInterfaceShared.SendMarkupTextMessage ( MessageTypes.MessageMarkupTextEdited, UserInterfaceShared.GetMsgSubType(hostType), host, editedMarkup, channelId, msgIdBeingEdited, commentID, "");
                }
            }
            catch (Exception ex)
            {
                dto.Failed(ex.Message);
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msgIdBeingEdited, false), ReflectionHelper.PrintNameVal(() => channelId, false));
            }
            return dto;
        }  // saveEditedMsg



        private string GetDayMpfIdDayDividerKey(ChatEntryForJS entry)
        {
            // Example: MasterProfileID "p1" and DayDividerID "d" give "p1-d", so two entries share
            // a key only when both profile and day divider id match.
            return string.Format("{0}-{1}", entry.MasterProfileID, entry.DayDividerID);
        }

        /// <summary>
        /// A null position appends; otherwise the entry is inserted at that index, which must be
        /// from 0 to Count or ArgumentOutOfRangeException propagates, since this method catches
        /// nothing. The id is recorded so AddUpdateDeleteMessage later ignores a message with the
        /// same id; no divider or avatar grouping is done here.
        /// </summary>
        public void AddNonPvmBasedMessage(ChatEntryForJS js, int? position)
        {
            lock (m_CurrentMessages)
            {
                if (!position.HasValue)
                {
                    m_CurrentMessages.Add(js);
                }
                else
                {
                    m_CurrentMessages.Insert(position.Value, js);
                }
                m_SeenMessages.Add(js.MsgID);
            }
        }


        /// <summary>
        /// Checks the message may still be deleted, then sends the delete message off.
        /// </summary>
        /// <returns>the result of the age check and send.</returns>
        public dtoResult MarkMessageDeleted(FendaDorHost host, string channelId, ChatHostType hostType, string objectPath, string msgIdToDelete)
        {
            log.InfoFormat("{0} msgid:{1}", new StackFrame().GetMethod().Name, msgIdToDelete);
            dtoResult dto = new dtoResult();
            try
            {
                CheckMessageAge(msgIdToDelete, dto, host);
                if (dto.Result)
                {
                    // The delete carries empty markup, and objectPath is passed in the position
                    // where SaveEditedMessage passes commentID.
                    UserInterfaceShared.SendMarkupTextMessage(MessageTypes.MessageDeleted, UserInterfaceShared.GetMsgSubType(hostType), host, "", channelId, msgIdToDelete, objectPath, "");
                }
            }
            catch (Exception ex)
            {
                dto.Failed(ex.Message);
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => channelId, false), ReflectionHelper.PrintNameVal(() => msgIdToDelete, false));
            }
            return dto;
        }  // markMessageDeleted

        /// <summary>
        /// Ensure we allow editing and deleting to occur only on messages younger than the configured maximum age,
        /// and do not allow a hacked client to change that in js.
        /// </summary>
        /// <param name="msgId"></param>
        /// 
        private void CheckMessageAge(string msgId, dtoResult dto,FendaDorHost host)
        {
            // Looks up the cached entry ignoring case and fails when it is missing. Example: with
            // a limit of 30, a 45-minute-old message fails, while one exactly 30 minutes old
            // passes because the test is strictly greater. When MaxAgeToEditDeleteMsg is null, the
            // lifted comparison is false and the check succeeds. Exceptions are passed with dto to
            // Logging.LogExceptionSetErrorMessage.
            try
            {
                ChatEntryForJS msg = m_CurrentMessages.Where(qry => qry.MsgID.EqualsInsensitive(msgId)).FirstOrDefault();
                if (msg != null)
                {
                    DateTime timeNow = G.TimeFix.UtcNow;
                    string msgTime = msg.MessageTime; // is js format of msg time

                    // MessageTime holds JavaScript milliseconds as a string; it is converted back
                    // to a UTC DateTime and the age is taken in fractional minutes.
                    double totalMinutesAge = timeNow.Subtract(msgTime.ToDateTimeUtcFromJavaScriptMilliseconds()).TotalMinutes;
                    int? settingsMaxAgeToEditDeleteMsg = host.Settings.MaxAgeToEditDeleteMsg;

                    if (totalMinutesAge > settingsMaxAgeToEditDeleteMsg)
                    {
                        dto.Failed("This message is too old to be edited or modified.");
                        log.Warn(" " + ReflectionHelper.MiniPrint(() => timeNow) + " " + ReflectionHelper.MiniPrint(() => msgTime) + "  " + ReflectionHelper.MiniPrint(() => totalMinutesAge) + " " + ReflectionHelper.MiniPrint(() => settingsMaxAgeToEditDeleteMsg) + " ");
                    }
                    else
                    {
                        dto.Succeeded(string.Empty);
                    }

                }
                else
                {
                    dto.Failed($"Unable to find message {msgId}");
                }
            }
            catch (Exception ex)
            {
                Logging.LogExceptionSetErrorMessage(log, dto, ex, "Unable to check message age.");
            }
        }


    }  // class
}  // namespace
