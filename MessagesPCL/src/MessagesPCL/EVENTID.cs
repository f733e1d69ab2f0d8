namespace MessagesPCL
{
    /// <summary>
    /// Event numbers of PAEventEntry; EVENT_INDETERMINATE is the default.
    /// </summary>
    public enum EVENTID
    {
        EVENT_INDETERMINATE = 0
    }
}
