namespace Zaltenor.MV.Jobs
{
    /// <summary>
    /// The lock that background jobs hold while they read single messages from a mail store.
    /// </summary>
    internal static class MailReader
    {
        internal static readonly object SyncObj = new object();
    }
}
