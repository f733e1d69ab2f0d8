using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio
{
    /// <summary>
    /// The FMAP rows of the host's store (PaSqlFileRecord2): one row per FmapID, holding the file
    /// record of the FMAP file that owns it.
    /// </summary>
    public class PaSqlFmapTable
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

        PaSqlHost m_paSql;

        public PaSqlFmapTable(PaSqlHost paSql)
        {
            m_paSql = paSql;
        }

        /// <summary>
        /// Rows of the topic (empty string: the circle) whose file has the given name, from any owner.
        /// </summary>
        public List<PaSqlFileRecord2> GetFileRecsForTopicAndFile(string topicID, string fileName)
        {
            var ret = new List<PaSqlFileRecord2>();
            try
            {
                ret = m_paSql.RunLocked(db => db.Query<PaSqlFileRecord2>("SELECT * FROM PaSqlFileRecord2 WHERE ChannelID = ? AND FileName = ?", topicID ?? string.Empty, fileName));
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => topicID, false), ReflectionHelper.PrintNameVal(() => fileName, false));
            }
            return ret;
        }

        /// <summary>
        /// Makes the rows owned by the FMAP file match its records: changed or new records are
        /// written, rows of records no longer in the file are removed.
        /// </summary>
        public void SyncFileRecordsForFmap(string owningFmapFilename, List<FileRecord> fileRecs)
        {
            try
            {
                m_paSql.RunLocked(db =>
                {
                    db.RunInTransaction(() =>
                    {
                        foreach (var fileRec in fileRecs)
                        {
                            var row = db.Find<PaSqlFileRecord2>(fileRec.FmapID) ?? new PaSqlFileRecord2();
                            if (!row.EqualsFileRecord(fileRec, owningFmapFilename))
                            {
                                row.SyncFileRecord(fileRec, owningFmapFilename);
                                db.InsertOrReplace(row);
                            }
                        }

                        var owned = db.Query<PaSqlFileRecord2>("SELECT * FROM PaSqlFileRecord2 WHERE OwningFmapFilename = ?", owningFmapFilename);
                        foreach (var row in owned)
                        {
                            if (!fileRecs.Any(f => f.FmapID.EqualsInsensitive(row.FmapID)))
                                db.Delete(row);
                        }
                    });
                    return true;
                });
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => owningFmapFilename, false));
            }
        }
    }
}
