namespace spam_finder
{
    /// <summary>
    /// One queued page: its address and the host of the site being scanned.
    /// </summary>
    public class URLsToCheckObject
    {
        public string URLAddress { get; set; }
        public string Host { get; set; }
    }
}
