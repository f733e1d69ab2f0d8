using System;
using System.Collections.Generic;
using System.Linq;
using MessagesPCL;

namespace NorneVio
{
    /// <summary>
    /// Unread counts of a host, kept in its store (PaSqlUnreadInfo holds the last-read time of each
    /// scope). A scope is a topic, or an object (thread, question) named by ObjectPath or Context.
    /// Unread are the chat messages of the scope, not deleted, sent after its last-read time by
    /// another device; edits and deletes do not count as messages.
    /// </summary>
    public class UnreadTracker
    {
        private static IPALog m_log;
        private static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        FendaDorHost m_host;

        public UnreadTracker(FendaDorHost host)
        {
            m_host = host;
        }

        public DateTime GetLastReadTime(string scopeID)
        {
            DateTime ret = DateTime.MinValue;
            try
            {
                var info = m_host.PaSql?.RunLocked(db => db.Find<PaSqlUnreadInfo>(scopeID));
                if (info != null)
                    ret = DateTime.SpecifyKind(info.LastReadCutoffUTC, DateTimeKind.Utc);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => scopeID, false));
            }
            return ret;
        }

        public void SetLastReadTime(string scopeID, DateTime lastReadTime, MessageSubTypes scopeSubType)
        {
            try
            {
                var info = new PaSqlUnreadInfo()
                {
                    ScopeID = scopeID,
                    ScopeMessageSubType = (int)scopeSubType,
                    LastReadCutoffUTC = lastReadTime.Kind == DateTimeKind.Local ? lastReadTime.ToUniversalTime() : lastReadTime
                };
                m_host.PaSql?.RunLocked(db => db.InsertOrReplace(info));
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => scopeID, false), ReflectionHelper.PrintNameVal(() => lastReadTime, false));
            }
        }

        /// <summary>
        /// Unread messages of the circle: each message counts once, against the last-read time of its
        /// topic.
        /// </summary>
        public int GetUnreadCountForCircle()
        {
            int ret = 0;
            try
            {
                var args = new List<object>(ChatTypeArgs());
                args.Add(FendaDorConfig.DeviceProfileID ?? string.Empty);
                var sql = "SELECT COUNT(*) FROM PaSqlMsgWithUserID m LEFT JOIN PaSqlUnreadInfo u ON m.TopicID = u.ScopeID"
                        + " WHERE m.Deleted = 0 AND m.MsgType IN (" + ChatTypePlaceholders() + ")"
                        + " AND IFNULL(m.DeviceProfileId, '') <> ? COLLATE NOCASE AND m.MsgTimeUTC > IFNULL(u.LastReadCutoffUTC, 0)";
                if (m_host.PaSql != null)
                    ret = m_host.PaSql.RunLocked(db => db.ExecuteScalar<int>(sql, args.ToArray()));
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return ret;
        }

        /// <summary>
        /// One count per topic that has chat messages and per scope whose last-read time was set.
        /// </summary>
        public List<UnreadCount> UnreadCounts
        {
            get
            {
                var ret = new List<UnreadCount>();
                try
                {
                    if (m_host.PaSql == null)
                        return ret;

                    m_host.PaSql.RunLocked(db =>
                    {
                        var scopes = db.QueryScalars<string>("SELECT DISTINCT TopicID FROM PaSqlMsgWithUserID WHERE MsgType IN (" + ChatTypePlaceholders() + ")", ChatTypeArgs().ToArray());
                        var lastRead = db.Table<PaSqlUnreadInfo>().ToList();
                        foreach (var info in lastRead)
                        {
                            if (!scopes.Any(s => s.EqualsInsensitive(info.ScopeID)))
                                scopes.Add(info.ScopeID);
                        }

                        var inScope = " WHERE Deleted = 0 AND MsgType IN (" + ChatTypePlaceholders() + ")"
                                    + " AND (TopicID = ? OR (? <> '' AND (ObjectPath = ? OR Context = ?)))";
                        foreach (var scopeID in scopes)
                        {
                            var scope = scopeID ?? string.Empty;
                            var info = lastRead.FirstOrDefault(i => i.ScopeID.EqualsInsensitive(scope));
                            var cutoff = info != null ? info.LastReadCutoffUTC : DateTime.MinValue;

                            var args = new List<object>(ChatTypeArgs()) { scope, scope, scope, scope };
                            var count = new UnreadCount();
                            count.ScopeID = scope;
                            count.LastReadTime = DateTime.SpecifyKind(cutoff, DateTimeKind.Utc);
                            count.TotalMessages = db.ExecuteScalar<int>("SELECT COUNT(*) FROM PaSqlMsgWithUserID" + inScope, args.ToArray());
                            args.Add(cutoff);
                            args.Add(FendaDorConfig.DeviceProfileID ?? string.Empty);
                            count.MessagesUnread = db.ExecuteScalar<int>("SELECT COUNT(*) FROM PaSqlMsgWithUserID" + inScope
                                + " AND MsgTimeUTC > ? AND IFNULL(DeviceProfileId, '') <> ? COLLATE NOCASE", args.ToArray());
                            ret.Add(count);
                        }
                        return true;
                    });
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
                return ret;
            }
        }

        private static List<MessageTypes> ChatTypes()
        {
            return MessageWithUserID.ChatStreamRelatedMessageTypes.Where(t => !MessageWithUserID.IsEditDeleteMarkup((int)t)).ToList();
        }

        private static List<object> ChatTypeArgs()
        {
            return ChatTypes().Select(t => (object)(int)t).ToList();
        }

        private static string ChatTypePlaceholders()
        {
            return string.Join(", ", ChatTypes().Select(t => "?"));
        }
    }
}
