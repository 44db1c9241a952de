namespace spam_finder
{
    /// <summary>
    /// A page of the scanned site found in a link, as an absolute address.
    /// </summary>
    public class FoundURLObject
    {
        public string destinationURL { get; set; }
    }
}
