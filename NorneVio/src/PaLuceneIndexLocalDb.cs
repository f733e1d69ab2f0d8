namespace NorneVio
{
    /// <summary>
    /// This Db is used by list of Indexed file worker processes.
    /// </summary>
    public class PaLuceneIndexLocalDb : BasePersistedJson
    {
        //Setup a psuedo shared logger for all modules
        private static IPALog         m_log;      //Combined class and slot
        /// <summary>
        /// Created lazily on first use and then shared by every instance.
        /// </summary>
        private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger("");  return m_log; } }
        public System.Collections.Generic.List<PaSearchIndexWorkItem> WorkItems = new System.Collections.Generic.List<PaSearchIndexWorkItem>();

        /// <summary>
        /// c'tor - set some global attributes, like: JsonFileName, JsonFilePath
        /// </summary>
        public PaLuceneIndexLocalDb()
        {
            JsonFileName = "indexwork.stat";

            // The file lives under the PaIndex subfolder of the app base folder, so
            // FendaDorConfig.BaseFolder must be set before construction.
            JsonFilePath = System.IO.Path.Combine( FendaDorConfig.BaseFolder, "PaIndex", JsonFileName );

        }
    }
}
