namespace NorneVio
{
    /// <summary>
    /// Process-wide search: holds the one search-index work queue shared by all hosts.
    /// </summary>
    public class PaSearchGlobal
    {
        private static PaSearchGlobal _instance;

        public static PaSearchGlobal Instance
        {
            get
            {
                return _instance;
            }
        }

        static PaSearchGlobal()
        {
            _instance = new PaSearchGlobal();
        }

        private PaSearchGlobal()
        {
            LuceneIndex = new PaLuceneIndex();
        }

        public PaLuceneIndex LuceneIndex { get; private set; }
    }
}
