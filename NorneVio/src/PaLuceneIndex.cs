using System;
using System.Linq;

namespace NorneVio
{
    /// <summary>
    /// The search-index work queue: one PaSearchIndexWorkItem per file to index, kept in the index
    /// work file (PaLuceneIndexLocalDb, PaIndex/indexwork.stat under the base folder).
    /// </summary>
    public class PaLuceneIndex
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

        PaLuceneIndexLocalDb m_workDb;

        public PaLuceneIndex()
        {
            m_workDb = BasePersistedJson.LoadJsonObject<PaLuceneIndexLocalDb>() ?? new PaLuceneIndexLocalDb();
        }

        /// <summary>
        /// Queues indexing of the files and saves the queue. An item for the same files already
        /// waiting is kept as it is; an item naming no file is not queued.
        /// </summary>
        public void EnqueueWorkItem(FendaDorHost host, string pvmFilePath, string fmapFilePath, string masterProfileID, string sharedSettingFilePath)
        {
            try
            {
                var item = new PaSearchIndexWorkItem()
                {
                    AppId = host.AppID,
                    PvmFilePath = pvmFilePath ?? string.Empty,
                    FmapFilePath = fmapFilePath ?? string.Empty,
                    MasterProfileID = masterProfileID ?? string.Empty,
                    SharedSettingFilePath = sharedSettingFilePath ?? string.Empty,
                    EnqueueTimeUTC = G.TimeFix.UtcNow
                };
                if (item.PvmFilePath.IsNullEmpty() && item.FmapFilePath.IsNullEmpty())
                    return;

                lock (m_workDb)
                {
                    if (m_workDb.WorkItems.Any(w => w.GetUniqueIdentifier() == item.GetUniqueIdentifier()))
                        return;

                    m_workDb.WorkItems.Add(item);
                    m_workDb.Save();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => pvmFilePath, false), ReflectionHelper.PrintNameVal(() => fmapFilePath, false));
            }
        }
    }
}
