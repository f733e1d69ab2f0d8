namespace NorneVio
{
    /// <summary>
    /// Which page of a chat stream to read. Pages count from 1 at the newest messages; with a
    /// TargetObjectId the stream is only the messages older than that message.
    /// </summary>
    public class PagedResultSetInfo
    {
        public int PageRequestedIndex { get; set; } = 1;
        public int StreamPageIndex { get; set; } = 1;
        public int PageSize { get; set; } = int.MaxValue;
        public string TargetObjectId { get; set; } = string.Empty;
    }
}
