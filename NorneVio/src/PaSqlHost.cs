/*
 * Every use of the host's single SQLite connection is serialized through RunLocked, which locks on
 * the database path. The constructor builds the schema and then replays the PVM files.
 * PrivateMessageFileArrived reads each file's new records and passes every one to
 * StoreSavedMessage, which applies metadata, inserts the message once and folds in edits and
 * deletes. The Get methods build parameterized SQL through AddFilters and turn rows into
 * MessageWithUserID through ToMessage, so callers always get UTC times and the host's AppID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MessagesPCL;
using Newtonsoft.Json;
using SQLite;
using prot3g;

namespace NorneVio
{
    /// <summary>
    /// The host's local SQLite store (SysFiles/pasql.db3 in the host's app folder). Messages reach
    /// it only through PVM files: this device's own file right after each append, peers' files when
    /// they are downloaded, and every PVM of the host once at start. Each file is read on from where
    /// the last read stopped (PaSqlPvmInfo). Edits and deletes are folded into the message they
    /// name, ObjectMetadata messages into PaSqlObjectMetaTable.
    /// </summary>
    public class PaSqlHost
    {
        private static IPALog m_log;
        /// <summary>
        /// Created on first use and shared by all instances.
        /// </summary>
        private static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        const string PASQL_DB_FILE_NAME = "pasql.db3";
        /// <summary>
        /// Key of the PaSqlKeyValuePairs row that holds the message ticks of the last value applied
        /// for one meta type and context. For example, meta type 3 on context "abc" gives
        /// "MetaTime|3|abc".
        /// </summary>
        const string META_TIME_KEY_FORMAT = "MetaTime|{0}|{1}";

        FendaDorHost m_host;
        string m_dbPath;
        SQLiteConnection m_db;

        public PaSqlFmapTable PaSqlFmap { get; set; }

        /// <summary>
        /// Opens (or creates) the database of the host and reads every PVM file of the host that has
        /// grown since it was last read. Throws when the database cannot be opened.
        /// </summary>
        public PaSqlHost(FendaDorHost host)
        {
            m_host = host;
            m_dbPath = PaConverters.GetLocalSysFilePathStatic(PASQL_DB_FILE_NAME, host);
            try
            {
                Paths.EnsureFolderExistsForFile(m_dbPath);
                // The lambda ignores its argument, which is still null here. The connection is
                // opened and the schema created while the lock on this path is held.
                RunLocked(db =>
                {
                    m_db = new SQLiteConnection(m_dbPath);
                    m_db.CreateTable<PaSqlMsgWithUserID>();
                    m_db.CreateTable<PaSqlPvmInfo>();
                    m_db.CreateTable<PaSqlSyncedFileInfo>();
                    m_db.CreateTable<PaSqlObjectMetaTable>();
                    m_db.CreateTable<PaSqlKeyValuePairs>();
                    m_db.CreateTable<PaSqlUnreadInfo>();
                    m_db.CreateTable<PaSqlFileRecord2>();
                    // These indexes serve the lookups below: the MsgId duplicate check and fetch,
                    // the TopicID filter, and the edit/delete search by Context.
                    m_db.CreateIndex("PaSqlMsgWithUserID", "MsgId");
                    m_db.CreateIndex("PaSqlMsgWithUserID", "TopicID");
                    m_db.CreateIndex("PaSqlMsgWithUserID", "Context");
                    return true;
                });
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => m_dbPath, false));
                // Rethrows so that no PaSqlHost exists without an open connection.
                throw;
            }
            // Created only after the connection is open, because it is given this instance.
            PaSqlFmap = new PaSqlFmapTable(this);

            // Startup replay. Files whose size matches the stored size return at once, so only
            // what they gained gets read.
            foreach (var pvmPath in Directory.GetFiles(host.GetAppFolder(), "*.pvm", SearchOption.AllDirectories))
            {
                PrivateMessageFileArrived(pvmPath);
            }
        }

        internal T RunLocked<T>(Func<SQLiteConnection, T> work)
        {
            // All access to m_db goes through here. The work runs while the lock is held, so it
            // must not wait on another thread that needs the same lock.
            lock (LockObjectForPath.GetLockObjectForPath(m_dbPath))
            {
                return work(m_db);
            }
        }

        /// <summary>
        /// Reads the records the PVM file gained since its last read and stores them as messages of
        /// the device the file is named after. A file that got shorter was replaced and is read again
        /// from the start; messages already stored are skipped by MsgId.
        /// </summary>
        public void PrivateMessageFileArrived(string fullPath)
        {
            try
            {
                var deviceProfileId = PaConverters.GetDeviceProfileIdFromPvmPath(fullPath);
                RunLocked(db =>
                {
                    // A file that has not been seen before gets a new info row keyed by its full
                    // path.
                    var info = db.Find<PaSqlPvmInfo>(fullPath) ?? new PaSqlPvmInfo() { PvmPath = fullPath };
                    long length = new FileInfo(fullPath).Length;
                    // Equal size is taken to mean nothing new, so a file rewritten to exactly the
                    // same length is not read again.
                    if (length == info.PvmFileSize)
                        return false;

                    long position = info.PvmFileSize;
                    // Example: stored size 5000 and current length 3000 means reading starts at 0
                    // and the read index starts over.
                    if (length < info.PvmFileSize)
                    {
                        position = 0;
                        info.PvmReadIndex = 0;
                    }

                    // position comes back moved to where reading stopped. That value, not the file
                    // length, is saved as the start point for the next read.
                    var sms = RobustFileReaderWriter.ReadSavedMessages(fullPath, ref position);
                    // The new messages and the updated info row commit together. If any store
                    // throws, everything rolls back, the old size stays, and the next arrival
                    // reads the same records again.
                    db.RunInTransaction(() =>
                    {
                        foreach (var sm in sms)
                        {
                            StoreSavedMessage(db, sm, deviceProfileId);
                        }
                        info.PvmReadIndex += sms.Count;
                        info.PvmFileSize = position;
                        db.InsertOrReplace(info);
                    });
                    return true;
                });
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the constructor's loop moves on to the
                // next file.
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fullPath, false));
            }
        }

        private void StoreSavedMessage(SQLiteConnection db, SavedMessage sm, string deviceProfileId)
        {
            // Metadata is applied before the persistable and duplicate checks, so a SetMetaData
            // record that is read again is applied again. The time check in StoreObjectMetadata
            // keeps it from overwriting a newer value.
            if (sm.MessageType == (int)MessageTypes.SetMetaData)
            {
                StoreObjectMetadata(db, sm, deviceProfileId);
            }

            if (!PaSqlMsgWithUserID.IsPersistable(sm))
                return;

            // Skipping a known MsgId is what makes re-reading a replaced file harmless.
            if (db.ExecuteScalar<int>("SELECT COUNT(*) FROM PaSqlMsgWithUserID WHERE MsgId = ?", sm.MsgID) > 0)
                return;

            var row = PaSqlMsgWithUserID.FromSavedMessage(sm, sm.TopicID ?? string.Empty, deviceProfileId);
            db.Insert(row);

            // For an edit or delete, the target is the message whose MsgId is in Context. Edit and
            // delete rows are excluded, so an edit is never folded into another edit. If the
            // target is not stored yet, nothing happens now. When it arrives, the else branch
            // folds in the earlier edits.
            if (MessageWithUserID.IsEditDeleteMarkup(row.MsgType))
            {
                var target = db.Query<PaSqlMsgWithUserID>("SELECT * FROM PaSqlMsgWithUserID WHERE MsgId = ? AND MsgType NOT IN (?, ?)",
                    row.Context, (int)MessageTypes.MessageMarkupTextEdited, (int)MessageTypes.MessageDeleted).FirstOrDefault();
                if (target != null)
                    FoldEditsAndDeletes(db, target);
            }
            else
            {
                FoldEditsAndDeletes(db, row);
            }
        }

        /// <summary>
        /// The latest edit (by message time) gives the text; any delete marks the message deleted.
        /// </summary>
        private void FoldEditsAndDeletes(SQLiteConnection db, PaSqlMsgWithUserID target)
        {
            // Sorting by MsgTimeUTC means the last edit is the latest by message time, not by
            // arrival. Example: an edit at 10:00 that arrives before one stamped 09:00 still wins.
            // Deleted is only ever set here, never cleared.
            var edits = db.Query<PaSqlMsgWithUserID>("SELECT * FROM PaSqlMsgWithUserID WHERE Context = ? AND MsgType IN (?, ?) ORDER BY MsgTimeUTC",
                target.MsgId, (int)MessageTypes.MessageMarkupTextEdited, (int)MessageTypes.MessageDeleted);
            if (edits.Count == 0)
                return;

            var lastEdit = edits.LastOrDefault(e => e.MsgType == (int)MessageTypes.MessageMarkupTextEdited);
            if (lastEdit != null)
                target.MarkupText = lastEdit.MarkupText;
            if (edits.Any(e => e.MsgType == (int)MessageTypes.MessageDeleted))
                target.Deleted = true;
            db.Update(target);
        }

        /// <summary>
        /// AdditionalDataJson maps MetaDataTypes to values for the object named in Context. A value
        /// older than the one stored is ignored; user tags and stars are taken only from the current
        /// user's devices.
        /// </summary>
        private void StoreObjectMetadata(SQLiteConnection db, SavedMessage sm, string deviceProfileId)
        {
            // A missing AdditionalDataJson becomes an empty string, which gives no dictionary, so
            // the method returns.
            var metadata = JsonConvert.DeserializeObject<Dictionary<int, string>>(sm.AdditionalDataJson ?? string.Empty);
            if (metadata == null)
                return;

            var context = sm.Context ?? string.Empty;
            foreach (var kv in metadata)
            {
                if ((kv.Key == (int)MetaDataTypes.UserTags || kv.Key == (int)MetaDataTypes.UserStars) && !IsCurrentUserDevice(deviceProfileId))
                    continue;

                var timeKey = string.Format(META_TIME_KEY_FORMAT, kv.Key, context);
                var timeRow = db.Find<PaSqlKeyValuePairs>(timeKey);
                // Only a strictly newer stored time blocks the value. With 500 stored, an incoming
                // 400 is skipped, while 500 or 600 is applied and recorded.
                if (timeRow != null && Convert.ToInt64(timeRow.PaSqlValue) > sm.MsgTime.Ticks)
                    continue;

                var metaRow = db.Query<PaSqlObjectMetaTable>("SELECT * FROM PaSqlObjectMetaTable WHERE MetaType = ? AND Context = ?", kv.Key, context).FirstOrDefault();
                if (metaRow == null)
                {
                    db.Insert(new PaSqlObjectMetaTable() { MetaType = kv.Key, Context = context, MetaData = kv.Value });
                }
                else
                {
                    metaRow.MetaData = kv.Value;
                    db.Update(metaRow);
                }
                // Records the time of the applied value so that older values for the same type and
                // context are skipped later.
                db.InsertOrReplace(new PaSqlKeyValuePairs() { PaSqlKey = timeKey, PaSqlValue = sm.MsgTime.Ticks.ToString() });
            }
        }

        private bool IsCurrentUserDevice(string deviceProfileId)
        {
            // This device counts as the current user's without any PeerCache lookup.
            if (deviceProfileId.EqualsInsensitive(FendaDorConfig.DeviceProfileID))
                return true;

            var mine = m_host.PeerCache?.GetMasterProfileCurrentUser();
            var theirs = m_host.PeerCache?.GetMasterProfileForDeviceID(deviceProfileId);
            // If PeerCache or either profile is missing, the result is false, so tags and stars
            // from that device are dropped.
            return mine != null && theirs != null && mine.MasterProfileID.EqualsInsensitive(theirs.MasterProfileID);
        }

        public MessageWithUserID GetMessageByMsgId(string msgId)
        {
            // Returns null both when the id is unknown and when the query fails.
            MessageWithUserID ret = null;
            try
            {
                var row = RunLocked(db => db.Query<PaSqlMsgWithUserID>("SELECT * FROM PaSqlMsgWithUserID WHERE MsgId = ?", msgId).FirstOrDefault());
                if (row != null)
                    ret = ToMessage(row);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => msgId, false));
            }
            return ret;
        }

        public List<MessageWithUserID> GetMessagesWithUserIdForHost(ElapsedTimer et, List<MessageSubTypes> msgSubTypes)
        {
            // Null topic, object path and context mean these are not filtered. Only the subtypes
            // limit the result.
            return GetMessagesWithUserIdForObjectContext(null, null, et, null, null, msgSubTypes);
        }

        /// <summary>
        /// Messages of the topic that are not deleted, oldest first. A null filter does not filter; an
        /// empty objectPath or contextId matches messages that have none.
        /// </summary>
        public List<MessageWithUserID> GetMessagesWithUserIdForObjectContext(string topicID, List<MessageTypes> msgTypes, ElapsedTimer et, string objectPath = null, string contextId = null, List<MessageSubTypes> msgSubTypes = null)
        {
            var ret = new List<MessageWithUserID>();
            try
            {
                var where = new List<string>();
                var args = new List<object>();
                AddFilters(where, args, topicID, msgTypes, objectPath, contextId, msgSubTypes);
                where.Add("Deleted = 0");
                // Because "Deleted = 0" is always added, WHERE is never empty. It has no
                // placeholder, so the argument order is unaffected.
                var sql = "SELECT * FROM PaSqlMsgWithUserID WHERE " + string.Join(" AND ", where) + " ORDER BY MsgTimeUTC";
                var rows = RunLocked(db => db.Query<PaSqlMsgWithUserID>(sql, args.ToArray()));
                ret = rows.Select(ToMessage).ToList();
                et?.ElapsedMs("GetMessagesWithUserIdForObjectContext", 200);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => topicID, false));
            }
            return ret;
        }

        /// <summary>
        /// One page of the topic's chat as UI entries, oldest first. Page 1 is the newest PageSize
        /// messages; with a TargetObjectId only messages older than that message count. Edit and
        /// delete messages are not entries of their own: they are already folded into their target.
        /// </summary>
        public List<ChatEntryForJS> GetMessagesFillOutMasterProfileDetails(PaSqlHost paSql, string topicId, List<MessageTypes> msgTypes, ElapsedTimer et, string objectPath, string contextId, List<MessageSubTypes> msgSubTypes, PagedResultSetInfo paging)
        {
            var ret = new List<ChatEntryForJS>();
            try
            {
                var where = new List<string>();
                var args = new List<object>();
                AddFilters(where, args, topicId, msgTypes, objectPath, contextId, msgSubTypes);
                where.Add("MsgType NOT IN (?, ?)");
                args.Add((int)MessageTypes.MessageMarkupTextEdited);
                args.Add((int)MessageTypes.MessageDeleted);

                // An unknown TargetObjectId adds no anchor, and the page is counted from the
                // newest message.
                if (paging.TargetObjectId.NotNullEmpty())
                {
                    // Queries run on paSql's connection and lock. User names and profile details
                    // come from this instance's host.
                    var target = paSql.RunLocked(db => db.Query<PaSqlMsgWithUserID>("SELECT * FROM PaSqlMsgWithUserID WHERE MsgId = ?", paging.TargetObjectId).FirstOrDefault());
                    if (target != null)
                    {
                        where.Add("MsgTimeUTC < ?");
                        args.Add(target.MsgTimeUTC);
                    }
                }

                // Example: PageSize 20 gives offset 0 for page 1 and 40 for page 3. Page 0 would
                // give -20, which is clamped to 0.
                long offset = Math.Max(0L, (paging.StreamPageIndex - 1L) * paging.PageSize);
                // LIMIT and OFFSET come last in the SQL, so their values must be added after every
                // filter argument.
                args.Add(paging.PageSize);
                args.Add(offset);
                var sql = "SELECT * FROM PaSqlMsgWithUserID WHERE " + string.Join(" AND ", where) + " ORDER BY MsgTimeUTC DESC LIMIT ? OFFSET ?";
                var rows = paSql.RunLocked(db => db.Query<PaSqlMsgWithUserID>(sql, args.ToArray()));
                et?.ElapsedMs("query", 200);

                // DESC picks the newest page. Reversing it puts that page oldest first.
                rows.Reverse();
                foreach (var r in rows)
                {
                    var row = r;
                    // The row is copied to a local because it is passed by ref, and the transform
                    // may replace it before it is converted.
                    UserInterfaceShared.TransformSpecialMessageTypesForTopicChat(ref row, PaConverters.GetUserNameForDeviceProfileID(m_host, row.DeviceProfileId));
                    ret.Add(ChatEntryForJS.FromMessageWithUserIdFillOutMasterProfileDetails(ToMessage(row), m_host));
                }
                et?.ElapsedMs("entries", 200);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => topicId, false));
            }
            return ret;
        }

        public List<PaSqlObjectMetaTable> GetMetadata(string context)
        {
            var ret = new List<PaSqlObjectMetaTable>();
            try
            {
                // A null context is looked up as the empty string, which matches how
                // StoreObjectMetadata stores a missing Context.
                ret = RunLocked(db => db.Query<PaSqlObjectMetaTable>("SELECT * FROM PaSqlObjectMetaTable WHERE Context = ?", context ?? string.Empty));
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => context, false));
            }
            return ret;
        }

        private MessageWithUserID ToMessage(PaSqlMsgWithUserID row)
        {
            var msg = row.ToMessageWithUserId();
            // SpecifyKind marks the stored time as UTC without shifting it.
            msg.MsgTime = DateTime.SpecifyKind(row.MsgTimeUTC, DateTimeKind.Utc);
            msg.AppID = m_host.AppID;
            msg.Deleted = row.Deleted;
            return msg;
        }

        /// <summary>
        /// Each clause adds its arguments in the same order as its placeholders. Clauses that
        /// callers add must come after these. Example: two message types give "MsgType IN (?, ?)"
        /// plus two int arguments. A null or empty list filters nothing.
        /// </summary>
        private static void AddFilters(List<string> where, List<object> args, string topicID, List<MessageTypes> msgTypes, string objectPath, string contextId, List<MessageSubTypes> msgSubTypes)
        {
            if (topicID != null)
            {
                where.Add("TopicID = ?");
                args.Add(topicID);
            }
            if (msgTypes != null && msgTypes.Count > 0)
            {
                where.Add("MsgType IN (" + string.Join(", ", msgTypes.Select(t => "?")) + ")");
                args.AddRange(msgTypes.Select(t => (object)(int)t));
            }
            if (msgSubTypes != null && msgSubTypes.Count > 0)
            {
                where.Add("MsgSubType IN (" + string.Join(", ", msgSubTypes.Select(t => "?")) + ")");
                args.AddRange(msgSubTypes.Select(t => (object)(int)t));
            }
            if (objectPath != null)
            {
                where.Add("IFNULL(ObjectPath, '') = ? COLLATE NOCASE");
                args.Add(objectPath);
            }
            if (contextId != null)
            {
                where.Add("IFNULL(Context, '') = ? COLLATE NOCASE");
                args.Add(contextId);
            }
        }
    }
}
