namespace Zaltenor.MV.Jobs
{
    /// <summary>
    /// The outcome of a search over the indexed projects: how many mails it found.
    /// </summary>
    public class QueryIndexedResultData
    {
        public long Count { get; set; }
    }
}
