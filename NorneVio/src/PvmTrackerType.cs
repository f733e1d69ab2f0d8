namespace NorneVio
{
    /// <summary>
    /// Which read index of a PVM file is meant: the one of new-event processing or the one of the
    /// search index.
    /// </summary>
    public enum PvmTrackerType
    {
        PvmProcessedForNewEvents = 0,
        PvmProcessedForLuceneIndex = 1
    }
}
